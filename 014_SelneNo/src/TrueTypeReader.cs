/*
 * Lists the font faces in a collection file. It checks a 4-byte tag case-insensitively, skips a
 * fixed-point field, reads a face count and that many offsets, then reads each face's names from
 * its offset. Faces whose names come back null are left out.
 */
using System;
using System.Collections.Generic;

internal sealed class TrueTypeReader : bjy
{
    private StreamSource2 source;

    public TrueTypeReader(StreamSource2 stream)
    {
      this.source = stream;
    }

    public TrueTypeReader(string fileName)
      : this(new FileImageSource(fileName))
    {
    }

    public FontDescriptor2[] ReadFaces()
    {
      try
      {
        List<FontDescriptor2> list = new List<FontDescriptor2>();
        BigEndianReader5 reader = new BigEndianReader5(this.source);
        try
        {
          if (string.Compare(reader.ReadString(4, StringTable.GetString(1522884412)), StringTable.GetString(1523050802), true) != 0)
            throw new CodecException6(StringTable.GetString(1522884142));
          reader.ReadFixed32();
          uint count = reader.ReadUInt32();
          List<uint> offsets = new List<uint>();
          for (uint index = 0; index < count; ++index)
            offsets.Add(reader.ReadUInt32());
          for (int index = 0; index < offsets.Count; ++index)
          {
            // Each face gets a clone of the source, which is passed the face's offset through wiy
            // and wrapped with the face's index and offset.
            StreamSource2 faceSource = (StreamSource2) this.source.Clone();
            faceSource.wiy(offsets[index]);
            FontSource sourceFont = new SequencedEntry(index, UnicodeBlocks.GetStringThree(), faceSource, offsets[index]);
            NameTableReader nameReader = new NameTableReader();
            FontDescriptor2 names = nameReader.Convert(sourceFont.GetSource());
            if (names != null)
              list.Add(new FontDescriptor2(names.GetPrimaryName(), names.GetAlternateName(), FontFormat.TTF, sourceFont));
          }
        }
        finally
        {
          ((IDisposable) reader).Dispose();
        }
        return list.ToArray();
      }
      catch (ProcessingException3)
      {
        // Processing exceptions pass through unchanged; any other failure is wrapped in a
        // CodecException6.
        throw;
      }
      catch (Exception ex)
      {
        throw new CodecException6(StringTable.GetString(1523046877), ex);
      }
    }
}
