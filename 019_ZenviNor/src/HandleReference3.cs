/// <summary>
/// Returns a resource-supplied type name. Its body read only moves the reader to two bytes past
/// StartOffset when it is not already there.
/// </summary>
internal sealed class HandleReference3 : HandleBase2
{
    internal override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923716156);
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        if (reader.GetPosition() != (long)(StartOffset + 2u))
        {
            reader.SetPosition(StartOffset + 2u);
        }
    }
}
