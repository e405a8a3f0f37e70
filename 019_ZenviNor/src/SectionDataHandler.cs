/// <summary>
/// Pattern node for a section made of text records. It sets ASCII prefix and suffix byte patterns
/// and a single AsciiStringBuilder child. Each time that child notifies, it appends a Text
/// name-value pair holding the child's text to its DocumentHolder.
/// </summary>
internal sealed class SectionDataHandler : SafeInvoker
{
    private DocumentHolder sectionData;

    public SectionDataHandler(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        suffixes = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712105))
        };
        // Three alternative prefixes against one suffix. ASCII encoding turns any non-ASCII
        // character in these strings into '?'.
        prefixes = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711912)),
            System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711949)),
            System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711985))
        };
        PatternNode[] children = new PatternNode[]
        {
            new AsciiStringBuilder(settings, this)
        };
        SetChildren(children);
    }

    public DocumentHolder GetSectionData()
    {
        return sectionData;
    }

    public void SetSectionData(DocumentHolder value)
    {
        this.sectionData = value;
    }

    public override void ResetState()
    {
        // Creates a new holder on each reset, so records from an earlier pass are not carried
        // over. Until ResetState or SetSectionData runs, sectionData is null and Notify would
        // throw on it.
        sectionData = new DocumentHolder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        base.AdvanceIndex(index);
    }

    public override void Notify(object value)
    {
        AsciiStringBuilder builder;
        if ((builder = (value as AsciiStringBuilder)) != null)
        {
            NameValuePair pair = new NameValuePair();
            pair.SetValue(builder.GetText());
            pair.SetKind(RecordKind6.Text);
            GetSectionData().GetDocument().Add(pair);
        }
        // The base notification runs for every value, including values that are not string
        // builders.
        base.Notify(value);
    }
}
