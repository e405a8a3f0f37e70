/*
 * Resolves a font source to an ImageSource by reading name strings from its name table. Resolve
 * stores the source and runs ReadNameTable, which walks the table directory, finds the name table,
 * collects name IDs 4 and 6 per language and builds the result. Resolve then returns that result.
 * Errors become a LoaderException, except that the registry's error mode can ignore an early end
 * of stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class TrueTypeFontLoader : IResolver
{
  private ByteSourceBase source;
  private ImageSource result;

  public ImageSource Resolve(ByteSourceBase fontSource)
  {
    try
    {
      this.source = fontSource;
      this.ReadNameTable();
    }
    catch (EndOfStreamException ex)
    {
      // In Ignore mode an early end of stream is swallowed and Resolve returns result as it
      // stands. ReadNameTable sets result only at its very end, so it is null on a fresh instance.
      if (GlyphNameRegistry.GetInstance().GetErrorMode() != GlyphNameRegistry.ErrorMode.Ignore)
        throw new LoaderException(StringTable.DecodeString(2109496482), ex);
    }
    catch (ExceptionBase2)
    {
      // ExceptionBase2 escapes unwrapped; every other exception gets the same LoaderException
      // message as the end-of-stream case.
      throw;
    }
    catch (Exception ex)
    {
      throw new LoaderException(StringTable.DecodeString(2109496482), ex);
    }
    return this.result;
  }

  private void ReadNameTable()
  {
    TrueTypeFontLoader.NameRecord record;
    using (BigEndianReader2 reader = new BigEndianReader2(this.source))
    {
      reader.SetPosition(this.source.GetOffset());
      ProcessingContext context = ProcessingContext.CreateContext();
      // The setup read here supplies the number of table records that follow.
      context.SetQuantSetup(reader.ReadTableEntry());
      Dictionary<ushort, string> dictionary1 = new Dictionary<ushort, string>();
      Dictionary<ushort, string> dictionary2 = new Dictionary<ushort, string>();
      record = new TrueTypeFontLoader.NameRecord(reader);
      for (int index1 = 0; index1 < context.GetQuantSetup().GetTableCount(); ++index1)
      {
        // Each table record is a 4-byte tag, a skipped 32-bit value, the table offset and its
        // length.
        string tableTag = reader.ReadAscii(4);
        reader.ReadUInt32();
        uint tableOffset = reader.ReadUInt32();
        uint tableLength = reader.ReadUInt32();
        // The tag is lower-cased and trimmed before matching, and a table of length 0 is skipped.
        if (tableTag.ToLower().Trim() == NameTable.GetTag() && tableLength != 0U)
        {
          reader.SetPosition((long) tableOffset);
          // The name table header holds a skipped 16-bit value, the record count and the offset of
          // string storage from the table start.
          reader.ReadUInt16Raw();
          ushort recordCount = reader.ReadUInt16Raw();
          ushort storageOffset = reader.ReadUInt16Raw();
          record.ReadRecords((int) recordCount);
          for (int index2 = 0; index2 < (int) recordCount; ++index2)
          {
            record.ReadNext();
            // In the TrueType name table, ID 4 is the full font name and ID 6 the PostScript name;
            // they are collected into dictionary1 and dictionary2, keyed by language ID.
            if (record.NameId == 4)
            {
              string unicodeText = TrueTypeFontLoader.ReadName(reader, tableOffset, record.PlatformId, record.LanguageId, record.EncodingId, storageOffset, record.StringLength, record.StringOffset);
              // The first non-empty string for each language wins and later records for that
              // language are ignored; records from other platforms come back empty and are
              // skipped.
              if (!string.IsNullOrEmpty(unicodeText) && !dictionary1.ContainsKey(record.LanguageId))
              {
                dictionary1.Add(record.LanguageId, unicodeText);
              }
            }
            else if (record.NameId == 6)
            {
              string unicodeText = TrueTypeFontLoader.ReadName(reader, tableOffset, record.PlatformId, record.LanguageId, record.EncodingId, storageOffset, record.StringLength, record.StringOffset);
              if (!string.IsNullOrEmpty(unicodeText) && !dictionary2.ContainsKey(record.LanguageId))
              {
                dictionary2.Add(record.LanguageId, unicodeText);
              }
            }
          }
          // Only the first matching name table is read; if none is found, both collections stay
          // empty and a result is still built.
          break;
        }
      }
      ChildItem item1 = new ChildItem();
      ChildItem item2 = new ChildItem();
      foreach (ushort key in dictionary1.Keys)
        item1.Add(dictionary1[key], (int) key);
      foreach (ushort key in dictionary2.Keys)
        item2.Add(dictionary2[key], (int) key);
      this.result = new ImageSource(item1, item2, CellKind.TTF, new FontDataSource(this.source));
    }
  }

  private static string ReadName(
    BigEndianReader2 reader,
    uint tableOffset,
    ushort platformId,
    ushort languageId,
    ushort encodingId,
    ushort storageOffset,
    int relativeOffset,
    int byteCount)
  {
    string str = string.Empty;
    // Only records from the platform configured in GlyphNameRegistry are decoded; any other
    // platform returns the empty string.
    if (platformId == GlyphNameRegistry.GetInstance().GetPlatformId())
    {
      long num1 = reader.GetPosition();
      string encodingName = StringTable.DecodeString(2109587685);
      // Platforms 0 and 3 share one encoding and platform 1 keeps the default. Platform 2 chooses
      // by encoding ID 0 or 1 and falls back to the default for any other ID.
      if (platformId == 0)
        encodingName = StringTable.DecodeString(2109587482);
      else if (platformId != 1)
      {
        if (platformId == 3)
          encodingName = StringTable.DecodeString(2109587482);
        else if (platformId == 2)
          encodingName = encodingId != (ushort) 0 ? (encodingId != (ushort) 1 ? (encodingId != (ushort) 2 ? StringTable.DecodeString(2109587685) : StringTable.DecodeString(2109587685)) : StringTable.DecodeString(2109587508)) : StringTable.DecodeString(2109587461);
      }
      // The string sits at the table start plus the storage offset plus the relative offset; the
      // saved position is restored afterwards so the record walk can continue.
      reader.SetPosition(tableOffset + storageOffset + relativeOffset);
      str = reader.ReadEncodedString(byteCount, encodingName, true);
      reader.SetPosition(num1);
    }
    return str;
  }

  private sealed partial class NameRecord
  {
    /// <summary>
    /// ReadNameTable reads these fields after each ReadNext call.
    /// </summary>
    public ushort PlatformId;
    public ushort EncodingId;
    public ushort LanguageId;
    public ushort NameId;
    public int StringOffset;
    public int StringLength;
    private BigEndianReader2 reader;
    private byte[] buffer;
    private int bufferPosition;
    private int recordCount;

    /// <summary>
    /// Shares the loader's reader, so record reads and string reads move the same position.
    /// </summary>
    public NameRecord(BigEndianReader2 reader) => this.reader = reader;
  }
}
