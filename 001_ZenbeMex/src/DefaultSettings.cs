/// <summary>
/// Holds one shared LayeredValueStore of default values, built once by the private constructor and
/// returned by GetInstance. The constructor fills numbered keys with false, zero, empty-string and
/// zero-enum values, fresh vfr and ShapeLineFormat objects, and nulls. Key 13 is the only boolean
/// set to true, key 14 holds int.MinValue, and key 17 gets vfr(1800) rather than an empty vfr.
/// Because the object values are created once, every reader of the instance sees the same vfr and
/// ShapeLineFormat objects.
/// </summary>
internal sealed class DefaultSettings : LayeredValueStore
{
    private DefaultSettings()
    {
        SetValue(0, ColorValue3.LanguageNotSet);
        SetValue(1, false);
        SetValue(2, 0d);
        SetValue(3, string.Empty);
        SetValue(4, (PhaseKind)0);
        SetValue(5, false);
        SetValue(6, false);
        SetValue(7, false);
        SetValue(8, new vfr());
        SetValue(9, false);
        SetValue(10, ColorValue3.LanguageNotSet);
        SetValue(11, false);
        SetValue(12, false);
        SetValue(13, true);
        SetValue(14, int.MinValue);
        SetValue(15, new vfr());
        SetValue(16, (ShapeSoftEdge)0);
        SetValue(17, new vfr(1800));
        SetValue(18, ZenbeMex.Underline.None);
        SetValue(19, null);
        SetValue(20, new ShapeLineFormat());
        SetValue(21, null);
        SetValue(22, null);
        SetValue(23, null);
        SetValue(24, null);
        SetValue(25, null);
        SetValue(26, null);
        SetValue(27, null);
        SetValue(29, null);
        SetValue(30, false);
        SetValue(31, new ShapeLineFormat());
        SetValue(32, false);
        SetValue(33, false);
        SetValue(34, null);
    }
    private static readonly DefaultSettings instance = new DefaultSettings();
    internal static DefaultSettings GetInstance()
    {
        return instance;
    }
}
