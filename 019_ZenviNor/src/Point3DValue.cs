/*
 * Holds three coordinates and a thickness, parses them from text and writes them back as
 * comma-separated values ending in a semicolon. When applied, it adds a Bezier point at (x, y, z)
 * to the document body. Thickness is parsed and printed but is never passed to the body.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class Point3DValue : NumericFormatBase
{
    private float x = -1.0737418E+09f;
    private float y = -32768f;
    private float z = -361f;
    private float thickness = 5f;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801298);
    }

    public float GetX()
    {
        return x;
    }

    public void SetX(float value)
    {
        x = value;
    }

    public float GetY()
    {
        return y;
    }

    public void SetY(float value)
    {
        y = value;
    }

    public float GetZ()
    {
        return z;
    }

    public void SetZ(float value)
    {
        z = value;
    }

    public float GetThickness()
    {
        return thickness;
    }

    public void SetThickness(float value)
    {
        thickness = value;
    }

    public override int IndexOf(string value)
    {
        // Text of two characters or fewer leaves all four fields at their current values.
        if (value.Length > 2)
        {
            // The first two characters are skipped, and the rest is split on a delimiter taken
            // from resources.
            StringTokenizer tokenizer = new StringTokenizer(value.Substring(2), ResourceStrings2.GetString(-922801540));
            x = float.Parse(tokenizer.NextToken(), DefaultFormat);
            y = float.Parse(tokenizer.NextToken(), DefaultFormat);
            z = float.Parse(tokenizer.NextToken(), DefaultFormat);
            // A fourth token is optional; without it, thickness keeps its previous value.
            if (tokenizer.HasMoreTokens())
            {
                thickness = float.Parse(tokenizer.NextToken(), DefaultFormat);
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().AddBezier(x, y, z, true);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922801298));
        stringBuilder.Append(FormatSingle(x, null));
        stringBuilder.Append(',');
        stringBuilder.Append(FormatSingle(y, null));
        stringBuilder.Append(',');
        stringBuilder.Append(FormatSingle(z, null));
        // Thickness is printed only when it is above -1. For example, 5 adds a fourth
        // comma-separated value, while -1 leaves it out.
        if (thickness > -1f)
        {
            stringBuilder.Append(',');
            stringBuilder.Append(FormatSingle(thickness, null));
        }

        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}
