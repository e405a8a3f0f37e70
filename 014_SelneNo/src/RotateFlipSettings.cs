/*
 * Stores an angle and two flip flags and turns them into a RotateFlipType. It builds the enum
 * member's name as text from decoded fragments and parses it with Enum.Parse. Any combination with
 * no matching member name makes Enum.Parse throw.
 */
using System;
using SelneNo;

internal sealed class RotateFlipSettings {
    private int angle;
    private bool flipHorizontal;
    private bool flipVertical;

    public RotateFlipType ToRotateFlipType() {
        // Only the remainder modulo 360 is used, so 450 gives 90. Negative angles stay negative,
        // so -90 remains -90.
        int normalized = GetAngle() % 360;
        string angleText = normalized == 0 ? StringDecoder.DecodeString(312700658) : normalized.ToString();
        var horizontal = GetFlipHorizontal() ? StringDecoder.DecodeString(312641457) : string.Empty;
        var vertical = GetFlipVertical() ? StringDecoder.DecodeString(312715048) : string.Empty;
        var flip = horizontal + vertical;
        string flipText;
        if (string.IsNullOrEmpty(flip)) 
            flipText = StringDecoder.DecodeString(312700658);
        else 
            flipText = flip;
        flip = flipText;

        return (RotateFlipType)Enum.Parse(typeof(RotateFlipType), StringDecoder.DecodeString(312820340) + angleText + StringDecoder.DecodeString(312820233) + flip);
    }

    public int GetAngle() { return angle; }

    public void SetAngle(int value) {
        angle = value;
    }

    public bool GetFlipHorizontal() { return flipHorizontal; }

    public void SetFlipHorizontal(bool value) {
        flipHorizontal = value;
    }

    public bool GetFlipVertical() { return flipVertical; }

    public void SetFlipVertical(bool value) {
        flipVertical = value;
    }

    private static class FlagLookup {
        public static ItemPredicate<char, bool> flags;
    }
}
