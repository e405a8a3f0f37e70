/*
 * Loads lookup tables embedded in the assembly and applies a colour transform to packed ARGB
 * pixels. LoadResource copies a manifest resource into a MemoryStream in 1024-byte chunks and
 * wraps any failure in DataException3. ApplyLut builds a transform from the secondary table and an
 * ICC profile, then rewrites the pixels in place.
 */
using System;
using System.IO;
using System.Reflection;

namespace Aspose.Drawing
{
    internal sealed class LutResources
    {
        public static Interval LoadPrimaryLut()
        {
            return new Interval(LoadResource(ResourceStrings.GetString(-1405858993)));
        }

        public static Interval LoadSecondaryLut()
        {
            return new Interval(LoadResource(ResourceStrings.GetString(-1405858953)));
        }

        private static Stream LoadResource(string resourceName)
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                MemoryStream memoryStream = new MemoryStream();
                byte[] buffer = new byte[1024];
                // GetManifestResourceStream returns null for an unknown name, so the Read call
                // then throws, and that is also reported as DataException3.
                using (Stream resourceStream = executingAssembly.GetManifestResourceStream(resourceName))
                {
                    int read;
                    while ((read = resourceStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memoryStream.Write(buffer, 0, read);
                    }
                    return memoryStream;
                }
            }
            catch (Exception ex)
            {
                throw new DataException3(ResourceStrings.GetString(-1405860687), ex);
            }
        }

        public static void ApplyLut(Stream profile, int[] ints, int offset, int length)
        {
            if (profile == null || !IccProfile.IsColorSpace(profile, IccColorSpace.RgbData))
            {
                // A missing profile, or one whose colour space is not RGB, leaves the pixels
                // unchanged.
                return;
            }
            ColorTransform transform = new ColorTransform(LutResources.LoadSecondaryLut().lht(), profile);
            float[] rgb = new float[3];
            float[] converted = new float[3];
            int end;
            for (end = offset + length; offset < end; offset++)
            {
                int pixel = ints[offset];
                // Each channel is scaled to the range 0 to 1, so a red value of 0x80 becomes
                // 128/255, about 0.502.
                rgb[0] = (float)((pixel >> 16) & 0xFF) / 255f;
                rgb[1] = (float)((pixel >> 8) & 0xFF) / 255f;
                rgb[2] = (float)(pixel & 0xFF) / 255f;
                transform.d(rgb, converted);
                // -16777216 is 0xFF000000, so this keeps the alpha byte unchanged.
                int alphaBits = pixel & -16777216;
                // Converted values are multiplied by 255 and truncated toward zero, so 0.999 gives
                // 254.
                int redBits = ((int)(float)(converted[0] * 255f)) << 16;
                int greenBits = ((int)(float)(converted[1] * 255f)) << 8;
                int blueBits = (int)(float)(converted[2] * 255f);
                ints[offset] = alphaBits | redBits | greenBits | blueBits;
            }
        }
    }
}
