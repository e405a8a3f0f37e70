/*
 * Reads a run of records from a binary reader into one of several typed arrays, chosen by a record
 * kind. Read stores the count and kind, allocates the array that matches the kind with the given
 * length, and fills it through each record type's own reader. It then returns the struct.
 */
using System;
using System.IO;

internal struct TypedArrayReader
{
    private ushort count;
    private RecordKind5 kind;
    public ulong[] uint64Values;
    public Guid128[] cellRecords;
    public RawPair[] entityRecords;
    public RecordHeader18[] shapeRecords;
    public AssociationHeader[] textRecords;
    public ImageHeader8[] graphicRecords;

    /// <summary>
    /// Only the TYPE_WSTRING kind fills this single record rather than an array.
    /// </summary>
    public RasterBlock arcRecord;

    /// <summary>
    /// Because this is a struct, Read returns a copy of itself, so callers must use the result, as
    /// the loops below do with default(T).Read. Only the field for the given kind is assigned: the
    /// others keep their earlier values, and a kind without a case changes no array.
    /// </summary>
    public TypedArrayReader Read(BinaryReader a, ushort b, RecordKind5 c)
    {
        this.count = b;
        this.kind = c;
        switch (this.kind)
        {
            case RecordKind5.TYPE_UINT64:
                // A count of zero yields an empty array and reads nothing.
                this.uint64Values = new ulong[b];
                // An exception while reading ends the loop without being rethrown. The remaining
                // entries keep their default values and the array keeps its full length b. Every
                // case below behaves the same way.
                try
                {
                    for (int i = 0; i < b; i++)
                        this.uint64Values[i] = a.ReadUInt64();
                }
                catch (Exception)
                {
                }

                break;
            case RecordKind5.TYPE_ARRAY_INT8:
                this.entityRecords = new RawPair[b];
                try
                {
                    for (int i = 0; i < b; i++)
                        this.entityRecords[i] = default(RawPair).ReadFrom(a);
                }
                catch (Exception)
                {
                }

                break;
            case RecordKind5.TYPE_ARRAY_INT32:
                this.textRecords = new AssociationHeader[b];
                try
                {
                    for (int i = 0; i < b; i++)
                        this.textRecords[i] = default(AssociationHeader).Read(a);
                }
                catch (Exception)
                {
                }

                break;
            case RecordKind5.TYPE_ARRAY_UINT16:
                this.graphicRecords = new ImageHeader8[b];
                try
                {
                    for (int i = 0; i < b; i++)
                        this.graphicRecords[i] = default(ImageHeader8).Read(a);
                }
                catch (Exception)
                {
                }

                break;
            case RecordKind5.TYPE_ARRAY_FLOAT64:
                this.cellRecords = new Guid128[b];
                try
                {
                    for (int i = 0; i < b; i++)
                        this.cellRecords[i] = default(Guid128).ReadFrom(a);
                }
                catch (Exception)
                {
                }

                break;
            case RecordKind5.TYPE_ARRAY_UINT64:
                this.shapeRecords = new RecordHeader18[b];
                try
                {
                    for (int i = 0; i < b; i++)
                        this.shapeRecords[i] = default(RecordHeader18).ReadRecord(a);
                }
                catch (Exception)
                {
                }

                break;
            // This kind reads one RasterBlock and ignores the count.
            case RecordKind5.TYPE_WSTRING:
                try
                {
                    this.arcRecord = default(RasterBlock).Read(a);
                }
                catch (Exception)
                {
                }

                break;
        }

        return this;
    }
}
