/*
 * Holds an image, a format and encoder parameters behind get and set methods. As a struct it is
 * copied on assignment and when passed by value, so a setter called on a copy leaves the original
 * unchanged.
 */
using System.Drawing;
using System.Drawing.Imaging;


internal struct ImageSaveOptions
{
    Image image;
    ImageFormat3 format;
    EncoderParameters encoderParameters;

    public Image GetImage()
    {
        return image;
    }

    public void SetImage(Image value)
    {
        image = value;
    }

    public ImageFormat3 GetFormat()
    {
        return format;
    }

    public void SetFormat(ImageFormat3 value)
    {
        format = value;
    }

    public EncoderParameters GetEncoderParameters()
    {
        return encoderParameters;
    }

    public void SetEncoderParameters(EncoderParameters value)
    {
        encoderParameters = value;
    }
}
