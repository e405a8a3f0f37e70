/*
 * Parses a binary document header. The first 100 bytes are kept as the payload. A table of 8-byte
 * entries then gives each resource's id, length and stream offset, and each resource is stored in
 * ByteResources by its id. Resource 0 must exist; it holds a zero-terminated ASCII source name
 * followed by version and context bytes, and their layout depends on how many bytes follow the
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class DataFileHeader : StlDocumentBase {
    private byte[] signature;

    internal override CharsetKind CreateRecord() {
        return CharsetKind.Binary;
    }

    internal override void ReadContent(BinaryReader reader) {
        // The payload is read from the start of the stream and the position is then restored, so
        // the table is read from where the caller left the stream.
        long position = reader.BaseStream.Position;
        reader.BaseStream.Position = 0L;
        SetPayload(reader.ReadBytes(100));
        reader.BaseStream.Position = position;
        BitConverter.ToInt16(reader.ReadBytes(2), 0);
        short entryCount = BitConverter.ToInt16(reader.ReadBytes(2), 0);
        short skippedCount = BitConverter.ToInt16(reader.ReadBytes(2), 0);
        // Each skipped entry is two 2-byte fields that are read and discarded.
        for (int i = 0; i < skippedCount; i++) {
            reader.ReadBytes(2);
            reader.ReadBytes(2);
        }
        List<ImageDimensions> entries = new List<ImageDimensions>();
        for (int i = 0; i < entryCount; i++) {
            ImageDimensions entry = new ImageDimensions();
            byte[] data = reader.ReadBytes(8);
            if (data.Length < 8) {
                throw new InvalidDataException();
            }
            // Width is built from the first two bytes in swapped order, unlike Height. For
            // example, bytes 01 02 give 0x0102 on a little-endian host.
            entry.Width = BitConverter.ToUInt16(new byte[] { data[1], data[0] }, 0);
            entry.Height = BitConverter.ToUInt16(data, 2);
            // Width serves as the resource id, Height as the byte length and Depth as the stream
            // offset. Entries where all three are zero are ignored.
            entry.Depth = BitConverter.ToUInt32(data, 4);
            if (entry.Width != 0 || entry.Height != 0 || entry.Depth != 0u) {
                entries.Add(entry);
            }
        }
        bool hasHeader = false;
        long streamLength = reader.BaseStream.Length;
        foreach (ImageDimensions entry in entries) {
            // An offset past the end of the stream is rejected, while a short read still succeeds
            // with fewer bytes.
            if ((long)entry.Depth > streamLength) {
                throw new InvalidDataException();
            }
            reader.BaseStream.Position = (long)entry.Depth;
            ByteResources[(uint)entry.Width] = reader.ReadBytes((int)entry.Height);
            if (entry.Width == 0) {
                hasHeader = true;
            }
        }
        if (!hasHeader) {
            throw new InvalidDataException();
        }
        byte[] header = ByteResources[0u];
        if (header == null) {
            throw new InvalidDataException();
        }
        int index = Array.IndexOf<byte>(header, 0);
        if (index < 0) {
            throw new InvalidDataException();
        }
        // The post-increment moves index past the terminating zero.
        SourceName = Encoding.ASCII.GetString(header, 0, index++);
        IsLoaded = HasSignature(header);
        if (header.Length - index < 4) {
            throw new InvalidDataException();
        }
        // When exactly four bytes are left, zero bytes before the major version are skipped. For
        // example, 00 05 02 01 gives major 5, minor 2 and context 1. The index check keeps minor
        // and context inside the array.
        if (header.Length - index == 4) {
            MajorVersion = header[index];
            while (MajorVersion == 0) {
                if (index + 3 >= header.Length) {
                    throw new InvalidDataException();
                }
                MajorVersion = header[++index];
            }
            MinorVersion = header[++index];
            Context = (DocumentContext)header[++index];
            return;
        }
        // Otherwise the order is major, one ignored byte, context, then minor.
        MajorVersion = header[index++];
        index++;
        Context = (DocumentContext)header[index++];
        MinorVersion = header[index++];
    }

    /// <summary>
    /// Compares the first 49 bytes with the signature field. Data shorter than 49 bytes never
    /// matches.
    /// </summary>
    private bool HasSignature(byte[] data) {
        int length = 49;
        if (data.Length < length) {
            return false;
        }
        byte[] prefix = new byte[length];
        Array.Copy(data, prefix, length);
        for (int i = 0; i < length; i++) {
            if (prefix[i] != signature[i]) {
                return false;
            }
        }
        return true;
    }
};
