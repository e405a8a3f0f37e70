using System;
using System.Drawing;
using System.Text.RegularExpressions;

internal class TextAnchor2 : Drawable
{
    /// <summary>
    /// The normalized text is computed once here; the raw text is kept so callers can still see the
    /// input.
    /// </summary>
    public TextAnchor2(PointF locationRelativeBlockStart, string originalText)
    {
        mStartLocation = locationRelativeBlockStart;
        mOriginalText = originalText;
        mNormalizedText = Normalize(originalText);
    }

    public override void Accept(INodeVisitor2 visitor)
    {
        visitor.VisitTextAnchor(this);
    }

    /// <summary>
    /// Gets the location of the run.
    /// </summary>
    public PointF Position()
    {
        return mStartLocation;
    }

    /// <summary>
    /// Sets the location of the run.
    /// </summary>
    public void Position(PointF value)
    {
        mStartLocation = value;
    }

    /// <summary>
    /// The text in the run with normalized markers.
    /// </summary>
    public string GetNormalizedText()
    {
        return mNormalizedText;
    }

    /// <summary>
    /// The text in the run as it was passed in.
    /// </summary>
    public string GetRawText()
    {
        return mOriginalText;
    }

    /// <summary>
    /// A value indicating whether the normalized text starts with the start marker.
    /// </summary>
    public bool HasPrefix()
    {
        return mNormalizedText.StartsWith(StringTable2.Lookup(-2076928784), StringComparison.Ordinal);
    }

    /// <summary>
    /// Replaces the text that matches the marker pattern with the start marker.
    /// </summary>
    internal static string Normalize(string text)
    {
        // A new Regex is built on every call, and a null text makes Replace throw.
        Regex r = new Regex(StringTable2.Lookup(-2076938063));
        return r.Replace(text, StringTable2.Lookup(-2076928784));
    }

    /// <summary>
    /// Depth reads and writes the shape index field; the name and the field differ.
    /// </summary>
    public int Depth()
    {
        return mFirstShapeIndex;
    }

    public void Depth(int value)
    {
        mFirstShapeIndex = value;
    }

    private int mFirstShapeIndex;
    private readonly string mNormalizedText;
    private readonly string mOriginalText;
    private PointF mStartLocation = PointF.Empty;
}
