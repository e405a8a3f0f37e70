/// <summary>
/// Holds one float that is parsed from text, written as a single only when within -32767 to 32767,
/// and printed in four-digit form. The default of -32768 lies just outside that range, so Accept
/// writes nothing for a value never set.
/// </summary>
internal sealed class RealValue : NumericFormatBase
{
    private float _realPart = -32768f;

    public RealValue() : base() {}

    [System.Runtime.CompilerServices.SpecialName]public override string GetName() {
        return "IfcInteger";
    }

    public float GetValue() {
        return _realPart;
    }

    public void SetValue(float value) {
        _realPart = value;
    }

    public override int IndexOf( string line ) {
        // Drops the first two characters and the last one: "#(3.25)" has length 7, so Substring(2,
        // 4) yields "3.25". The method always returns 0.
        _realPart = float.Parse(line.Substring(2, line.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept( IDocumentState writer ) {
        if (_realPart >= -32767 && _realPart <= 32767) {
            writer.GetCurrentFrame().WriteSingle( _realPart );
        }
    }

    public override string ToString() {     
        var real = this.FormatSingle(_realPart, NumericFormatBase.FourDigitFormat);
        return NumericFormatBase.TextSeparator + string.Format(@"IfcInteger({0})", real);
    }

}
