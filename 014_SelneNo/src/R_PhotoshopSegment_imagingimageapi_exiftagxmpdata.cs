/*
 * Handles two binary blocks. PhotoshopSegment reads a marker segment's payload after its two-byte
 * length, and writes it back as marker bytes, then length, then payload. WatermarkResource records
 * where its chunk body starts during ParseBody and skips over it. It reads the watermark image
 * from that position only on the first call to GetWatermarkImage.
 */
using System.IO;
using Newtonsoft.Json;

internal sealed class PhotoshopSegment
{
    private byte[] data;

    public byte[] GetData() => data;

    public void SetData(byte[] value) => data = value;

    public static PhotoshopSegment ReadFrom(JpegStreamReader reader)
    {
        PhotoshopSegment segment = new();
        reader.TryReadMarker(out int length);
        // The length counts its own two bytes, so a value under 2 cannot describe a payload; a
        // length of 100 gives a 98-byte payload.
        if (length < 2)
        {
            throw new InvalidDataException("Invalid segment length.");
        }

        segment.SetData(new byte[length - 2]);
        reader.ReadBytes(segment.GetData(), 0, segment.GetData().Length);
        return segment;
    }

    public void Write(Stream stream)
    {
        WriteMarker(stream);
        WriteLength(stream);
        WritePayload(stream);
    }

    private void WriteMarker(Stream stream)
    {
        stream.WriteByte(255);
        stream.WriteByte(237);
    }

    private void WriteLength(Stream stream)
    {
        // Adds back the two length bytes, so a 98-byte payload is written as 100. For payloads
        // above 65533 bytes, the cast keeps only the low 16 bits.
        int length = GetData().Length + 2;
        WriteUInt16(stream, (ushort)length);
    }

    private void WriteUInt16(Stream stream, ushort value)
    {
        // On a little-endian host, bytes[1] is the high byte, so the value is written high byte
        // first.
        var bytes = System.BitConverter.GetBytes(value);
        stream.WriteByte(bytes[1]);
        stream.WriteByte(bytes[0]);
    }

    private void WritePayload(Stream stream)
    {
        stream.Write(GetData(), 0, GetData().Length);
    }
}

/// <summary>
/// With opt-in serialization, only the fields marked JsonProperty are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class WatermarkResource : DjvuChunk
{
    [JsonProperty]
    private long dataLocation;

    [JsonProperty]
    private BlockIndex watermarkImage;

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind2 GetFormKind() => BlockKind2.WMRM;

    public BlockIndex GetWatermarkImage()
    {
        if (this.watermarkImage == null)
        {
            this.watermarkImage = this.LoadWatermarkImage();
        }

        return this.watermarkImage;
    }

    private void SetWatermarkImage(BlockIndex wrmValue)
    {
        // Calling the getter here runs the lazy load first when no image is cached, before the
        // comparison.
        if (!object.ReferenceEquals(this.GetWatermarkImage(), wrmValue))
        {
            this.watermarkImage = wrmValue;
        }
    }

    protected override void ParseBody(SerializableBinaryReader streamContainer)
    {
        this.dataLocation = streamContainer.CurrentPosition();
        // Skipping the body leaves the stream just past this chunk; LoadWatermarkImage reads those
        // bytes later from dataLocation.
        streamContainer.SeekTo(streamContainer.CurrentPosition() + this.GetLength());
    }

    private BlockIndex LoadWatermarkImage()
    {
        using (var reader = this.GetReader().ReadSegmentAt(this.dataLocation, this.GetLength()))
        {
            BlockIndex image = new();
            image.ReadFrom(reader);
            return image;
        }
    }
}
