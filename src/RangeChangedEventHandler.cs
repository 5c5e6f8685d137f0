/// <summary>
/// Signature of handlers for range-change events: the sender and a RangeChangedEventArgs.
/// </summary>
public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
