/// <summary>
/// Declares a single Notify call, taking nothing and returning nothing, for implementers to supply.
/// </summary>
internal interface INotifier
{
    void Notify();
}
