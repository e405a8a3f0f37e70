/// <summary>
/// Picks an encoder by the options' mode: Baseline and Extended each get an encoder built from
/// options.c(), while any other mode gets a DefaultTagSource built with no options; null options
/// throw ArgumentNullException.
/// </summary>
internal static class EncoderFactory {
    #region Static Methods

    public static Encoder CreateEncoder(CompressionOptions options)
    {
        if (options == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596808112));
        }

        switch (options.meb())
        {
            case CompressionMode2.Baseline:
                return new BaselineEncoder(options.c());
            case CompressionMode2.Extended:
                return new FlagWrapper(options.c());
            default:
                return new DefaultTagSource();
        }
    }

    #endregion
}
