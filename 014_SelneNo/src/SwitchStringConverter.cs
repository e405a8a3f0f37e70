/// <summary>
/// A converter for <see cref="SwitchState2"/>.
/// </summary>
internal sealed class SwitchStringConverter : ValueConverter<SwitchState2>
{
    #region Overrides of ValueConverter<SwitchState2>

    /// <summary>
    /// Each of the two known states maps to its own decoded text, and any other value falls past
    /// the switch and throws.
    /// </summary>
    public override string Encode(SwitchState2 value)
    {
        switch (value)
        {
            case SwitchState2.Default:
                return StringDecoder.DecodeString(312695764);
            case SwitchState2.Ccitt3:
                return StringDecoder.DecodeString(312695783);
        }

        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }

    public override bool TryParse(string input, out SwitchState2 value)
    {
        // The input is lower-cased with the current culture before it is compared with the two
        // texts Encode uses, and a null input throws here.
        string lowered = input.ToLower();
        if (lowered == StringDecoder.DecodeString(312695764))
        {
            value = SwitchState2.Default;
            return true;
        }

        if (lowered == StringDecoder.DecodeString(312695783))
        {
            value = SwitchState2.Ccitt3;
            return true;
        }

        // Input that matches neither text throws the same exception as Encode rather than
        // returning false.
        throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
    }
    #endregion
}
