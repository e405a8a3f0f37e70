/// <summary>
/// Reads an element's index, label and kind from named child nodes of the parsed content, once, at
/// construction. The setters are private, so the values never change afterwards.
/// </summary>
internal sealed class ElementAttributes : ElementBase3
{
    private int index;
    private string label;
    private string kind;

    public ElementAttributes(ResourceContext stream, string encoding) : base(stream, encoding)
    {
        bgka(ResourceStrings2.GetString(-923359167));
        var indexNode = bgju().FindChild(ResourceStrings2.GetString(-923359189));
        if (indexNode != null)
        {
            // Without this child the index stays 0. Label and kind likewise stay null when their
            // nodes are missing.
            SetIndex(indexNode.content.__nbb77e371f4f51b2501f3cd6f(0));
        }

        var labelNode = bgju().FindChild(ResourceStrings2.GetString(-923359172));
        if (labelNode != null)
        {
            SetLabel(labelNode.content.__nc6a06b0058f2c10e37c2a134(0));
        }

        var kindNode = bgju().FindChild(ResourceStrings2.GetString(-923359221));
        // Kind is also skipped when its node exists but has no children.
        if (kindNode != null && kindNode.content.ChildCount() > 0)
        {
            SetKind(kindNode.content.__nc6a06b0058f2c10e37c2a134(0));
        }
    }

    public int GetIndex() => index;
    
    private void SetIndex(int value) { index = value; }

    public string GetLabel() => label;
        
    private void SetLabel(string value) { label = value; }

    public string GetKind() => kind;
  
    private void SetKind(string value) { kind = value; }
}
