/// <summary>
/// Reads a length-prefixed ASCII string from the render state's header into a TextNode2.
/// ProcessEntity later attaches the node to the element on top of the state's stack.
/// </summary>
internal sealed class StringRecordCodec : CodecBase4
{
    /// <summary>
    /// A 16-bit length equal to 65535 means the real length is read next by the header's second
    /// length reader.
    /// </summary>
    private int extendedLengthMarker = 65535;

    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new TextNode2();
    }

    internal override bool ReadEntity(IRenderState2 dom, StyledElement item)
    {
        if (dom == null)
        {
            throw new System.Exception(ResourceStrings2.GetString(-923393497));
        }
        TextNode2 node = item as TextNode2;
        if (node == null)
        {
            return false;
        }
        if (dom.GetHeader() == null)
        {
            return false;
        }
        // Any failure while reading or decoding gives false instead of an exception; only a null
        // dom throws.
        try
        {
            ushort num = dom.GetHeader().__ne47e66a6f7150fdbfe6edd70();
            int num2 = ((num == extendedLengthMarker) ? dom.GetHeader().__nb8657ea6b4170abd9ef9976c() : num);
            node.SetText(System.Text.Encoding.ASCII.GetString(dom.GetHeader().ReadBytes(num2)));
        }
        catch (System.Exception)
        {
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 dom, StyledElement item)
    {
        if (dom == null)
        {
            return false;
        }
        TextNode2 node = item as TextNode2;
        if (node == null)
        {
            return false;
        }
        // With an empty stack the node is attached nowhere, but it still goes through the base
        // processing.
        if (dom.GetStack().Count > 0)
        {
            dom.GetStack().Peek().emli(node);
        }
        return base.ProcessEntity(dom, node);
    }
}
