using System.IO;

internal abstract class TiffWriterBase : TiffDecoderBase.TiffStripReaderBase
{
    protected TiffWriterBase()
    {
    }

    protected TiffWriterBase(SelneNo.ImageOptions.TiffOptions options, int first, int second, int third, int fourth, MemoryTracker memoryTracker)
        : base(options, first, second, third, fourth, memoryTracker)
    {
    }

    /// <summary>
    /// Applies the embedded color profile to the samples.
    /// </summary>
    /// <param name="samples">The samples.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    protected override void OnInt32Samples(int[] samples, int offset, int count)
    {
        MemoryStream profile = this.options.IccProfile;
        if (profile == null)
        {
            return;
        }

        EmbeddedResources3.ApplyColorProfile(profile, samples, offset, count);
    }
}
