/*
 * Parses a four-value rectangle with an optional fifth elevation value from a text line, hands
 * those values to the body's OnCropStart when visited, and writes them back as a prefix string
 * followed by comma-separated numbers and a closing semicolon. IndexOf must run before Accept or
 * ToString for them to carry parsed values; otherwise they use the field defaults.
 */
using System.Text;

internal sealed class BoundingBoxEntry : NumericFormatBase
{
    private float elevation;
    /// <summary>
    /// The four bounds share a large negative default that marks them as not yet parsed, while
    /// elevation defaults to 0.
    /// </summary>
    private float minX = -1073741824F;
    private float minY = -1073741824F;
    private float maxX = -1073741824F;

    private float maxY = -1073741824F;

    public BoundingBoxEntry()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923662018);
    }

    public float GetMinX()
    {
        return minX;
    }

    public void SetMinX(float value)
    {
        minX = value;
    }

    public float GetMinY()
    {
        return minY;
    }

    public void SetMinY(float value)
    {
        minY = value;
    }

    public float GetMaxX()
    {
        return maxX;
    }

    public void SetMaxX(float value)
    {
        maxX = value;
    }

    public float GetMaxY()
    {
        return maxY;
    }

    public void SetMaxY(float value)
    {
        maxY = value;
    }

    public float GetElevation()
    {
        return elevation;
    }

    public void SetElevation(float value)
    {
        elevation = value;
    }

    public override int IndexOf(string line)
    {
        // Lines of two characters or fewer leave every field unchanged, and the method returns 0
        // in either case.
        if (line.Length > 2)
        {
            // The first two characters are skipped and the rest is split into tokens, so tokens 1,
            // 2, 3, 4, 5 set minX 1, minY 2, maxX 3, maxY 4 and elevation 5; a missing fifth token
            // keeps the previous elevation.
            var splitter = new StringTokenizer(line.Substring(2), ResourceStrings2.GetString(-922801540));
            minX = float.Parse(splitter.NextToken(), DefaultFormat);
            this.minY = float.Parse(splitter.NextToken(), DefaultFormat);
            this.maxX = float.Parse(splitter.NextToken(), DefaultFormat);
            this.maxY = float.Parse(splitter.NextToken(), DefaultFormat);
            if (splitter.HasMoreTokens())
            {
                this.elevation = float.Parse(splitter.NextToken(), DefaultFormat);
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState attribute)
    {
        attribute.GetBody().OnCropStart(this.minX, this.minY, this.maxX, this.maxY, this.elevation, false);
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923662018));
        builder.Append(FormatSingle(this.minX, null));
        builder.Append(',');
        builder.Append(FormatSingle(this.minY, null));
        builder.Append(',');
        builder.Append(FormatSingle(this.maxX, null));
        builder.Append(',');
        builder.Append(FormatSingle(this.maxY, null));
        // Elevation is written only when above -1, so the default 0 is written while -1 or lower
        // is dropped.
        if (elevation > -1)
        {
            builder.Append(',');
            builder.Append(FormatSingle(elevation, null));
        }

        builder.Append(';');
        return builder.ToString();
    }
}
