public delegate void ServerEventHandler(object sender, RangeChangedEventArgs e);
