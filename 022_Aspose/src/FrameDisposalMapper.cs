using Aspose.PSD.FileFormats.Psd.Layers.Animation;

/// <summary>
/// Mapping helpers for <see cref="FrameDisposalMethod" />.
/// </summary>
[InternalMarker]
internal static class FrameDisposalMapper
{
    /// <summary>
    /// Converts frame disposal method from <see cref="FrameDisposalMethod" /> to <see cref="GifDisposalMethod" />.
    /// </summary>
    /// <param name="disposalMethod">Frame disposal method.</param>
    /// <returns>Gif disposal method.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Unknown <paramref name="disposalMethod" /> value.</exception>
    [InternalMarker]
    internal static GifDisposalMethod MapDisposalMethod(Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod disposalMethod)
    {
        switch (disposalMethod)
        {
            case Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.DoNotDispose:
                return GifDisposalMethod.GifLayerDoNotDispose;
            case Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Automatic:
            case Aspose.PSD.FileFormats.Psd.Layers.Animation.FrameDisposalMethod.Dispose:
                return GifDisposalMethod.GifLayerRestore;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109605175), disposalMethod, null);
        }
    }
}
