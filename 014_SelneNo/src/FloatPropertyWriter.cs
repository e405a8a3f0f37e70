/// <summary>
/// Stores two float values through the base SetValue, each under its own fixed decoded key.
/// </summary>
internal sealed class FloatPropertyWriter : NamedElement
{
    public void SetPrimaryValue(float value)
    {
        SetValue(StringDecoder.DecodeString(312703186), value);
    }
    public void SetSecondaryValue(float value)
    {
        SetValue(StringDecoder.DecodeString(312702268), value);
    }
}
