using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

/// <summary>
/// Loader of 8-bit Lab channels.
/// </summary>
internal sealed class LabChannelsLoader : ChannelLoaderBase
{
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="LabChannelsLoader"/> class.
    /// </summary>
    /// <param name="compressionHandler">The compression handler.</param>
    public LabChannelsLoader(ICompressionHandler compressionHandler) : base(ColorModes.Lab, 8, compressionHandler)
    { }

    #endregion Constructor
}
