/*
 * Reads a file's fixed prologue and its section table, then decodes three sections into shared
 * state. ReadBody reads two values at fixed offsets, turns the second into a code page stored on
 * the owner's style, and appends count records of 9 bytes each (one byte plus two 4-byte ints) to
 * the record's extended data. Entries 0, 1 and 2 are then read in that order as header, classes
 * and object map. Each entry's width is used as the file offset and its height as the length. The
 * classes and object map readers fill the registry and map that the constructor creates empty.
 */
using System.IO;

internal sealed class CadDocumentReader : HandlerBase
{
    private EntityRecord5 record;
    private Stream stream;
    private DwgObjectReaderFactory readerFactory;
    private CadDocument2 document;
    private IndexedEntityList objectMap;
    private DwgObjectList classRegistry;

    public CadDocumentReader(Stream input, EntityRecord5 fileRecord, CadDocument2 targetDocument)
    {
        stream = input;
        record = fileRecord;
        // The factory is picked once from the record's owner and reused by every section reader.
        readerFactory = DwgObjectReaderFactory.CreateFactory(fileRecord.GetOwner());
        document = targetDocument;
        SetClassRegistry(new DwgObjectList());
        SetObjectMap(new IndexedEntityList());
    }

    public IndexedEntityList GetObjectMap()
    {
        return objectMap;
    }

    private void SetObjectMap(IndexedEntityList value)
    {
        objectMap = value;
    }

    public DwgObjectList GetClassRegistry()
    {
        return classRegistry;
    }

    private void SetClassRegistry(DwgObjectList value)
    {
        classRegistry = value;
    }

    public override void ReadBody()
    {
        stream.Position = 13;
        record.SetColorIndex(ByteConverter.ReadInt32(stream, 4));
        stream.Position = 19;
        record.SetLayerIndex(ByteConverter.ReadInt162(stream, 2));
        // The code page is stored before any section reader is created, and those readers receive
        // this same owner.
        record.GetOwner().GetStyle().SetCodePage(CodePageMapper2.ToCodePage(record.GetLayerIndex()));
        var count = ByteConverter.ReadInt32(stream, 4);
        // A section record takes 9 bytes, so a count above the remaining bytes divided by 9 cannot
        // fit. For example, 40 bytes left allow at most 4 records. Checking before the loop stops
        // a corrupt count from driving a huge loop.
        if (count > (stream.Length - stream.Position) / 9) {
            throw new InvalidDataException("Section count exceeds the file size.");
        }

        for (var index = 0; index < count; index++) {
            var metrics = new BoxMetrics();
            metrics.SetOpacity((byte) stream.ReadByte());
            metrics.SetWidth(ByteConverter.ReadInt32(stream, 4));
            metrics.SetHeight(ByteConverter.ReadInt32(stream, 4));
            record.GetExtendedData().AddEntry(metrics);
        }

        ReadHeader();
        ReadClasses();
        ReadObjectMap();
    }

    private void ReadHeader()
    {
        var section = record.GetExtendedData().GetEntry(0);
        // A null entry skips the section instead of failing.
        if (section != null) {
            var buffer = ReadSectionData(section.GetWidth(), section.GetHeight());
            readerFactory.CreateHeaderReader(buffer, document, record.GetOwner()).ReadBody();
        }
    }

    private void ReadClasses()
    {
        var section = record.GetExtendedData().GetEntry(1);
        if (section != null) {
            var buffer = ReadSectionData(section.GetWidth(), section.GetHeight());
            readerFactory.CreateAcDbClassesReader(buffer, GetClassRegistry(), record.GetOwner()).ReadBody();
        }
    }

    private void ReadObjectMap()
    {
        var section = record.GetExtendedData().GetEntry(2);
        if (section != null) {
            var buffer = ReadSectionData(section.GetWidth(), section.GetHeight());
            new TiffRecordWriter2(buffer, GetObjectMap()).ReadBody();
        }
    }

    private byte[] ReadSectionData(long offset, long length)
    {
        // The end check is written as length > Length - offset so that offset + length cannot
        // overflow. For example, with Length 100, offset 90 and length 20 it throws because 20 >
        // 10.
        if (offset < 0 || length < 0 || offset > stream.Length || length > stream.Length - offset) {
            throw new InvalidDataException("Section lies outside the file.");
        }

        var buffer = new byte[length];
        stream.Position = offset;
        // Read is repeated until the buffer is filled; lengths above int.MaxValue would be
        // cut by the cast.
        var total = 0;
        while (total < (int) length) {
            var read = stream.Read(buffer, total, (int) length - total);
            if (read <= 0) {
                throw new InvalidDataException("Unexpected end of stream while reading section.");
            }
            total += read;
        }
        return buffer;
    }
}
