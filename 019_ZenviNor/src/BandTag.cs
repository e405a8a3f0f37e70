/*
 * Holds an integer parsed from a text token and, when applied to a document state, passes it on as
 * a length only if it lies between -1 and 3. IndexOf parses the token, Accept writes the value,
 * and ToString rebuilds the token from a resource template with the value substituted.
 */
using System.Runtime.CompilerServices;

internal sealed class BandTag : NumericFormatBase
{
    private int band;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796565);
    }

    public int GetBand()
    {
        return band;
    }

    public void SetBand(int value)
    {
        band = value;
    }

    /// <summary>
    /// Loading
    /// </summary>
    /// <returns>value</returns>
    public override int IndexOf(string val)
    {
        // Strips the first and last characters, Substring(1, Length - 2), so the token "x12y"
        // yields 12. Tokens shorter than three characters or with non-numeric content throw.
        band = int.Parse(val.Substring(2 - 1, val.Length - 1 - 1));
        return 0;
    }

    /// <summary>
    /// Writing
    /// </summary>
    public override void Accept(IDocumentState controller)
    {
        // Values outside -1..3 are dropped without error.
        if (band >= -1f && band <= 3f)
        {
            controller.SetLength(band);
        }
    }

    /// <summary>
    /// String representation
    /// </summary>
    public override string ToString()
    {
        return string.Concat(TextSeparator, ResourceStrings2.GetString(-922796558).Replace(ResourceStrings2.GetString(-923331296), band.ToString()));
    }
}
