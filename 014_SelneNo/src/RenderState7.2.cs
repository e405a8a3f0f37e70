/// <summary>
/// Holds one set of chart-like settings as plain mutable fields, each with a get/set pair that does
/// no checks or copying. The arrays and ItemList2 objects returned are the stored instances, so
/// changes made through them are seen by every holder. Only primaryBrush gets a starting value, a
/// new ItemList2. secondaryBrush, the strings and the arrays start null, the numbers at zero and
/// the flags false.
/// </summary>
internal sealed class RenderState7
{
    ItemList2 primaryBrush;

    string title;
    string subtitle;
    string caption;

    ItemList2 secondaryBrush;
    int count;
    /// <summary>
    /// The four arrays are stored independently. Nothing here ties their lengths to each other or
    /// to count, rows or columns.
    /// </summary>
    double[] xValues;
    double[] yValues;
    double[] zValues;
    double[] weights;
    double scale;
    int rows;
    int columns;
    string labelFormat;
    string legendTitle;
    string axisTitle;
    string footer;
    bool visible;
    int level;
    /// <summary>
    /// The two indexes are stored as given. Nothing checks that startIndex is at most endIndex or
    /// that either lies within an array.
    /// </summary>
    int startIndex;
    int endIndex;
    string note;
    bool enabled;

    public RenderState7()
    {
        primaryBrush = new ItemList2();
    }

    public ItemList2 GetPrimaryBrush() { return primaryBrush; }
    public void SetPrimaryBrush(ItemList2 value) { primaryBrush = value; }

    public ItemList2 GetSecondaryBrush() { return secondaryBrush; }
    public void SetSecondaryBrush(ItemList2 value) { secondaryBrush = value; }

    public string GetTitle() { return title; }
    public void SetTitle(string value) { title = value; }

    public string GetSubtitle() { return subtitle; }
    public void SetSubtitle(string value) { subtitle = value; }

    public string GetCaption() { return caption; }
    public void SetCaption(string value) { caption = value; }

    public int GetCount() { return count; }
    public void SetCount(int value) { count = value; }

    public double[] GetXValues() { return xValues; }
    public void SetXValues(double[] value) { xValues = value; }

    public double[] GetYValues() { return yValues; }
    public void SetYValues(double[] value) { yValues = value; }

    public double[] GetZValues() { return zValues; }
    public void SetZValues(double[] value) { zValues = value; }

    public double[] GetWeights() { return weights; }
    public void SetWeights(double[] value) { weights = value; }

    public double GetScale() { return scale; }
    public void SetScale(double value) { scale = value; }

    public int GetRows() { return rows; }
    public void SetRows(int value) { rows = value; }

    public int GetColumns() { return columns; }
    public void SetColumns(int value) { columns = value; }

    public string GetLabelFormat() { return labelFormat; }
    public void SetLabelFormat(string value) { labelFormat = value; }

    public string GetLegendTitle() { return legendTitle; }
    public void SetLegendTitle(string value) { legendTitle = value; }

    public string GetAxisTitle() { return axisTitle; }
    public void SetAxisTitle(string value) { axisTitle = value; }

    public string GetFooter() { return footer; }
    public void SetFooter(string value) { footer = value; }

    public bool IsVisible() { return visible; }
    public void SetVisible(bool value) { visible = value; }

    public int GetLevel() { return level; }
    public void SetLevel(int value) { level = value; }

    public int GetStartIndex() { return startIndex; }
    public void SetStartIndex(int value) { startIndex = value; }

    public int GetEndIndex() { return endIndex; }
    public void SetEndIndex(int value) { endIndex = value; }

    public string GetNote() { return note; }
    public void SetNote(string value) { note = value; }

    public bool IsEnabled() { return enabled; }
    public void SetEnabled(bool value) { enabled = value; }
}
