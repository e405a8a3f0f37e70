using System;
using System.IO;
using System.Reflection;

// Built-in color profile loader backed by embedded resources.
internal sealed class ColorProfileResources
{
    public static ColorProfile LoadDefaultProfile()
    {
        return new ColorProfile(ReadResource(ResourceCache.Lookup(596819321)));
    }

    public static ColorProfile LoadAlternateProfile()
    {
        return new ColorProfile(ReadResource(ResourceCache.Lookup(596819265)));
    }

    // Loads a color profile from an assembly resource
    private static Stream ReadResource(string text)
    {
        // Any failure surfaces as a DocumentStateException that wraps the cause. This includes a
        // resource name that GetManifestResourceStream cannot find: it then returns null, and Read
        // throws.
        try
        {
            Assembly asm = Assembly.GetExecutingAssembly();

            MemoryStream memoryStream1 = new MemoryStream();

            byte[] array = new byte[1024];

            using (Stream stream = asm.GetManifestResourceStream(text))
            {
                int i;
                while ((i = stream.Read(array, 0, array.Length)) > 0)
                {
                    memoryStream1.Write(array, 0, i);
                }
            }

            return memoryStream1;
        }
        catch (Exception ex)
        {
            throw new DocumentStateException(ResourceCache.Lookup(596819083), ex);
        }
    }

    public static void ApplyProfile(Stream profileStream, int[] pixels, int offset, int width)
    {
        // A null stream, or one the IccProfile check rejects for RGB data, leaves the pixels
        // untouched.
        if (profileStream == null || !IccProfile.HasColorSpace(profileStream, ColorSpace2.RgbData))
        {
            return;
        }

        int n;
        float[] sourceColor, convertedColor;
        int destARGB;

        ColorTransform transform = new ColorTransform(LoadAlternateProfile().kbv(), profileStream);
        sourceColor = new float[3];
        convertedColor = new float[3];

        int end = offset + width;
        // Only the pixels from offset up to offset + width - 1 are rewritten; their RGB bytes are
        // normalized to the range 0 to 1 before the transform.
        for (n = offset; n < end; n++)
        {
            destARGB = pixels[n];

            sourceColor[0] = ((destARGB >> 16) & 0Xff) / 255.0f;
            sourceColor[1] = ((destARGB >> 8) & 0Xff) / 255.0f;
            sourceColor[2] = ((destARGB) & 0Xff) / 255.0f;

            transform.d(sourceColor, convertedColor);

            int alpha = destARGB & unchecked((int)0Xff000000);
            // Converted components are scaled by 255 and truncated, so 0.5 yields 127.
            int red = ((int)(convertedColor[0] * 255)) << 16;
            int green = ((int)(convertedColor[1] * 255)) << 8;
            int blue = (int)(convertedColor[2] * 255);

            pixels[n] = alpha | red | green | blue;
        }
    }
}
