/*
 * Reads a table directory from a stream supplied by StreamSource2 and writes the tables to the
 * stream given at construction. Execute first runs ParseEntries, which checks the source and reads
 * a 32-bit signature that chooses one of two table readers. It then passes the entries, a selector
 * returning 8 for every entry, and the header's top value to the inherited WriteTables.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ResourceStreamReader : TrueTypeFontWriter
{
    protected StreamSource2 source2;
    private long streamLength;

    public ResourceStreamReader(StreamSource2 c, Stream n)
    {
        this.source2 = c;
        this.stream = n;
    }

    public override void Execute()
    {
        ResourceHeader header;

        SortedDictionary<string, TrueTypeFontWriter.TableEntry> c = this.ParseEntries(out header);

        this.WriteTables(c, new TrueTypeFontWriter.TableOffsetSelector((TrueTypeFontWriter.TableEntry h) => 8L), header.GetTop(), this.stream);
    }

    public long GetStreamLength()
    {
        return this.streamLength;
    }

    private SortedDictionary<string, TrueTypeFontWriter.TableEntry> ParseEntries(out ResourceHeader d)
    {
        Stream b = this.source2.OpenStream();

        // The source must be readable, seekable and non-empty. These checks sit outside the try,
        // so their ParseException4s reach the caller unchanged.
        if (!b.CanRead || !b.CanSeek)
        {
            throw new ParseException4(StringTable.GetString(1522891164));
        }

        if (b.Length == 0L)
        {
            throw new ParseException4(StringTable.GetString(1522890853));
        }

        // Recorded before parsing, so GetStreamLength reports the length even when parsing fails
        // later.
        this.streamLength = b.Length;

        try
        {
            b.Seek(0, SeekOrigin.Begin);

            BigEndianReader5 reader = new BigEndianReader5(this.source2);

            try
            {
                uint signature = reader.ReadUInt32();

                if (signature == 2001684038u)
                {
                    ResourceTableReader tableReader = new ResourceTableReader(reader, signature);

                    SortedDictionary<string, TrueTypeFontWriter.TableEntry> entries = tableReader.GetEntries();

                    d = tableReader.GetRoot();

                    return entries;
                }

                // The second signature reads a ValueHolder header through CopyFields and rejects
                // one specific top value before ResourceIndexReader supplies the entries.
                if (signature == 2001684018u)
                {
                    d = new ValueHolder();

                    d.SetLeft(signature);

                    BinaryDecoder.CopyFields(reader, d as ValueHolder);

                    if (d.GetTop() == 1953784678u)
                    {
                        throw new ParseException4(StringTable.GetString(1522890836));
                    }

                    return new ResourceIndexReader(reader, d as ValueHolder).GetEntries();
                }

                throw new ParseException4(string.Format(StringTable.GetString(1522890758), signature));
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
        }
        catch (Exception)
        {
            // Any failure inside the try, including the ParseException4s thrown there, is replaced
            // by one ParseException4 with a fixed message.
            throw new ParseException4(StringTable.GetString(1522890965));
        }
    }

    private void ReadHeaderBlock(BigEndianReader5 c, uint a, SortedDictionary<string, TrueTypeFontWriter.TableEntry> e)
    {
    }

    private void ReadFooterBlock(BigEndianReader5 c, uint a, SortedDictionary<string, TrueTypeFontWriter.TableEntry> e)
    {
    }
}
