[LabelAttribute]
internal sealed partial class CadDocumentBuilder : ImageOptionsBase2
{
    private PropertyBagImage header;

    public CadDocumentBuilder()
        : base()
    {
        // Creates the header bag before anything else, since the next step reads it back through
        // GetHeader to register its options dictionary under a string-table key, and the change
        // handler is attached last.
        this.SetHeader(new PropertyBagImage(true));
        this.SetOption(StringTable.GetString(1522740739), this.GetHeader().GetOptionsDictionary());
        this.SubscribeHeaderChanges();
        return;
    }

    public PropertyBagImage GetHeader()
    {
        return this.header;
    }

    private void SetHeader(PropertyBagImage value)
    {
        this.header = value;
        return;
    }

    private void SubscribeHeaderChanges()
    {
        this.GetHeader().AddHandler(new System.EventHandler(this.OnSourceChanged));
        return;
    }
}
