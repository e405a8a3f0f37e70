#nullable disable
using System;
using Newtonsoft.Json;
#pragma warning disable RS2008
#pragma warning disable IDE1006
#pragma warning disable IDE0040
#pragma warning disable CS1591
#if NET5_0_OR_GREATER
#else
using SelneNo.Internal;
#endif

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ThumbnailImageResource : DjvuChunk
{
    [JsonProperty] private Int64 dataLocation;
    [JsonProperty] private YCbCrSliceCodec thumbnail;
    [JsonProperty] private SelneNo.FileFormats.Djvu.DjvuRaster image;

    public sealed override BlockKind2 GetFormKind()
    {
        return BlockKind2.TH44;
    }

    public YCbCrSliceCodec GetThumbnail()
    {
        if (thumbnail == null)
        {
            thumbnail = ReadThumbnail();
        }

        return thumbnail;
    }

    private void SetThumbnail(YCbCrSliceCodec value)
    {
        if (GetThumbnail() != value)
        {
            thumbnail = value;
        }
    }

    public SelneNo.FileFormats.Djvu.DjvuRaster GetImage2()
    {
        if (image == null)
        {
            image = GetThumbnail().Decode().ToBitmap();
        }

        return image;
    }

    protected override void ReleaseManagedResources()
    {
        if (image != null)
        {
            image.Dispose();
            image = null;
        }

        base.ReleaseManagedResources();
    }
    protected sealed override void ParseBody(SerializableBinaryReader bs)
    {
        dataLocation = bs.CurrentPosition();
        bs.SeekTo(bs.CurrentPosition() + GetLength());
    }

    private YCbCrSliceCodec ReadThumbnail()
    {
        YCbCrSliceCodec _result;
        using (SerializableBinaryReader reader = GetReader().ReadSegmentAt(dataLocation, GetLength()))
        {
            {
                var codec = new YCbCrSliceCodec();
                codec.ReadSlice(reader);
                _result = codec;
            }
        }
        return _result;
    }
}
