/*
 * Fills the document's object list from raw stream data before the inherited processing runs.
 * WriteObjectData first reads fixed-size records for each table handler, then variable-size
 * records from the primary and secondary sections, numbering all of them with one running counter.
 * During processing, entity handlers are read and swapped for resolved objects. Each initialised
 * entity receives the segment offsets, and block records and block readers also get a sequential
 * index. Processing is limited to one thread, so the two counters advance in order.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ObjectWriterBase2 : CadEntityProcessor
{
    private int blockCodeCounter;
    private int recordIndexCounter;
    private ConversionOptions options;
    private System.IO.Stream stream;
    private SegmentOffsets offsets;
    private DwgObjectReaderFactory readerFactory;

    public ObjectWriterBase2(System.IO.Stream stream, ConversionOptions options, CadDocument2 tables, DimensionData settings, DwgObjectReaderFactory readerFactory) :
            base()
    {
        this.SetStream(stream);
        this.SetOptions(options);
        this.SetTables(tables);
        this.SetSettings(settings);
        this.SetDocumentContext(new AcDbObjectList());
        this.SetReaderFactory(readerFactory);
        // These offsets come from the options' settings; they are handed to every entity and used
        // to look up table record values.
        this.SetOffsets(options.GetSettings());
    }

    private ConversionOptions GetOptions()
    {
        return this.options;
    }

    private void SetOptions(ConversionOptions value)
    {
        this.options = value;
    }

    private System.IO.Stream GetStream()
    {
        return this.stream;
    }

    private void SetStream(System.IO.Stream value)
    {
        this.stream = value;
    }

    private SegmentOffsets GetOffsets()
    {
        return this.offsets;
    }

    private void SetOffsets(SegmentOffsets value)
    {
        this.offsets = value;
    }

    private DwgObjectReaderFactory GetReaderFactory()
    {
        return this.readerFactory;
    }

    private void SetReaderFactory(DwgObjectReaderFactory value)
    {
        this.readerFactory = value;
    }

    protected override System.Threading.Tasks.ParallelOptions CreateParallelOptions(System.Threading.CancellationToken cancellationToken)
    {
        var result = base.CreateParallelOptions(cancellationToken);
        // The counters in InitializeEntity are plain fields, so a single degree of parallelism
        // keeps the assigned indices unique and sequential.
        result.MaxDegreeOfParallelism = 1;
        return result;
    }

    protected override void WriteObjectData(EntityCollection entities, System.Threading.CancellationToken cancellationToken)
    {
        int num = 0;
        // The handler's array position doubles as its symbol table kind, so handlers must follow
        // the SymbolTableKind order.
        for (int index = 0; index < this.GetOptions().GetHandlers().Length; index++)
        {
            this.LoadTableObjects(this.GetOptions().GetHandlers()[index], index, ref num);
        }
        this.LoadSectionObjects(this.GetOptions().GetPrimaryTable(), 0, ref num);
        // The secondary section's base is its start minus a fixed constant, while the primary uses
        // 0; the shared num keeps positions rising across all loads.
        this.LoadSectionObjects(this.GetOptions().GetSecondaryTable(), this.GetOptions().GetSecondaryTable().GetStart() - 1073741824, ref num);
        base.Process(entities, cancellationToken);
    }

    protected override bool CanLoadHandle(long handle)
    {
        return true;
    }

    protected override DwgObjectReader TransformEntity(DwgObjectReader entity)
    {
        // A handler reads its body and is replaced by the object it produces, with position,
        // stream, both handles and the second position copied before initialisation; other
        // entities pass through unchanged.
        if (entity is EntityBaseHandler handler)
        {
            long offset = handler.GetPosition();
            handler.ReadBody();
            var result = handler.CreateResolvedObject();
            result.SetPosition(offset);
            result.SetStream(handler.GetStream());
            result.SetHandle(handler.GetHandle2());
            result.SetOwnerHandle(handler.GetOwnerHandle());
            result.SetPosition2(handler.GetPosition2());
            this.InitializeEntity(result);
            return result;
        }
        return entity;
    }

    protected override void InitializeEntity(DwgObjectReader entity)
    {
        base.InitializeEntity(entity);

        entity.SetReader(this.GetOffsets());

        if (entity is BlockTableRecord record)
            record.SetUniqueIndex(this.recordIndexCounter++);

        if (entity is CadBlockEntityReader2 blockReader)
            blockReader.SetBlockCode(this.blockCodeCounter++);
    }

    protected override void PrepareEntityList(EntityCollection entities)
    {
    }

    protected override DwgObjectReaderFactory CreateEntityFactory()
    {
        return this.GetReaderFactory();
    }

    private void LoadTableObjects(ObjectHeader2 header, int tableIndex, ref int actualObjectPositionInSection)
    {
        SymbolTableKind tableKind = (SymbolTableKind) tableIndex;
        AcDbObjectType objectType = DwgObjectTypeMap.GetInstance().GetTableObjectType(tableKind);
        // A table kind with no mapped object type is skipped without moving the stream.
        if (objectType != default(AcDbObjectType))
        {
            this.GetStream().Position = (long) header.Identifier();

            // Each table holds Count() records of Flags() bytes each, read back to back from
            // Identifier().
            for (int i = 0; i < header.Count(); i++)
            {
                var objectData = new byte[(int) header.Flags()];
                this.GetStream().Read(objectData, 0, objectData.Length);
                BitBuffer buffer = ByteConverter.BitVectorFromBytes(objectData, 0, default(System.Nullable<int>));
                // The fourth value is looked up in the segment offsets by record index and table
                // kind.
                this.GetDocumentContext().Add(new ObjectEntry((int) objectType, buffer, 0L, this.GetOffsets().GetRemainingLength(i, tableKind), 0L, (long) actualObjectPositionInSection++));
            }
        }
    }

    private void LoadSectionObjects(IntegerPair range, int sectionBase, ref int actualObjectPositionInSection)
    {
        this.GetStream().Position = (long) range.GetStart();
        // Stops when 32 or fewer bytes remain before the range end, so that tail is never parsed
        // as a record.
        while (this.GetStream().Position < range.GetEnd() - 32)
        {
            long index = this.GetStream().Position;
            AcDbObjectType acDbObjectType;
            {
                byte objectType = ByteConverter.ReadBytes(this.GetStream(), 1)[0];
                acDbObjectType = DwgObjectTypeMap.GetInstance().GetObjectType(objectType);
            }
            _ = ByteConverter.ReadBytes(this.GetStream(), 1)[0];
            // A record starts with a type byte, an ignored byte and a 16-bit size that covers the
            // whole record, header included.
            short num4 = ByteConverter.ReadInt162(this.GetStream(), 2);
            // A zero or negative size would stall or reverse the loop, and an overrunning one
            // would read past the range, so both are rejected.
            if (num4 <= 0 || index + num4 > range.GetEnd())
                throw new InvalidDataException("Object record size is out of range.");
            // Rewinds so the buffer includes the header; a record at 100 of size 40 leaves the
            // stream at 140, even when its type is unmapped.
            this.GetStream().Position = index;
            byte[] numArray = ByteConverter.ReadBytes(this.GetStream(), num4);
            if (acDbObjectType != default(AcDbObjectType))
            {
                BitBuffer dwgObjectBuffer = ByteConverter.BitVectorFromBytes(numArray, 0, default(System.Nullable<int>));
                // The negated record start takes the slot that table records fill with their
                // looked-up value.
                this.GetDocumentContext().Add(new ObjectEntry((int) acDbObjectType, dwgObjectBuffer, 0L, (int) -index, sectionBase, (long) actualObjectPositionInSection++));
            }
        }
    }
}
