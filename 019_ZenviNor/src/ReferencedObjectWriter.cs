/*
 * Sets up a pattern node with one byte-sequence marker, three ASCII prefixes and a single
 * AsciiTextParser child. Every decoded text that the child reports is collected into the document
 * held by the session state. ResetState gives each run a fresh DocumentHolder.
 */
using System.Text;


internal sealed class ReferencedObjectWriter : SafeInvoker
{
    
    /// <summary>
    /// Null until ResetState or SetSessionState runs. Notify dereferences it, so one of these must
    /// be called first.
    /// </summary>
    private DocumentHolder sessionState;
    
    public ReferencedObjectWriter(BufferSettings dxfDefinition, SafeInvoker baseObject) : 
            base(dxfDefinition, baseObject)
    {
        this.dkep = new byte[][] {
                    System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712094))};
        this.prefixes = new byte[][] {
                    System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712195)),
                    System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712233)),
                    System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711774))};
        this.SetChildren(new PatternNode[] {
                    new AsciiTextParser(dxfDefinition, this)});
    }
    
    public DocumentHolder GetSessionState()
    {
        return this.sessionState;
    }
    
    public void SetSessionState(DocumentHolder value)
    {
        this.sessionState = value;
    }
    
    public override void ResetState()
    {
        // Replaced before the base reset runs, which discards text collected in the previous run.
        this.sessionState = new DocumentHolder();
        base.ResetState();
    }
    
    /// <summary>
    /// Advances the index
    /// </summary>
    /// <param name="hash">Index step</param>
    protected override void AdvanceIndex(int hash)
    {
        base.AdvanceIndex(hash);
    }
    
    public override void Notify(object value)
    {
        AsciiTextParser textParser = (value as AsciiTextParser);
        if ((textParser != null))
        {
            // Each decoded text becomes a name-value pair with the default kind. Other
            // notifications reach only the base handler.
            NameValuePair pair = new NameValuePair();
            pair.SetValue(textParser.GetDecodedText());
            pair.SetKind(default(RecordKind6));
            this.GetSessionState().GetDocument().eaen(pair);
        }
        base.Notify(value);
    }
}
