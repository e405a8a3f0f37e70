using System;
using System.IO;
using System.Reflection;
using SelneNo.CoreExceptions;
using SelneNo.Sources;

/// <summary>
/// Provides helper methods for working with embedded color profiles.
/// </summary>
internal sealed class EmbeddedResources
{
    /// <summary>
    /// Returns a stream source for the primary embedded profile.
    /// </summary>
    public static StreamSource CreatePrimaryResourceSource()
    {
        // Each call reloads the resource into a new stream, so callers never share one stream.
        return new StreamSource(LoadResource(StringDecoder.DecodeString(312928135)));
    }

    /// <summary>
    /// Returns a stream source for the secondary embedded profile.
    /// </summary>
    public static StreamSource CreateSecondaryResourceSource()
    {
        return new StreamSource(LoadResource(StringDecoder.DecodeString(312928191)));
    }

    /// <summary>
    /// Copies the whole manifest resource into memory, so the returned stream stays usable after
    /// the resource stream is disposed.
    /// </summary>
    private static Stream LoadResource(string resourceFileName)
    {
        try
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            MemoryStream profileStream = new MemoryStream();
            byte[] buffer = new byte[1024];

            // A missing resource yields null here. The exception raised by Read is then wrapped by
            // the catch below.
            using (Stream? source = currentAssembly.GetManifestResourceStream(resourceFileName))
            {
                int readCount;
                while ((readCount = source.Read(buffer, 0, buffer.Length)) > 0)
                    profileStream.Write(buffer, 0, readCount);
            }

            return profileStream;
        }
        catch (Exception ex)
        {
            // Every load failure, including a missing resource, reaches callers as
            // FrameworkException with the cause as inner exception.
            throw new FrameworkException(StringDecoder.DecodeString(312928121), ex);
        }
    }

    /// <summary>
    /// Transforms the specified range in the pixel buffer using a color transform
    /// built from the secondary embedded profile and the supplied ICC profile stream.
    /// </summary>
    /// <param name="profileStream">
    /// The input stream that contains the ICC profile.
    /// </param>
    /// <param name="argbPalette">
    /// The buffer of pixels in 32-bit ARGB format. The pixels are modified in place.
    /// </param>
    /// <param name="index">The zero-based index of the first pixel to transform.</param>
    /// <param name="count">The number of consecutive pixels to transform.</param>
    /// <remarks>
    /// The alpha channel is not modified. A <c>null</c> stream, a stream that is not an RGB profile,
    /// or a zero or negative <paramref name="count"/> leaves the buffer unchanged.
    /// </remarks>
    public static void ApplyColorTransform(Stream? profileStream, int[] argbPalette, int index, int count)
    {
        // A null or non-RGB profile returns before any pipeline is built, so the buffer stays
        // unchanged.
        if (profileStream == null || !IccProfile.IsValidFor(profileStream, ColorSpaceSignature.RgbData))
            return;

        // The secondary profile is reloaded and a new pipeline is built on every call.
        ColorTransformPipeline transform
            = new ColorTransformPipeline(CreateSecondaryResourceSource().Stream, profileStream);

        float[] gray = new float[3];
        float[] color = new float[3];
        // If count is zero or negative, the loop does not run. If index plus count is past the
        // array length, the indexer throws.
        int end = index + count;

        for (int p = index; p < end; p++)
        {
            // Extract old color
            int argb = argbPalette[p];
            // Each channel is scaled to 0..1; for example 0x80 becomes 128/255 ≈ 0.502.
            gray[0] = ((argb >> 16) & 0xFF) / 255f;
            gray[1] = ((argb >> 8) & 0xFF) / 255f;
            gray[2] = ((argb) & 0xFF) / 255f;

            // Transform
            transform.Transform(gray, color);

            // Save it
            int a = (argb & unchecked((int)0xFF000000));
            // The cast truncates instead of rounding: 0.502 * 255 = 128.01 gives 128, and 0.999
            // gives 254.
            int r = ((int)(color[0] * 255)) << 16;
            int g = ((int)(color[1] * 255)) << 8;
            int b = ((int)(color[2] * 255));
            // Alpha is taken unchanged from the original pixel.
            argbPalette[p] = a | r | g | b;
        }
    }
}
