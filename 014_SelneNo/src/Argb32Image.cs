/*
 * A PSD image variant whose resources must carry a RenderSettings2 record: the constructor passes
 * the resources to SetResources and then searches them for that record, disposing the instance and
 * throwing if none is found. Every Get/Set pair forwards straight to the stored record, so all of
 * them depend on the constructor having succeeded. ReadPixelRegion records the requested bounds,
 * passes the caller's ARGB array to SaveArgb32Pixels, and then rewrites that same array to
 * grayscale before returning it with the unchanged rectangle.
 */
using SelneNo;

[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal sealed class Argb32Image : PsdImageBase
{
    [SerializedAttribute]
    private RenderSettings2 settings;

    [DefaultConstructorAttribute]
    private protected Argb32Image() { }

    internal Argb32Image(PsdHeader header, ImageHeaderBase[] resources) : base(header, (IColorPalette)null, resources)
    {
        SetResources(resources);
        FindRenderSettings(resources);
    }

    public int GetIntSetting1() => settings.GetValueOne();

    public void SetIntSetting1(int value) => settings.SetValueOne(value);

    public int GetIntSetting2() => settings.GetValueTwo();

    public void SetIntSetting2(int value) => settings.SetValueTwo(value);

    public int GetIntSetting3() => settings.GetValueThree();

    public void SetIntSetting3(int value) => settings.SetValueThree(value);

    public int GetIntSetting4() => settings.GetValueFour();

    public void SetIntSetting4(int value) => settings.SetValueFour(value);

    public int GetIntSetting5() => settings.GetValueFive();

    public void SetIntSetting5(int value) => settings.SetValueFive(value);

    public int GetIntSetting6() => settings.GetValueSix();

    public void SetIntSetting6(int value) => settings.SetValueSix(value);

    public bool GetFlag() => settings.IsEnabled();

    public void SetFlag(bool value) => settings.SetEnabled(value);

    public int GetIntSetting7() => settings.GetPackedColor();

    public void SetIntSetting7(int value) => settings.SetPackedColor(value);

    public int GetIntSetting8() => settings.GetLevel();

    public void SetIntSetting8(int value) => settings.SetLevel(value);

    public string GetLabel() => settings.GetLabel();

    public void SetLabel(string value) => settings.SetLabel(value);

    public double GetRealSetting1() => settings.GetRedChannel();

    public void SetRealSetting1(double value) => settings.SetRedChannel(value);

    public double GetRealSetting2() => settings.GetGreenChannel();

    public void SetRealSetting2(double value) => settings.SetGreenChannel(value);

    public double GetRealSetting3() => settings.GetBlueChannel();

    public void SetRealSetting3(double cropt) => settings.SetBlueChannel(cropt);

    internal static void ConvertToGrayscale(int[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            byte alpha, red, green, blue;
            ColorConverter.UnpackArgb(data[i], out red, out green, out blue, out alpha);
            // Weighted luma of the unpacked channels, truncated to a byte: for pure red (255, 0,
            // 0) this is 0.2126 * 255 = 54.2, so Y = 54. Alpha is carried over unchanged.
            byte Y = ((byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue));
            data[i] = ColorConverter.PackArgb(Y, Y, Y, alpha);
        }
    }

    internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] pixels, Point point, Point point1)
    {
        SetRight(point1.X);
        SetLeft(point.X);
        SetTop(point.Y);
        SetBottom(point1.Y);
        // SaveArgb32Pixels runs before ConvertToGrayscale, so it receives the pixels in color,
        // while the array returned to the caller holds the grayscale values.
        SaveArgb32Pixels(new Rectangle(0, 0, rectangle.Width, rectangle.Height), pixels);
        ConvertToGrayscale(pixels);
        return new Pair2<int[], Rectangle>(pixels, rectangle);
    }

    #region PrivateMethods
    private void FindRenderSettings(ImageHeaderBase[] resources)
    {
        // Every resource is checked without breaking out of the loop, so if several are
        // RenderSettings2 the last one is kept.
        foreach (ImageHeaderBase resource in resources)
        {
            if ((object)resource is RenderSettings2)
            {
                settings = (RenderSettings2)(object)resource;
            }
        }

        if (settings == null)
        {
            Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522713994));
        }
    }

    #endregion PrivateMethods
}
