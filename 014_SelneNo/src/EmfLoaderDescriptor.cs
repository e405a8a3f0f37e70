using System;
using SelneNo;

/// <summary>
/// Represents EMF image loader descriptor.
/// </summary>
internal sealed class EmfLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    #region Implementation of IImageDescriptor

    /// <summary>
    /// Gets the supported image format.
    /// </summary>
    public SelneNo.FileFormat SupportedFormat
    {
        get { return SelneNo.FileFormat.Emf; }
    }

    #endregion

    #region Implementation of IImageLoaderDescriptor

    /// <summary>
    /// Determines whether specified stream container could be loaded by specified options.
    /// </summary>
    /// <param name="sc">The stream container.</param>
    /// <param name="options">The load options.</param>
    /// <returns>True if this load options could be loaded.</returns>
    public bool CanLoad(StreamContainer sc, LoadOptions options)
    {
        bool result = false;
        // The lock keeps other probes from moving the shared stream position while this one reads.
        lock (sc.SyncRoot)
        {
            try
            {
                // The reader must start at the first byte, whatever earlier probes left.
                sc.SeekBegin();
                // Any exception while probing means the format is not EMF, so the result stays
                // false.
                result = new EmfRecordReader(sc, false).TryLoad(options);
            }
            catch (Exception)
            {
            }
            // Runs after success and failure alike, so the next descriptor always starts at the
            // beginning.
            sc.SeekBegin();
        }
        return result;
    }

    /// <summary>
    /// Creates an instance of image's loader.
    /// </summary>
    /// <returns>An instance of image's loader.</returns>
    public SelneNo.IImageLoader CreateInstance()
    {
        return new EmfImageLoader();
    }

    #endregion
}
