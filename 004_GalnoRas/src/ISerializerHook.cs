/// <summary>
/// Hook invoked either with a NodeRange2 or with no argument.
/// </summary>
internal interface ISerializerHook
{
    void Invoke(NodeRange2 p0);

    void InvokeDefault();
}
