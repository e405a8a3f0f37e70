/*
 * Parses a DWG stream into a CadDocument2 in fixed stages that share the dictionaries and lists
 * held in fields. The header variables are read first, then the file-time entries, then the
 * section records that fill _sections. Next, CollectRecords runs over the optional section and
 * four required ones. After that, the required sections' extension data is decoded into the class
 * map, the entity list and the reference map. Entities are processed into the document, and
 * finally the remaining section and the optional one are read. Each stage depends on what the
 * earlier ones stored, so the call order inside ParseDocument cannot be changed.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class DwgDocumentReader
{
    private Stream _stream;
    private CadDocument2 _document;
    private DimensionData _dimensionData;
    private DwgHeaderVariables _headerVariables;
    private Dictionary<int, FileTimeRecord> _fileTimes;
    /// <summary>
    /// Keyed by resource-string names. RecordStore fills it, and every later stage looks sections
    /// up in it by the same keys.
    /// </summary>
    private Dictionary<string, ObjectRecord2> _sections;
    private DwgObjectList _classMap;
    private IndexedEntityList _entityList;
    private AcDbObjectList _referenceMap;

    public DwgDocumentReader(Stream stream, CadDocument2 document, DimensionData dimensionData)
    {
        _stream = stream;
        _document = document;
        _dimensionData = dimensionData;
        _headerVariables = new DwgHeaderVariables();
        _fileTimes = new Dictionary<int, FileTimeRecord>();
        _sections = new Dictionary<string, ObjectRecord2>();
        _classMap = new DwgObjectList();
        _entityList = new IndexedEntityList();
        _referenceMap = new AcDbObjectList();
    }

    public void ParseDocument(CancellationToken cancellationToken)
    {
        new HeaderReader2(_stream, _headerVariables).ReadHeaderVariables();
        new EntryTableFile(_stream, _headerVariables, _fileTimes).LoadEntries();
        new RecordStore(_stream, _headerVariables, _fileTimes, _sections, _dimensionData).ReadRecords();

        // Only this section is optional. A missing required section makes the dictionary indexer
        // throw KeyNotFoundException.
        bool hasSummary = _sections.ContainsKey(ResourceStrings2.GetString(-923299045));
        if (hasSummary)
        {
            new ObjectSectionWriter(_stream, _fileTimes, _sections[ResourceStrings2.GetString(-923299045)]).CollectRecords();
        }

        // Each of these sections gets CollectRecords before its GetExtension().GetData() is read
        // below.
        new ObjectSectionWriter(_stream, _fileTimes, _sections[ResourceStrings2.GetString(-923299059)]).CollectRecords();
        new ObjectSectionWriter(_stream, _fileTimes, _sections[ResourceStrings2.GetString(-923293073)]).CollectRecords();
        new ObjectSectionWriter(_stream, _fileTimes, _sections[ResourceStrings2.GetString(-923293038)]).CollectRecords();
        new ObjectSectionWriter(_stream, _fileTimes, _sections[ResourceStrings2.GetString(-923293060)]).CollectRecords();

        // The class map filled here is what RecordBuilder3 uses two lines later.
        new CadSectionCodec(_sections[ResourceStrings2.GetString(-923293073)].GetExtension().GetData(), _classMap, _dimensionData).ReadBody();
        new TiffRecordWriter2(_sections[ResourceStrings2.GetString(-923293038)].GetExtension().GetData(), _entityList).ReadBody();
        // This section's bytes become a bit vector before decoding, and decoding fills
        // _referenceMap from the class map and entity list.
        new RecordBuilder3(ByteConverter.BitVectorFromBytes(_sections[ResourceStrings2.GetString(-923293060)].GetExtension().GetData(), 0, null), _referenceMap, _classMap, _entityList, _dimensionData).ReadBody();
        // Only this stage receives the cancellation token; earlier stages run to completion.
        new CadEntityProcessor(_referenceMap, _entityList, _document, _dimensionData).Process(cancellationToken);
        // Runs after entity processing, reading from the same document that the processor has
        // filled.
        new PayloadRecord5(_sections[ResourceStrings2.GetString(-923299059)].GetExtension().GetData(), _document, _dimensionData).ReadBody();

        // Besides the key check, the entry and its extension are tested for null, so a summary
        // section without extension data is skipped rather than failing.
        if (hasSummary
            && _sections[ResourceStrings2.GetString(-923299045)] != null
            && _sections[ResourceStrings2.GetString(-923299045)].GetExtension() != null)
        {
            new StringRecordReader(_sections[ResourceStrings2.GetString(-923299045)].GetExtension().GetData(), _document).ReadBody();
        }
    }

    public AcDbObjectList GetReferenceMap()
    {
        return _referenceMap;
    }

    public Dictionary<string, ObjectRecord2> GetSections()
    {
        return _sections;
    }

    /// <summary>
    /// Replaces the dictionary that ParseDocument fills and reads.
    /// </summary>
    public void SetSections(Dictionary<string, ObjectRecord2> sections)
    {
        _sections = sections;
    }

    public DwgObjectList GetClassMap()
    {
        return _classMap;
    }
}
