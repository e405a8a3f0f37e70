/// <summary>
/// A plain mutable container of nine values: five strings, three doubles and one bool. Each value
/// has a getter and a setter; the bool's getter is named IsEnabled. The setters store whatever they
/// are given without checks, and nothing links one field to another. A new instance therefore
/// starts with null strings, zero doubles and false until callers fill it in.
/// </summary>
internal sealed class ExportOptions2
{
    private string name;

    private string title;

    private string comment;

    private string author;

    private string source;

    private double scale;

    private bool enabled;

    private double offset;

    private double threshold;

    public ExportOptions2()
    {
    }

    public string GetName() => this.name;

    public void SetName(string value) => this.name = value;

    public string GetTitle() => this.title;

    public void SetTitle(string value) => this.title = value;

    public string GetComment() => this.comment;

    public void SetComment(string value) => this.comment = value;

    public string GetAuthor() => this.author;

    public void SetAuthor(string value) => this.author = value;

    public string GetSource() => this.source;

    public void SetSource(string value) => this.source = value;

    public double GetScale() => this.scale;

    public void SetScale(double value) => this.scale = value;

    public bool IsEnabled() => this.enabled;

    public void SetEnabled(bool value) => this.enabled = value;

    public double GetOffset() => this.offset;

    public void SetOffset(double value) => this.offset = value;

    public double GetThreshold() => this.threshold;

    public void SetThreshold(double value) => this.threshold = value;
}
