/*
 * Serializes one ID3v2 frame into bytes: the frame ID as encoded by the codec, a four-byte size,
 * two zero flag bytes, then the payload. The frame renders its own payload. The size field is
 * sync-safe when the tag's major version is 4 and a plain Int32 otherwise.
 */
using System;
using System.Globalization;
using System.IO;
using GalnoRas.Metadata.Formats.Audio;

internal sealed class Id3FrameSerializer
{
    private readonly BinaryCodec _helper;
    private readonly Id3Version _version;

    public Id3FrameSerializer(BinaryCodec helper, Id3Version version)
    {
        Guard.ThrowIfNull(helper, "helper");
        _helper = helper;
        _version = version;
    }

    public byte[] SerializeFrame(ID3V2TagFrame frame)
    {
        Guard.ThrowIfNull(frame, "frame");

        using (MemoryStream stream = new MemoryStream())
        {
            // A frame that renders null throws NotImplementedException naming the frame ID.
            byte[] data = frame.RenderBytes();
            if (data == null)
            {
                throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "Frame {0} is not implemented", frame.Id));
            }

            // The rendered bytes are stored back on the frame before being written.
            frame.SetData(data);
            byte[] id = _helper.GetBytes(frame.Id);
            _helper.WriteBytes(stream, id);
            // ID3v2.4 sizes use seven bits per byte (sync-safe); earlier versions use a plain
            // 32-bit size.
            if (_version.VersionBytes()[0] == 4)
            {
                _helper.WriteBytes(stream, Id3SizeCodec.EncodeSyncSafe(data.Length));
            }
            else
            {
                _helper.WriteInt32(stream, data.Length);
            }

            // The two frame-header flag bytes are always written as zero.
            _helper.WriteBytes(stream, new byte[2]);
            _helper.WriteBytes(stream, data);
            return stream.ToArray();
        }
    }
}
