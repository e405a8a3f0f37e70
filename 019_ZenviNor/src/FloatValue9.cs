/// <summary>
/// Holds one float that is parsed from text and written to the document context only when it lies
/// within 0 to 32767 inclusive. ToString formats the value with four digits and puts it into a
/// resource template after a separator.
/// </summary>
internal sealed class FloatValue9
    : NumericFormatBase
{
    #region Properties
    private float _x;
    #endregion

    #region Methods
    public override string ToString()
    {
        string d = FormatSingle(_x, NumericFormatBase.FourDigitFormat);
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797130).Replace(ResourceStrings2.GetString(-923331296), d);
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797152);
    }

    public override void Accept(IDocumentState state)
    {
        if (_x >= 0f && _x <= 32767f)
        {
            state.GetContext().WriteValue(_x);
        }
    }

    public float GetValue()
    {
        return _x;
    }

    public void SetValue(float _x)
    {
        this._x = _x;
    }

    public override int IndexOf(string argument)
    {
        // Drops the first two characters and the last one; an argument of length 8 keeps
        // characters 2 through 6.
        var val = argument.Substring(2, argument.Length - 1 - 2);
        _x = float.Parse(val, NumericFormatBase.DefaultFormat);
        return 0;
    }
    #endregion
}
