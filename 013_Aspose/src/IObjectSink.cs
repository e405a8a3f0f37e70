/// <summary>
/// Sink that accepts any object as an item.
/// </summary>
internal interface IObjectSink
{
    void Accept(object item);
}
