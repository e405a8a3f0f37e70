/*
 * Loads an EMF image while holding the stream container's SyncRoot lock, so the read, JPEG quality
 * setup and licensing all run under one lock.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;

internal sealed class EmfImageLoader : IImageLoader
{
    public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
    {
        lock (streamContainer.SyncRoot)
        {
            EmfImage result = (EmfImage)new EmfRecordReader(streamContainer, false).Load();
            // This runs before the null check on loadOptions, so it is also called with null
            // options.
            result.SetJpegQuality(loadOptions);
            if (loadOptions != null)
            {
                // A license is acquired only when options exist and carry one.
                if (loadOptions.VentureLicense != null)
                {
                    result.Acquire(loadOptions.VentureLicense);
                }
            }

            return result;
        }
    }
}
