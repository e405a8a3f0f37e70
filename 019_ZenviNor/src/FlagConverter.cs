/// <summary>
/// Converts the two-state ColorPalette2 value to and from its text code.
/// </summary>
internal sealed class FlagConverter : EnumConverterBase<ColorPalette2> {
    public override string Encode(ColorPalette2 a) {
        switch (a) {
            case ColorPalette2.Off:
                return ResourceStrings2.GetString(-923519126);
            case ColorPalette2.On:
                return ResourceStrings2.GetString(-923519112);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    /// <summary>
    /// On is tested before Off; with two distinct codes the order does not change the result.
    /// Unknown or null text returns false.
    /// </summary>
    public override bool TryParse(string a, out ColorPalette2 b) {
        string text = a == null ? null : a.ToLower();
        if (text == ResourceStrings2.GetString(-923519112)) {
            b = ColorPalette2.On;
            return true;
        }
        if (text == ResourceStrings2.GetString(-923519126)) {
            b = ColorPalette2.Off;
            return true;
        }
        b = default(ColorPalette2);
        return false;
    }
}
