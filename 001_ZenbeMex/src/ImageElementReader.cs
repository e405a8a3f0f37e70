/*
 * Builds an image from an element's position, size and data, then passes it to the reader's s
 * method. When a transform or blip is found, the image is emitted between reader.z and reader.A,
 * with both applied to the state that z returns. Otherwise it is emitted directly.
 */
using System.Drawing;
using ZenbeMex;

internal static class ImageElementReader
{
    internal static void Read(S6a reader, E6a element)
    {
        // The horizontal offset is taken from the "left" attribute; both offsets default to zero.
        float left = Y6a.g(reader, element, "left", 0.0f);
        float top = Y6a.g(reader, element, "top", 0.0f);
        byte[] imageData = null;
        string fileName = element.xOa1RIf(".fileName");
        if (VO.d(fileName))
        {
            imageData = reader.B(fileName);
            if (reader.S())
            {
                element.X(fileName, imageData);
            }
        }
        ri transform = Y6a.c(reader, element, null);
        kj blip = null;
        string blipId = element.da().l("WMFBlipId");
        if (VO.d(blipId))
        {
            blip = reader.t(blipId);
        }
        // If no file name was given or B returned null, a data-loss warning is logged and Po.ab()
        // supplies the bytes, so the image is still built.
        if (imageData == null)
        {
            reader.r(WarningType.DataLoss, string.Format("The image data could not be loaded at bookmark {0}", fileName));
            imageData = Po.ab();
        }
        float width = (float)Y6a.e(reader, element, "width", 0.0);
        float height = (float)Y6a.e(reader, element, "height", 0.0);
        eu image = new eu(new PointF(left, top), new SizeF(width, height), imageData);
        if (transform != null || blip != null)
        {
            Vt state = reader.z(restoreTransform: true);
            state.Tt1RIb(transform);
            state.Ut1RIb(blip);
            reader.s(image);
            reader.A();
        }
        else
        {
            reader.s(image);
        }
    }
}
