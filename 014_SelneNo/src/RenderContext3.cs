/// <summary>
/// Holds the settings for one rendering job. Nothing is checked, so null, negative or out-of-range
/// values are kept exactly as given.
/// </summary>
internal sealed class RenderContext3
{
    private ItemBag canvas;

    private string title;

    private string author;

    private string subject;

    private ItemBag overlay;

    private int width;

    private double[] xCoordinates;

    private double[] yCoordinates;

    private double[] weights;

    private double[] samples;

    private double tolerance;

    private int startIndex;

    private int endIndex;

    private string fileName;

    private string description;

    private string label;

    private string path;

    private bool isEnabled;

    private int depth;

    private int offset;

    private int count;

    private string comment;

    private bool isVisible;

    public RenderContext3()
    {
        // Only the canvas is created up front. Overlay, strings and arrays start as null, numbers
        // as zero and flags as false.
        canvas = new ItemBag();
    }

    public ItemBag GetCanvas()
    {
        return canvas;
    }

    /// <summary>
    /// Passing null replaces the canvas made by the constructor, and GetCanvas then returns null.
    /// </summary>
    public void SetCanvas(ItemBag value)
    {
        canvas = value;
    }

    public ItemBag GetOverlay()
    {
        return overlay;
    }

    public void SetOverlay(ItemBag value)
    {
        overlay = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetAuthor()
    {
        return author;
    }

    public void SetAuthor(string value)
    {
        author = value;
    }

    public string GetSubject()
    {
        return subject;
    }

    public void SetSubject(string value)
    {
        subject = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public double[] GetXCoordinates()
    {
        return xCoordinates;
    }

    /// <summary>
    /// The array is kept by reference, not copied, so later edits by the caller show through here.
    /// The same holds for the other array setters and getters.
    /// </summary>
    public void SetXCoordinates(double[] value)
    {
        xCoordinates = value;
    }

    public double[] GetYCoordinates()
    {
        return yCoordinates;
    }

    public void SetYCoordinates(double[] value)
    {
        yCoordinates = value;
    }

    public double[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(double[] value)
    {
        weights = value;
    }

    public double[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(double[] value)
    {
        samples = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double value)
    {
        tolerance = value;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    /// <summary>
    /// Start and end indices are not checked against each other or against any array length.
    /// </summary>
    public void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    public void SetEndIndex(int value)
    {
        endIndex = value;
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void SetFileName(string value)
    {
        fileName = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetPath()
    {
        return path;
    }

    public void SetPath(string value)
    {
        path = value;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public string GetComment()
    {
        return comment;
    }

    public void SetComment(string value)
    {
        comment = value;
    }

    public bool GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }
}
