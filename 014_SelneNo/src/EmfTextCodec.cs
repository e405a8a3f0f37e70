/*
 * Reads and writes the text block of EMF text-output records: reference point, character count,
 * string offset, options, rectangle, and the offset of the per-character spacing values. When
 * reading, the string and spacing offsets are added to recordOffset before seeking. charSize fixes
 * ASCII text (one byte per character) or UTF-16 text (two bytes) for both directions. Reads are
 * capped to the bytes left in the stream, so a truncated record yields shorter arrays instead of
 * an exception.
 */
using System;
using System.IO;
using System.Text;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfTextCodec {
  private readonly long recordOffset;

  private readonly int bytesPerChar;

  public EmfTextCodec(long offset, int charSize) {
    recordOffset = offset;
    // Only one-byte or two-byte characters are accepted.
    if (charSize != 1 && charSize != 2) {
      throw new ArgumentOutOfRangeException(StringTable.GetString(1522683433));
    }
    bytesPerChar = charSize;
  }

  public EmfText ReadText(BinaryReader reader) {
    EmfText text = new EmfText();
    text.Reference = PointIO.ReadPoint(reader);
    text.Chars = reader.ReadInt32();
    if (text.Chars < 0) {
      throw new InvalidDataException();
    }
    int stringOffset = reader.ReadInt32();
    text.Options = (EmfExtTextOutOptions) reader.ReadInt32();
    text.Rectangle = RectangleSerializer.ReadRectangle(reader);
    text.SetBytesPerChar(bytesPerChar);
    BinaryHelpers.AlignReader(reader, 4);
    int dxOffset = reader.ReadInt32();
    reader.BaseStream.Seek(recordOffset + stringOffset, SeekOrigin.Begin);
    // Chars is widened to long before the multiply, so a large count cannot overflow, and
    // GetReadableCount then caps the request.
    byte[] data = reader.ReadBytes(GetReadableCount(reader, (long) text.Chars * bytesPerChar));
    if ((text.Options & EmfExtTextOutOptions.ETO_GLYPH_INDEX) == EmfExtTextOutOptions.ETO_GLYPH_INDEX) {
      if (bytesPerChar == 1) {
        text.GlyphIndexBuffer = new int[data.Length];

        for (int i = 0; i < text.GlyphIndexBuffer.Length; i++) {
          text.GlyphIndexBuffer[i] = data[i];
        }
      } else {
        // Two-byte glyph indices are little-endian, and an odd trailing byte is dropped: 5 bytes
        // give 2 indices.
        text.GlyphIndexBuffer = new int[data.Length >> 1];
        int index = 0;
        for (int j = 0; j + 1 < data.Length; j += 2) {
          text.GlyphIndexBuffer[index++] = data[j] | (data[j + 1] << 8);
        }
      }
    } else if (bytesPerChar == 1) {
      text.StringBuffer = Encoding.ASCII.GetString(data, 0, data.Length);
    } else {
      // Masking the length to an even number drops a dangling half character.
      text.StringBuffer = Encoding.Unicode.GetString(data, 0, data.Length & ~1);
    }

    if (dxOffset > 0) {
      reader.BaseStream.Seek(recordOffset + dxOffset, SeekOrigin.Begin);
      // With ETO_PDY each character carries two spacing values, so 10 characters read 20 ints,
      // which is 80 bytes.
      long dxCount = (text.Options & EmfExtTextOutOptions.ETO_PDY) == EmfExtTextOutOptions.ETO_PDY
        ? (long) text.Chars * 2
        : text.Chars;
      long dxByteCount = dxCount * 4;
      data = reader.ReadBytes(GetReadableCount(reader, dxByteCount));
      int[] dx = new int[data.Length >> 2];
      for (int k = 0; k < dx.Length; k++) {
        dx[k] = BitConverter.ToInt32(data, k << 2);
      }

      text.DxBuffer = dx;
    }

    return text;
  }

  /// <summary>
  /// Caps count to the bytes between Position and Length, and never returns less than 0. Asking for
  /// 40 bytes with 24 left returns 24.
  /// </summary>
  private static int GetReadableCount(BinaryReader reader, long count) {
    long available = reader.BaseStream.Length - reader.BaseStream.Position;
    return (int) Math.Max(0L, Math.Min(count, available));
  }

  public void WriteText(BinaryWriter writer, EmfText text) {
    // Chars is recomputed from the string length, which overwrites any incoming value.
    text.Chars = text.StringBuffer != null ? text.StringBuffer.Length : 0;
    byte[] stringBytes = new byte[0];
    if (text.Chars > 0) {
      if (bytesPerChar == 1) {
        stringBytes = Encoding.ASCII.GetBytes(text.StringBuffer);
      } else {
        stringBytes = Encoding.Unicode.GetBytes(text.StringBuffer);
      }
    }

    byte[] dxBytes = null;
    // The spacing array is sized from Chars. If DxBuffer is shorter, the unused trailing slots
    // stay zero.
    int dxLength = (text.Options & EmfExtTextOutOptions.ETO_PDY) == EmfExtTextOutOptions.ETO_PDY
      ? text.Chars * 4 * 2
      : text.Chars * 4;
    int[] dx = text.DxBuffer;
    if (dx != null && dx.Length != 0 && dxLength > 0) {
      dxBytes = new byte[dxLength];
      for (int i = 0; i < dx.Length; i++) {
        byte[] valueBytes = BitConverter.GetBytes(dx[i]);
        dxBytes[i << 2] = valueBytes[0];
        dxBytes[(i << 2) + 1] = valueBytes[1];
        dxBytes[(i << 2) + 2] = valueBytes[2];
        dxBytes[(i << 2) + 3] = valueBytes[3];
      }
    }

    // Adds a fixed 48 bytes to the current position, then pads the result to a multiple of 4.
    int stringOffset = (int) writer.BaseStream.Position + 8 + 8 + 4 + 4 + 4 + 16 + 4;
    stringOffset += BinaryHelpers.GetPaddingAt(writer, stringOffset, 4);
    PointIO.WritePoint(writer, text.Reference);
    writer.Write(text.Chars);
    writer.Write(stringOffset);
    writer.Write((int) text.Options);
    RectangleSerializer.WriteRectangle(writer, text.Rectangle);
    if (dxBytes != null) {
      // The spacing data sits right after the string bytes, plus the padding GetPaddingAt reports.
      int dxOffset = stringOffset + stringBytes.Length;
      dxOffset += BinaryHelpers.GetPaddingAt(writer, dxOffset, 4);
      writer.Write(dxOffset);
    } else {
      // Zero marks that there is no spacing array, which matches the reader's dxOffset > 0 check.
      writer.Write(0);
    }

    BinaryHelpers.AlignWriter(writer, 4);
    writer.Write(stringBytes, 0, stringBytes.Length);
    if (dxBytes != null) {
      BinaryHelpers.AlignWriter(writer, 4);
      writer.Write(dxBytes, 0, dxBytes.Length);
    }
  }
}
