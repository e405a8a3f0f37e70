/*
 * Flattens partly or fully transparent pixels onto a fixed background colour before handing them
 * to a wrapped loader, and passes scaling on to that loader when it supports it.
 */
using SelneNo;



using SelneNo.FileFormats.Dicom.Entities;

using SelneNo.FileFormats.Dicom.Attributes;

using SelneNo.FileFormats.Dicom.Dataset;

using SelneNo.FileFormats.Dicom.FileMetaInformation;

using SelneNo.FileFormats.Dicom.Entities.Sequence;

using SelneNo.CoreExceptions;

internal class TransparentColorPixelLoader : IPartialArgb32PixelLoader, IScaler
{
    /// <summary>
    /// Background colour; its alpha only decides whether blending happens and is never mixed into a
    /// pixel.
    /// </summary>
    protected readonly int ArgbColor;
    protected readonly int AlphaValue;
    protected readonly int BlueValue;
    protected readonly int GreenValue;
    protected readonly int RedValue;

    private readonly IPartialArgb32PixelLoader innerLoader;

    public TransparentColorPixelLoader(int argbColor, IPartialArgb32PixelLoader loader)
    {
        ArgbColor = argbColor;
        AlphaValue = (byte)(argbColor >> 24);
        RedValue = (byte)(argbColor >> 16);
        GreenValue = (byte)(argbColor >> 8);
        BlueValue = (byte)(argbColor);
        innerLoader = loader;
    }

    public IPartialArgb32PixelLoader GetInnerLoader()
    {
        return innerLoader;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // A zero colour or a zero background alpha leaves the pixels untouched.
        if (ArgbColor != 0 && AlphaValue != 0)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                int pixel = pixels[i];

                byte alpha = (byte)(pixel >> 24);
                if (alpha != 0xff)
                {
                    int red = (byte)(pixel >> 16);
                    int green = (byte)(pixel >> 8);
                    int blue = (byte)(pixel);

                    // Alpha 0 takes the background outright. Any other alpha mixes each channel as
                    // c*a/255 + bg*(255-a)/255, which stays within 0 to 255; for example, red 200
                    // at alpha 128 over background red 0 gives 25600/255 = 100.
                    if (alpha == 0)
                    {
                        red = RedValue;
                        green = GreenValue;
                        blue = BlueValue;
                    }
                    else
                    {
                        red = (byte)((red*alpha/255) + (RedValue*(255 - alpha) / 255));
                        green = (byte)((green*alpha/255) + (GreenValue*(255 - alpha) / 255));
                        blue = (byte)((blue*alpha/255) + (BlueValue*(255 - alpha) / 255));
                    }
                    // The result is always fully opaque, and the array is changed in place before
                    // the inner loader sees it.
                    pixels[i] = (int)((0xFF000000) | red << 16 | green << 8 | blue);
                }
            }
        }
        GetInnerLoader().Process(rectangle, pixels, start, end);
    }

    /// <summary>
    /// Returns 0 when the inner loader does not implement IScaler.
    /// </summary>
    public long Scale(long value)
    {
        long result = 0;
        IScaler scaler = GetInnerLoader() as IScaler;
        if (scaler != null)
        {
            result += scaler.Scale(value);
        }
        return result;
    }
}
