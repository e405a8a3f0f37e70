/// <summary>
/// A mutable set of writer options covering encoding, BOM, comments, indentation and empty-line
/// skipping, each with a getter and a setter. The flags start false, and the encoding stays null
/// until SetEncoding is called. The style cache and context are created with each instance, and
/// because the fields are readonly the same objects are returned on every call, so changes made
/// through them are shared by every holder of these settings.
/// </summary>
internal sealed class WriterSettings
{
    private readonly ElementStyleState context = new ElementStyleState();
    private readonly DefaultStyleSet cache = new DefaultStyleSet();
    private System.Text.Encoding encoding;
    private bool writeBom;
    private bool emitComments;
    private bool useIndentation;
    private bool skipEmptyLines;

    public WriterSettings()
    {
    }

    public System.Text.Encoding Encoding()
    {
        return this.encoding;
    }

    public void SetEncoding(System.Text.Encoding value)
    {
        this.encoding = value;
    }

    public bool IsWriteBom()
    {
        return this.writeBom;
    }

    public void SetWriteBom(bool value)
    {
        this.writeBom = value;
    }

    public bool IsEmitComments()
    {
        return this.emitComments;
    }

    public void SetEmitComments(bool value)
    {
        this.emitComments = value;
    }

    public bool IsUseIndentation()
    {
        return this.useIndentation;
    }

    public void SetUseIndentation(bool value)
    {
        this.useIndentation = value;
    }

    public bool IsSkipEmptyLines()
    {
        return this.skipEmptyLines;
    }

    public void SetSkipEmptyLines(bool value)
    {
        this.skipEmptyLines = value;
    }

    public DefaultStyleSet GetCache()
    {
        return this.cache;
    }

    public ElementStyleState GetContext()
    {
        return this.context;
    }
}
