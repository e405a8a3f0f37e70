/*
 * Reads one ID3v2 frame from a stream and turns it into a frame object. The header is a 4-byte id,
 * a 4-byte size and 2 flag bytes. The body follows; it has unsynchronisation removed and the extra
 * bytes that the flags announce stripped. CreateFrame builds the typed frame through
 * Id3FrameFactory when Enabled, and ReadFrame then stores the id, cleaned body and flags on it.
 * Null marks a zero first id byte, an impossible size or a body too short for its extra bytes.
 */
using GalnoRas.Metadata.Formats.Audio;
using System.IO;

internal sealed class Id3FrameFactory2 : ITagReader
{
    internal bool Enabled = true;
    private readonly BinaryCodec codec;
    public Id3FrameFactory2(BinaryCodec helper)
    {
        Guard.ThrowIfNull(helper, "helper");
        this.codec = helper;
    }
    public GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame ReadFrame(System.IO.Stream stream, Id3Version version)
    {
        Guard.ThrowIfNull(stream, "stream");
        var extraBytes = new int();
        var idBytes = this.codec.ReadBytes(stream, 4);
        // A zero first id byte returns null before the size or flags are read.
        if (idBytes[0] == 0)
        {
            return null;
        }
        var frameId = this.codec.GetString(idBytes);
        var sizeBytes = this.codec.ReadBytes(stream, 4);
        // Major version 4 stores the size as a sync-safe integer; other versions read it as a
        // plain 32-bit value.
        var size = version.VersionBytes()[0] == 4 ? Id3SizeCodec.DecodeSyncSafe(sizeBytes) : this.codec.ReadInt32Copy(sizeBytes);
        var flags = new GalnoRas.Metadata.Formats.Audio.ID3V2TagFrameFlags(this.codec.ReadBytes(stream, 2), version.VersionBytes()[0], this.codec);
        // A negative size, or on a seekable stream a size larger than the bytes left, returns null
        // before the body is read.
        if (size < 0 || (stream.CanSeek && size > stream.Length - stream.Position))
        {
            return null;
        }
        var data = this.codec.ReadBytes(stream, size);
        if (flags.Unsynchronisation)
        {
            data = Id3SizeCodec.RemoveUnsynchronization(data);
        }
        // Counts leading bytes to skip: 1 for grouping, 4 for compression or a data length
        // indicator, and 1 for encryption; for example, grouping plus encryption skips 2 bytes.
        extraBytes = 0;
        if (flags.GroupingIdentity)
        {
            ++extraBytes;
        }
        if (flags.Compression || flags.DataLengthIndicator)
        {
            extraBytes += 4;
        }
        if (flags.Encryption)
        {
            ++extraBytes;
        }
        if (extraBytes > data.Length)
        {
            return null;
        }
        if (extraBytes > 0)
        {
            data = this.CopyRange(data, extraBytes, data.Length - extraBytes);
        }
        var frame = this.CreateFrame(frameId, data);
        frame.SetId(frameId);
        frame.SetData(data);
        frame.SetFlags(flags);
        return frame;
    }
    private GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame CreateFrame(string frameId, byte[] data)
    {
        // A disabled factory throws NotSupportedException; an unrecognised payload gives an empty
        // ID3V2TagFrame, which ReadFrame still fills.
        if (this.Enabled)
        {
            var payload = ((IPayloadFactory)new Id3FrameFactory(this.codec)).CreatePayload(frameId, data);
            if (payload == null)
            {
                return new GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame();
            }
            return payload.ToFrame();
        }
        throw new System.NotSupportedException();
    }
    private byte[] CopyRange(byte[] source, int offset, int length)
    {
        var result = new byte[length];
        System.Array.Copy(source, offset, result, 0, length);
        return result;
    }
}
