/*
 * Converts packed pixels in place from the source profile in a stream to a target profile loaded
 * from ColorProfileResources. Results are written back as opaque ARGB. If the constructor's
 * CanHandle check fails, the object stays invalid and has no engine or profiles, so callers check
 * IsValid first. TransformPixels reconfigures the engine for the rectangle and splits its rows
 * into at most 128 bands. Each band runs in parallel through ExtractPixels, engine.Transform and
 * PackArgbRow on its own slice of the array. Subclasses supply the source pixel format, the
 * extraction step and the stream check.
 */
using System;
using System.IO;
using System.Threading.Tasks;

internal abstract class ColorTransform2 : PostFilter, IDisposable
{
    private readonly TransformEngine engine;
    private readonly ByteBuffer sourceProfile;
    private readonly ByteBuffer targetProfile;
    private readonly DecodeOptions3 options;
    private bool valid;
    protected abstract PixelFormat2 GetPixelType();
    protected abstract byte[] ExtractPixels(int[] src, int srcIndex, int pixelCount, byte[] dest);
    protected abstract bool CanHandle(Stream stream);
    /// <summary>
    /// Field initializers run before the constructor body, so Prepare, called from the constructor,
    /// already sees this output format.
    /// </summary>
    protected readonly PixelFormat2 pixelType = PixelFormat2.GetBgr24();

    protected ColorTransform2(Stream stream, DecodeOptions3 decodeOptions, IntRect rect, bool flag)
    {
        // CanHandle is abstract and runs inside the base constructor, before any subclass
        // constructor body. An override therefore cannot rely on fields that the subclass
        // constructor sets.
        SetValid(stream != null && CanHandle(stream));
        if (!IsValid())
        {
            // An early return leaves the engine, both profile buffers and options null.
            return;
        }

        engine = new TransformEngine();
        sourceProfile = new ByteBuffer(stream);

        Stream profileStream = ColorProfileResources.LoadAlternateProfile().GetStream();
        targetProfile = new ByteBuffer(profileStream);
        bool isCmykInput = GetPixelType() == PixelFormat2.GetCmyk32();
        bool isCmykData = GetPixelType() == PixelFormat2.GetCmyk32();
        engine.Initialize(sourceProfile, targetProfile, isCmykInput, isCmykData);
        // Options must be set before Prepare, because Prepare reads ProfileData and Flags from
        // them.
        options = decodeOptions;
        Prepare(rect);
    }

    public bool IsValid()
    {
        return valid;
    }

    private void SetValid(bool value)
    {
        valid = value;
    }

    public void TransformPixels(int[] data, IntRect rect)
    {
        ParallelWorker worker = new ParallelWorker();
        worker.owner = this;
        worker.buffer = data;
        int maxTasks = 128;
        worker.width = rect.GetWidth();
        int height = rect.GetHeight();
        // An empty rectangle returns before the engine is touched.
        if (worker.width <= 0 || height <= 0)
        {
            return;
        }

        // The engine is reconfigured because the constructor configured it for the rectangle given
        // then, which may differ in size from this one.
        Prepare(rect);
        engine.Reset();
        worker.srcBytesPerPixel = GetPixelType().ChannelCount();
        worker.dstBytesPerPixel = PixelFormat2.GetBgr24().ChannelCount();
        // Example: height 300 gives 128 tasks with 2 rows each and remainder 44. The first 44
        // bands take 3 rows, so 132 + 168 = 300.
        int taskCount = Math.Min(maxTasks, height);
        worker.rowsPerTask = height / taskCount;
        worker.remainder = height % taskCount;
        // Parallel.For returns only after all bands finish. Each band uses its own byte arrays and
        // a separate range of data, but all bands share one engine.
        Parallel.For(0, taskCount, worker.ProcessRange);
    }

    public void Dispose()
    {
        // Only a valid instance has profile buffers, so a null sourceProfile means there is
        // nothing to release.
        if (sourceProfile != null)
        {
            ResourcePool pool = ResourcePool.GetInstance();
            pool.Release(sourceProfile);
            pool.Release(targetProfile);
        }
    }

    /// <summary>
    /// Reads each Bgr24 triple with its third byte into bits 16 to 23, the second into 8 to 15 and
    /// the first into 0 to 7, with alpha forced to 0xFF. Bytes 10, 20, 30 become 0xFF1E140A.
    /// </summary>
    protected virtual void PackArgbRow(int[] pixels, int offset, byte[] part)
    {
        // The step is the output channel count (3 for Bgr24), so each pass consumes one pixel.
        int step = pixelType.ChannelCount();
        int index = 0;
        while (index < part.Length)
        {
            pixels[offset++] = -16777216 | part[index + 2] << 16 |
                               part[index + 1] << 8 | part[index];
            index += step;
        }
    }

    private void Prepare(IntRect rect)
    {
        object profileData = null;
        TransformFlags transformFlags = 0;
        if (options != null)
        {
            profileData = options.ProfileData;
            transformFlags = options.Flags;
        }

        // Both strides are width times the channel count, with no row padding. This matches the
        // packed arrays that ProcessRange allocates.
        engine.Configure(rect.GetWidth(), rect.GetHeight(),
            rect.GetWidth() * GetPixelType().ChannelCount(), (ColorTable) null,
            GetPixelType(), rect, (ColorTable) null, pixelType, rect.GetWidth() * pixelType.ChannelCount(),
            0, null, null, 0, profileData, transformFlags);
    }

    private sealed class ParallelWorker
    {
        public int rowsPerTask;
        public int remainder;
        public int width;
        public int srcBytesPerPixel;
        public int dstBytesPerPixel;
        public ColorTransform2 owner;
        public int[] buffer;

        internal void ProcessRange(int index)
        {
            // Bands whose index is below the remainder take one extra row. The start adds
            // min(index, remainder) to skip the extra rows of earlier bands. With height 300, band
            // 50 starts at row 50*2+44 = 144.
            int rows = rowsPerTask + (index < remainder ? 1 : 0);
            int start = (index * rowsPerTask + Math.Min(index, remainder)) * width;
            int pixelCount = rows * width;
            byte[] part = new byte[pixelCount * srcBytesPerPixel];
            byte[] converted = new byte[pixelCount * dstBytesPerPixel];
            // Each band is converted as its own small image with its origin at zero.
            IntRect range = new IntRect(0, 0, width, rows);
            owner.ExtractPixels(buffer, start, pixelCount, part);
            owner.engine.Transform(range, part, 0, converted, 0);
            owner.PackArgbRow(buffer, start, converted);
        }
    }
}
