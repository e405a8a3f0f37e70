/*
 * Reads a binary CAD stream after its 19-byte header as a run of one-byte codes, stopping at the
 * first code that no table knows. A creator code builds an entity, stamps it with the layer name
 * and color held in one shared CadEntityRecord, and may pass it through a post-processor. A reader
 * code only updates that record. After the loop the record's name history becomes the layer list.
 * If the record holds a point, every entity read is moved into one named block and replaced by a
 * single insert of it. Call Read before the getters, which only report what Read collected.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class CadEntityReader4
{
    private delegate CadEntityBase EntityCreator(BinaryStreamReader4 reader);

    private delegate void ObjectReader(BinaryStreamReader4 reader, CadEntityRecord record);

    /// <summary>
    /// A post-processor's return value replaces the created entity; a null return means nothing is
    /// stored for that code.
    /// </summary>
    private delegate CadEntityBase EntityPostProcessor(CadEntityBase entity, CadEntityRecord record);

    /// <summary>
    /// Bytes 1 through 18 of the header are compared with this array; byte 0 is never checked.
    /// </summary>
    private static readonly byte[] signature;

    private Dictionary<byte, EntityCreator> creators;

    private Dictionary<byte, ObjectReader> readers;

    private Dictionary<byte, EntityPostProcessor> postProcessors;

    private readonly List<CadEntityBase> entities = new List<CadEntityBase>();

    private readonly List<CadLayerTable> layers = new List<CadLayerTable>();

    private CadBlockDictionary blocks = new CadBlockDictionary();

    public CadEntityReader4()
    {
        CadEntityFactory2 factory = new CadEntityFactory2();
        this.creators = new Dictionary<byte, EntityCreator>();
        this.creators.Add(1, new EntityCreator(factory.ReadLine));
        this.creators.Add(2, new EntityCreator(factory.ReadPoint));
        this.creators.Add(3, new EntityCreator(factory.ReadCircle));
        this.creators.Add(8, new EntityCreator(factory.ReadArc));
        this.creators.Add(9, new EntityCreator(factory.ReadTrace));
        this.creators.Add(11, new EntityCreator(factory.ReadSolid));
        this.creators.Add(17, new EntityCreator(factory.ReadSeqend));
        this.creators.Add(19, new EntityCreator(factory.ReadPolyline));
        this.creators.Add(20, new EntityCreator(factory.Read2DVertex));
        this.creators.Add(21, new EntityCreator(factory.ReadLine3D));
        this.creators.Add(22, new EntityCreator(factory.Read3DFace));
        this.creators.Add(130, new EntityCreator(factory.ReadLineSecondPoint));
        this.creators.Add(131, new EntityCreator(factory.ReadTraceEndPoints));
        this.creators.Add(137, new EntityCreator(factory.ReadLineSecondPoint3D));
        // Only these codes get a second pass; creator codes 2, 3, 8, 11 and 22 keep the entity the
        // creator returns.
        this.postProcessors = new Dictionary<byte, EntityPostProcessor>();
        this.postProcessors.Add(1, new EntityPostProcessor(factory.ApplyLine));
        this.postProcessors.Add(9, new EntityPostProcessor(factory.ApplyTrace));
        this.postProcessors.Add(17, new EntityPostProcessor(factory.ApplySeqend));
        this.postProcessors.Add(19, new EntityPostProcessor(factory.ApplyPolyline));
        this.postProcessors.Add(20, new EntityPostProcessor(factory.ApplyVertex));
        this.postProcessors.Add(21, new EntityPostProcessor(factory.ApplyLineStart));
        this.postProcessors.Add(130, new EntityPostProcessor(factory.ApplyLineFirstPoint));
        this.postProcessors.Add(131, new EntityPostProcessor(factory.ApplyTraceFirstPoints));
        this.postProcessors.Add(137, new EntityPostProcessor(factory.ApplyLineFirstPoint3D));
        // These codes leave out 130 and 131, which are creator codes. Read tries creators first,
        // so a code listed in both tables would never reach its reader.
        this.readers = new Dictionary<byte, ObjectReader>();
        this.readers.Add(128, new ObjectReader(factory.ReadLayer));
        this.readers.Add(129, new ObjectReader(factory.ReadThickness));
        this.readers.Add(132, new ObjectReader(factory.ReadVertexPosition));
        this.readers.Add(133, new ObjectReader(factory.ReadBulge));
        this.readers.Add(134, new ObjectReader(factory.ReadVertexWidths));
        this.readers.Add(135, new ObjectReader(factory.ReadClosedFlag));
        this.readers.Add(136, new ObjectReader(factory.ReadIndex));
    }

    /// <summary>
    /// Returns a copy, so later changes to the list, such as the clear in CreateBlock, do not reach
    /// an earlier result.
    /// </summary>
    public CadEntityBase[] GetEntities()
    {
        return this.entities.ToArray();
    }

    public CadBlockDictionary GetBlockDictionary()
    {
        return this.blocks;
    }

    public CadLayersList GetLayers()
    {
        CadLayersList cadLayersList = new CadLayersList();
        foreach (CadLayerTable layer in this.layers)
        {
            cadLayersList.Add(layer);
        }
        return cadLayersList;
    }

    public void Read(StreamContainer container)
    {
        // Skips the same 19 header bytes that IsSignatureValid reads.
        container.Seek(19L, SeekOrigin.Begin);
        CadEntityRecord record;
        // One record is shared by the stream reader and every handler. A value set by a reader
        // code therefore applies to all entities created after it, until another code changes it.
        BinaryStreamReader4 reader = new BinaryStreamReader4(container, record = new CadEntityRecord());
        bool reading = true;
        while (reading)
        {
            // An unknown code is consumed here and ends the loop.
            byte code = ByteConverter.ReadBytes(container.Stream, 1)[0];
            CadEntityBase cadEntityBase = null;
            if (this.creators.TryGetValue(code, out var creator))
            {
                cadEntityBase = creator(reader);
                // Layer and color are copied when the entity is created, before any post-processor
                // runs.
                cadEntityBase.LayerName = record.GetName();
                cadEntityBase.ColorId = record.GetDepthLimit();
                if (this.postProcessors.TryGetValue(code, out var postProcessor))
                {
                    cadEntityBase = postProcessor(cadEntityBase, record);
                }
            }
            else if (this.readers.TryGetValue(code, out var objectReader))
            {
                objectReader(reader, record);
            }
            else
            {
                reading = false;
            }
            if (cadEntityBase != null)
            {
                this.entities.Add(cadEntityBase);
            }
        }
        // Layers and block are built from the record's final state, after the whole stream is
        // read.
        this.CreateLayers(record);
        this.CreateBlock(record);
    }

    public bool IsSignatureValid(StreamContainer container)
    {
        byte[] array = ByteConverter.ReadBytes(container.Stream, 19);
        bool result = true;
        for (int i = 1; i < 19; i++)
        {
            if (array[i] != signature[i])
            {
                result = false;
                break;
            }
        }
        // Rewinds so that Read can seek past the header itself.
        container.SeekBegin();
        return result;
    }

    private void CreateLayers(CadEntityRecord record)
    {
        foreach (string item in record.GetNameHistory())
        {
            CadLayerTable cadLayerTable = new CadLayerTable();
            cadLayerTable.Name = item;
            // One layer is made per history entry, in history order, each with color 7.
            cadLayerTable.ColorId = 7;
            this.layers.Add(cadLayerTable);
        }
    }

    private void CreateBlock(CadEntityRecord record)
    {
        // Example: with a point (x, y) and five entities read, blocks gains one block of those
        // five based at (x, y), and entities becomes a single insert naming it.
        if (record.GetPoint() != null)
        {
            CadBlockEntity cadBlockEntity = new CadBlockEntity();
            cadBlockEntity.BasePoint.X = record.GetPoint().X;
            cadBlockEntity.BasePoint.Y = record.GetPoint().Y;
            cadBlockEntity.Name = ResourceStrings2.GetString(-923362563);
            // GetEntities copies before the clear below, so the block keeps its entities.
            cadBlockEntity.Entities = this.GetEntities();
            this.blocks.Add(cadBlockEntity.Name, cadBlockEntity);
            this.entities.Clear();
            CadInsertObject cadInsertObject = new CadInsertObject();
            cadInsertObject.Name = ResourceStrings2.GetString(-923362563);
            this.entities.Add(cadInsertObject);
        }
    }
}
