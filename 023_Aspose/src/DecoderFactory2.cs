/// <summary>
/// Decoder factory entry points: each calls NotSupportedHelper.Throw before its null return, so no
/// decoder is built here.
/// </summary>
internal static class DecoderFactory2
{
    public static PlaceholderCollection CreateDecoder(ImageSource2 source, DirectoryBase directory, DecoderOptionsInfo options, FloatPoint point)
    {
        NotSupportedHelper.Throw();
        return null;
    }

    public static PlaceholderCollection CreateDecoderFromStream(ImageSource2 source, DecoderOptionsInfo options, FloatPoint point)
    {
        NotSupportedHelper.Throw();
        return null;
    }
}
