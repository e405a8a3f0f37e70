/// <summary>
/// Loads and then clears its buffer before base body reading; object references come from the
/// handle reader and text comes from ReadString.
/// </summary>
internal sealed class ExpressionNode2 : AssocDependencyLoader
{
    public override void ReadBody()
    {
        LoadBuffer();
        ClearBuffer();
        base.ReadBody();
    }

    internal override HandleEntry ReadObjectRef()
    {
        return GetHandle().ReadHandleEntry();
    }

    internal override string ReadText()
    {
        return ReadString();
    }
}
