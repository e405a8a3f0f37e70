/// <summary>
/// Holds static values loaded from a resource-string table, compares pixel formats by value, and
/// defines a reader that supplies header-id, value-reading and validation hooks to its base class,
/// accepting only one color-space signature.
/// </summary>
[MarkerAttribute]
internal sealed class AppConstants {
    private AppConstants() {
    }
    public static readonly string PrimaryLabel = ResourceStrings.GetString(-1405729513);
    /// <summary>
    /// Uses the same resource key as PrimaryLabel, so both fields hold the same string.
    /// </summary>
    public static readonly string SecondaryLabel = ResourceStrings.GetString(-1405729513);
    public static readonly string CodeTag = ResourceStrings.GetString(-1405729291);
    public static readonly int RetryLimit = 22;
    public static readonly int MaxDepth = 3;
    /// <summary>
    /// Parsed with a culture named by another resource entry, so a parse failure throws during type
    /// initialization.
    /// </summary>
    public static readonly System.DateTime BuildDate = System.DateTime.Parse(ResourceStrings.GetString(-1405729452), (System.IFormatProvider)System.Globalization.CultureInfo.CreateSpecificCulture(ResourceStrings.GetString(-1405729435)));
}
[MarkerAttribute2]
internal static class EqualityHelper {
    [MarkerAttribute2]
    public static bool AreEqual(PixelFormat2 left, PixelFormat2 right) {
        // Same reference, including both null, counts as equal before any null check.
        if (left == right) {
            return true;
        }
        if (left == null || right == null) {
            return false;
        }
        // Formats match only when color model, component count and every per-component bit width
        // agree.
        return left.GetColorModel() == right.GetColorModel() && left.GetComponentCount() == right.GetComponentCount() && ArrayHelpers.ArraysEqual<int>(left.GetComponentBits(), right.GetComponentBits());
    }
}
internal sealed class FrameReader : FormatBase {
    public FrameReader() {
    }
    protected override ushort ReadHeaderId(ByteReader reader) {
        return reader.kmp();
    }
    protected override float[] ReadValues(ByteReader reader, ushort count) {
        return reader.v(count);
    }
    protected override void Validate() {
        // Any other signature is rejected with a DataException.
        if (dre != ColorSpaceSignature.Mft2) {
            throw new DataException();
        }
    }
    protected override byte Kind {
        get {
            return 2;
        }
    }
    public override bool IsSupported {
        get {
            return true;
        }
    }
}
