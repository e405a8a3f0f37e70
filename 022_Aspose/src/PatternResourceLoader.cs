/*
 * Reads a PSD pattern layer resource. CanLoad checks an eight-byte header made of signature and
 * key. Load reads a version and a total length, then walks size-prefixed pattern records until
 * that length is used up. Each record is copied into its own buffer and parsed by ReadPatternData
 * into name, id, optional palette and image. All records are then wrapped in one PattResource.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using System.Collections.Generic;

internal sealed class PatternResourceLoader : ILayerResourceLoader {
    public PatternResourceLoader() {
    }
    public bool CanLoad(StreamContainer stream, int resourceSize) {
        bool canLoad = false;
        byte[] header = new byte[8];
        // Fewer than eight bytes read rejects the resource. Otherwise the signature must match and
        // the key must be one of three accepted values.
        if (stream.Read(header) == 8) {
            int signature = BigEndianConverter.ReadInt32((IList<byte>)header, 0);
            int key = BigEndianConverter.ReadInt32((IList<byte>)header, 4);
            canLoad = signature == 943868237 && (1348564084 == key || 1348564018 == key || 1348564019 == key);
        }
        return canLoad;
    }
    public LayerResource Load(StreamContainer stream, int resourceSize) {
        // Load seeks to absolute position 4, just past the signature, wherever CanLoad left the
        // stream, so the resource must start at position 0 of this stream.
        stream.Seek(4, SeekOrigin.Begin);
        byte[] versionBytes = PsdStringIO.ReadBytes(stream, 4L);
        int version = BigEndianConverter.ReadInt32((IList<byte>)versionBytes, 0);
        byte[] lengthBytes = PsdStringIO.ReadBytes(stream, 4L);
        int length = BigEndianConverter.ReadInt32((IList<byte>)lengthBytes, 0);
        // The record loop stops at the declared length, measured from just after the length field.
        long end = stream.Position + length;
        List<PattResourceData> patterns = new List<PattResourceData>();
        while (stream.Position < end) {
            long start = stream.Position;
            int size = BigEndianConverter.ReadInt32((IList<byte>)PsdStringIO.ReadBytes(stream, 4L), 0);
            // A negative size, or one reaching past the declared end, throws InvalidDataException
            // before the record's bytes are read.
            if (size < 0 || size > end - stream.Position) {
                throw new System.IO.InvalidDataException();
            }
            ChunkedByteArray data = new ChunkedByteArray(PsdStringIO.ReadBytes(stream, (long)size));
            PattResourceData pattern = ReadPatternData(data);
            patterns.Add(pattern);
            // PaddingCalculator.aixr is given the record start, and the next record is read from
            // wherever it leaves the stream.
            PaddingCalculator.aixr(stream, start);
        }
        PattResource resource = new PattResource(version, patterns.ToArray());
        return resource;
    }
    /// <summary>
    /// Record layout: int32 version at 0, color mode read as int32 at 4 and narrowed to short,
    /// int16 point coordinates at 8 and 10, and a Unicode name from 12.
    /// </summary>
    internal static PattResourceData ReadPatternData(ChunkedByteArray data) {
        int version = BigEndianConverter.ReadInt32(data, 0);
        ColorModes colorMode = (ColorModes)(short)BigEndianConverter.ReadInt32(data, 4);
        ChunkedByteArray paletteData = null;
        byte[] palette = null;
        short pointY = BigEndianConverter.ReadInt16(data, 8);
        short pointX = BigEndianConverter.ReadInt16(data, 10);
        long position = 12;
        string rawName = data.ReadUnicodeString(position);
        string name = rawName.Trim(new char[] { '\0' });
        position += PsdStringIO.GetUnicodeStringSize(rawName);
        string rawId = data.ReadPrefixedStringValue(position);
        string patternId = rawId.Trim(new char[] { '\0' });
        // The id's Pascal-string length is rounded up to even: 5 becomes 6, while 4 stays 4.
        int idLength = PsdStringIO.GetPascalStringLength(patternId);
        idLength += idLength % 2;
        position += idLength;
        // Only indexed patterns carry a 772-byte palette block between the id and the image data.
        if (colorMode == ColorModes.Indexed) {
            paletteData = new ChunkedByteArray(772L);
            ChunkedByteArray.Copy(data, position, paletteData, 0, paletteData.GetLength());
            position += paletteData.GetLength();
        }
        // Every byte after the name, id and any palette is treated as image data.
        long remaining = data.GetLength() - position;
        ChunkedByteArray imageData = new ChunkedByteArray(remaining);
        ChunkedByteArray.Copy(data, position, imageData, 0, imageData.GetLength());
        if (paletteData != null) {
            palette = paletteData.ToArray();
        }
        PsdImageLayer image = PsdImageLayer.ReadFrom(imageData, colorMode, palette);
        PattResourceData result = new PattResourceData();
        // The amyo overloads are chosen by argument type: version, color mode, pointX, palette and
        // image. pointY goes through amyp instead.
        result.amyo(version);
        result.amyo(colorMode);
        result.amyp(pointY);
        result.amyo(pointX);
        result.Name = name;
        result.PatternId = patternId;
        result.amyo(palette);
        result.amyo(image);
        return result;
    }
}
