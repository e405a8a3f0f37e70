/*
 * Records where a page's background image data starts during parsing and decodes it later from
 * that position. GetBackgroundImage decodes once and caches the codec, while LoadImageInto decodes
 * the same bytes into a codec the caller supplies. ParseBody must run first so that dataLocation
 * is set.
 */
using Newtonsoft.Json;

/// <summary>
/// Chunk holding the background image of a page.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BackgroundImageResource : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;

    [JsonProperty]
    private YCbCrSliceCodec backgroundImage;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.BG44;
    }

    public YCbCrSliceCodec GetBackgroundImage()
    {
        if (backgroundImage == null)
        {
            backgroundImage = LoadBackgroundImage();
        }

        return backgroundImage;
    }

    public YCbCrSliceCodec LoadImageInto(YCbCrSliceCodec image)
    {
        using (SerializableBinaryReader reader = GetReader().ReadSegmentAt(dataLocation, GetLength()))
        {
            image.ReadSlice(reader);
        }

        return image;
    }

    /// <summary>
    /// Stores where the body starts and seeks past GetLength() bytes, so parsing continues at the
    /// next chunk without decoding the image.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader reader)
    {
        dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + GetLength());
    }

    /// <summary>
    /// Returns null when there is no reader or ReadSlice throws. A null result is not cached, so
    /// the next GetBackgroundImage call tries again.
    /// </summary>
    private YCbCrSliceCodec LoadBackgroundImage()
    {
        if (GetReader() == null)
        {
            return null;
        }

        using (SerializableBinaryReader reader = GetReader().ReadSegmentAt(dataLocation, GetLength()))
        {
            var image = new YCbCrSliceCodec();
            try
            {
                image.ReadSlice(reader);
            }
            catch
            {
                image = null;
            }

            return image;
        }
    }
}
