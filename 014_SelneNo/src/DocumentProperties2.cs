/// <summary>
/// Holds nine document settings: title, author, subject, keywords, creator, zoom level, an enabled
/// flag, and horizontal and vertical scale. Each one has its own getter and setter that read or
/// write a single private field with no checks, conversion or link to the other fields. Until a
/// setter is called, the strings are null, the numbers are 0 and the flag is false. Nothing here
/// validates ranges, so any double, including zero or negative, is kept as given.
/// </summary>
internal sealed class DocumentProperties2
{
    private string title;
    private string author;
    private string subject;
    private string keywords;
    private string creator;
    private double zoomLevel;
    private bool isEnabled;
    private double scaleX;
    private double scaleY;

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public string GetAuthor()
    {
        return this.author;
    }

    public void SetAuthor(string value)
    {
        this.author = value;
    }

    public string GetSubject()
    {
        return this.subject;
    }

    public void SetSubject(string value)
    {
        this.subject = value;
    }

    public string GetKeywords()
    {
        return this.keywords;
    }

    public void SetKeywords(string value)
    {
        this.keywords = value;
    }

    public string GetCreator()
    {
        return this.creator;
    }

    public void SetCreator(string value)
    {
        this.creator = value;
    }

    public double GetZoomLevel()
    {
        return this.zoomLevel;
    }

    public void SetZoomLevel(double value)
    {
        this.zoomLevel = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }

    public double GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(double value)
    {
        this.scaleX = value;
    }

    public double GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(double value)
    {
        this.scaleY = value;
    }
}
