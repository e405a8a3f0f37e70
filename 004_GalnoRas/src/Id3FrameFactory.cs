/// <summary>
/// Creates ID3v2 frames by their identifiers.
/// </summary>
internal sealed class Id3FrameFactory : IPayloadFactory
{
    /// <summary>
    /// The codec passed to the created frames.
    /// </summary>
    private readonly BinaryCodec helper;

    /// <summary>
    /// Initializes a new instance of the <see cref="Id3FrameFactory" /> class.
    /// </summary>
    /// <param name="helper">The <see cref="BinaryCodec" /> class instance.</param>
    public Id3FrameFactory(BinaryCodec helper)
    {
        Guard.ThrowIfNull(helper, "helper");
        this.helper = helper;
    }

    /// <summary>
    ///  Create from id.
    /// </summary>
    /// <param name="frameId">The frame identifier.</param>
    /// <param name="data">The frame data.</param>
    public ITagSource CreatePayload(string frameId, byte[] data)
    {
        // Both arguments are required; an empty data array is passed on to the frame reader.
        Guard.ThrowIfNull(frameId, "frameId");
        Guard.ThrowIfNull(data, "data");
        // Frame IDs with their own layout are matched exactly, and case matters.
        switch (frameId)
        {
            case "COMM":
                {
                    return new Id3CommentFrameParser(this.helper, data);
                }

            case "MLLT":
                {
                    return new MlltFrameFactory(this.helper, data);
                }

            case "PCNT":
                {
                    return new PlayCounterFrameBuilder(this.helper, data);
                }

            case "PRIV":
                {
                    return new Id3PrivateFrameReader(this.helper, data);
                }

            // TXXX and WXXX are checked before the general text and URL tests below, so they
            // always get the user-defined readers.
            case "TXXX":
                {
                    return new UserDefinedFrameReader(this.helper, data);
                }

            case "APIC":
                {
                    return new Id3V2PictureFrameReader(this.helper, data);
                }

            case "WXXX":
                {
                    return new UserUrlLinkFrameFactory(this.helper, data);
                }
        }
        if (FrameIdClassifier.IsTextFrame(frameId))
        {
            return new TextFrameFactory(this.helper, data);
        }

        // An ID matched by none of the checks yields null rather than an exception, so callers
        // must check the result.
        if (FrameIdClassifier.IsUrlFrame(frameId))
        {
            return new UrlLinkFrameFactory(this.helper, data);
        }

        // Failed to identify frame ID.
        return null;
    }
}
