/*
 * Holds up to four float coordinates that travel between a text form and a document. IndexOf
 * parses them from a string after its first two characters, ToString writes them back after a
 * resource-string prefix, and Accept passes all four to the document body's OnCropStart.
 */
using System.Text;

internal sealed class StepCartesianPoint2 : NumericFormatBase
{
    /// <summary>
    /// w starts at 0, not at the negative defaults of the other fields. Because 0 passes the
    /// greater-than -1 test in ToString, four values are written unless w is set to -1 or lower.
    /// </summary>
    float w;
    float x = -1073741824f;
    float y = -1073741824f;
    float z = -32768f;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801620);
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

    public float GetW()
    {
        return w;
    }

    public void SetW(float value)
    {
        w = value;
    }

    /// <summary>
    /// Fields are assigned in order x, y, z as each token parses. float.Parse throws
    /// FormatException on a bad token, so a failure at y leaves the new x already stored. A string
    /// of two characters or fewer changes nothing.
    /// </summary>
    public override int IndexOf(string str)
    {
        if (str.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(str.Substring(2), ResourceStrings2.GetString(-922801540));
            x = float.Parse(tokenizer.NextToken(), DefaultFormat);
            y = float.Parse(tokenizer.NextToken(), DefaultFormat);
            z = float.Parse(tokenizer.NextToken(), DefaultFormat);
            // With only three tokens, w keeps whatever value it had before, for example a value
            // from an earlier four-token parse.
            if (tokenizer.HasMoreTokens())
            {
                w = float.Parse(tokenizer.NextToken(), DefaultFormat);
            }
        }
        // The return value is 0 on every path, so callers cannot use it to detect whether parsing
        // happened.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetBody().OnCropStart(x, y, z, w, false);
    }

    public override string ToString ()
    {
        StringBuilder builder = new StringBuilder (ResourceStrings2.GetString(-922801620));
        builder.Append (FormatSingle (x, null));
        builder.Append (',');
        builder.Append (FormatSingle (y, null));
        builder.Append (',');
        // Z is appended through FormatSingle, like the other coordinates.
        builder.Append (FormatSingle (z, null));
        if (w > -1.0f) {
            builder.Append (',');
            builder.Append (FormatSingle (w, null));
        }
        builder.Append (';');
        return builder.ToString ();
    }
}
