/// <summary>
/// Clears and reloads the buffer before reading the body. Object references come from the current
/// handle's aodh, and text comes from ReadString.
/// </summary>
internal sealed class LayerContext : AssocNetworkSerializer
{
    public override void ReadBody()
    {
        ClearBuffer();
        LoadBuffer();
        base.ReadBody();
    }

    internal override HandleEntry ReadObjectRef()
    {
        HandleEntry result = GetHandle().aodh();
        return result;
    }

    internal override string ReadText()
    {
        string text = ReadString();
        return text;
    }
}
