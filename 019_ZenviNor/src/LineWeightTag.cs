using System;

/// <summary>
/// Line weight tag read from its text form.
/// </summary>
internal sealed class LineWeightTag : NumericFormatBase
{
    private float _fractionalDash;

    /// <summary>Tag name.</summary>
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796552);
    }

    /// <summary>Line width.</summary>
    public float GetWidth()
    {
        return _fractionalDash;
    }

    public void SetWidth(float value)
    {
        _fractionalDash = value;
    }

    /// <summary>Parses the width from a string.</summary>
    public override int IndexOf(string content)
    {
        // Drops two leading characters and one trailing character before parsing, e.g. a
        // 6-character tag parses the 3 characters from index 2; shorter input throws.
        this._fractionalDash = float.Parse(content.Substring(2, content.Length - 1 - 2), DefaultFormat);
        return 0;
    }

    /// <summary>
    /// Applies the width to the document state.
    /// </summary>
    public override void Accept(IDocumentState targetCADObject)
    {
        // Widths outside 0 to 32767 are ignored and leave the document state unchanged.
        if (this._fractionalDash >= 0 && this._fractionalDash <= 32767)
        {
            var setting = targetCADObject.GetBody();
            // The stored value is ten times the applied line weight.
            setting.SetLineWeight(LayoutMath.DivideByTen(this._fractionalDash));
        }
    }

    /// <summary>A string that represents the current object.</summary>
    public override string ToString()
    {
        string strfractionaldash = this._fractionalDash.ToString(TwoDigitFormat);
        return string.Concat(TextSeparator,
            ResourceStrings2.GetString(-922796594).Replace(ResourceStrings2.GetString(-923331296), strfractionaldash));
    }
}
