/*
 * Turns a stream of code/value pairs into per-section collections that callers fetch through the
 * getters once ReadSections has run. The constructor builds the shared tag reader and resets it.
 * ReadSections then scans for section-start markers and hands each named section to its own
 * reader, which consumes pairs up to that section's end marker. The header, once read, fixes two
 * things for everything after it: its version variable decides through IsLegacyFormat which read
 * path entities and objects take, and its code-page variables switch the reader's encoding
 * mid-stream. HandlePostReadOps runs last because it links entities to blocks and objects that
 * were read earlier.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Reads the sections of a DXF document.
/// </summary>
[Tag]
internal sealed class DxfDocumentReader
{
	#region defines

	/// <summary>
	/// Every Read method advances this one reader. Each method's returned pair is the first pair it
	/// did not consume, which the caller must treat as the current pair rather than reading again.
	/// </summary>
	private readonly IPaintSource _tagReader;
	/// <summary>
	/// Keyed by block caption. It is rebuilt by ReadBlocks, and AssignBlock looks entity titles up
	/// here.
	/// </summary>
	private ItemDictionary _blocks;
	private CloneableList _classes;
	private HatchDefinitionBlock _thumbnail;
	private EntryDictionary _layerTable;
	private CadTableEntryList _symbolTables;
	private NamedItemDictionary _textStyles;
	/// <summary>
	/// Stays null until ReadHeaderSection runs. While it is null, IsLegacyFormat reports true, so
	/// any section read before the header uses the legacy rules.
	/// </summary>
	private CadDocumentInfo _header;
	private NamedItemList _lineTypes;
	private DxfCodeList _views;
	private SymbolTableCollection _ucsRecords;
	private CadObjectList _vports;
	private CadGroupCodeList _applications;
	private PropertyDictionary2 _dimensionStyles;
	/// <summary>
	/// Receives the code page resolved from the header, so it is shared with whoever created this
	/// reader.
	/// </summary>
	private SurfaceState _surfaceState;
	/// <summary>
	/// Holds the first DictionaryObject met in the objects section; later dictionaries do not
	/// replace it.
	/// </summary>
	private DictionaryObject _rootDictionary;
	/// <summary>
	/// Maps layout titles to layout records found in the objects section. It is created in the
	/// constructor, so it is never null.
	/// </summary>
	private StringKeyedDictionary _blockIndex;
	/// <summary>
	/// These three lists are created eagerly, so their getters never return null. The table fields
	/// above stay null until their table appears in the stream.
	/// </summary>
	private ObjectList _objects = new ObjectList();
	private ClonableKykList _entities = new ClonableKykList();
	private ColorList _auxiliaryObjects = new ColorList();

	#endregion
	#region ctor
	/// <summary>
	/// Initializes a new instance of the <see cref="DxfDocumentReader"/> class.
	/// </summary>
	/// <param name="fileStream">The file stream.</param>
	/// <param name="fileType">Type of the file.</param>
	/// <param name="surfaceState">The state that receives the input code page.</param>
	public DxfDocumentReader(Stream fileStream, DxfFileFormat fileType, SurfaceState surfaceState)
	{
	    _surfaceState = surfaceState;
	    // The factory picks the pair reader for the given file format and also receives the
	    // surface state.
	    _tagReader = ReaderFactory.CreateReader(fileStream, fileType, surfaceState);
	    // The reader is reset before ReadSections pulls its first pair.
	    _tagReader.Reset();
	    _blockIndex = new StringKeyedDictionary();
	}
	#endregion

	#region accessors

	public CadTableEntryList GetSymbolTables()
	{
	    return _symbolTables;
	}

	public EntryDictionary GetLayerTable()
	{
	    return _layerTable;
	}

	public NamedItemDictionary GetTextStyles()
	{
	    return _textStyles;
	}

	/// <summary>
	/// Gets the entities.
	/// </summary>
	public ClonableKykList GetEntities()
	{
	    return _entities;
	}

	/// <summary>
	/// Gets the objects.
	/// </summary>
	public ObjectList GetObjects()
	{
	    return _objects;
	}

	public HatchDefinitionBlock GetThumbnailImage()
	{
	    return _thumbnail;
	}

	public NamedItemList GetLineTypes()
	{
	    return _lineTypes;
	}

	public DxfCodeList GetViews()
	{
	    return _views;
	}

	/// <summary>
	/// ReadViews uses this setter to create the list lazily the first time a view table is met.
	/// </summary>
	public void SetViews(DxfCodeList views)
	{
	    _views = views;
	}

	/// <summary>
	/// Gets the blocks.
	/// </summary>
	public ItemDictionary GetBlocks()
	{
	    return _blocks;
	}

	/// <summary>
	/// Gets the classes.
	/// </summary>
	public CloneableList GetClasses()
	{
	    return _classes;
	}

	public PropertyDictionary2 GetDimensionStyles()
	{
	    return _dimensionStyles;
	}

	public void SetDimensionStyles(PropertyDictionary2 dimensionStyles)
	{
	    _dimensionStyles = dimensionStyles;
	}

	public SymbolTableCollection GetUcsRecords()
	{
	    return _ucsRecords;
	}

	public void SetUcsRecords(SymbolTableCollection ucsRecords)
	{
	    _ucsRecords = ucsRecords;
	}

	public CadObjectList GetVports()
	{
	    return _vports;
	}

	public void SetVports(CadObjectList vports)
	{
	    _vports = vports;
	}

	public CadGroupCodeList GetApplications()
	{
	    return _applications;
	}

	public void SetApplications(CadGroupCodeList applications)
	{
	    _applications = applications;
	}

	public ColorList GetAuxiliaryObjects()
	{
	    return _auxiliaryObjects;
	}

	public DictionaryObject GetRootDictionary()
	{
	    return _rootDictionary;
	}

	public StringKeyedDictionary GetBlockIndex()
	{
	    return _blockIndex;
	}

	/// <summary>
	/// Gets the header values.
	/// </summary>
	internal CadDocumentInfo GetHeader()
	{
	    return _header;
	}
	#endregion

	#region public methods

	/// <summary>
	/// Reads all sections of the document.
	/// </summary>
	public void ReadSections()
	{
	    // Runs until a pair carries the end-of-stream value. The loop step always reads a fresh
	    // pair, so the end pair a section reader stops on is consumed here, and only pairs between
	    // sections are tested for the start marker.
	    for (CadAttribute pair = _tagReader.GetFirstColor(); pair.Value != StringDecoder.DecodeString(312691608); pair = ReadCodeValuePair())
	    {
		if (pair.Value == StringDecoder.DecodeString(312960263))
		{
		    // The pair right after a section-start marker holds the section name. That name must
		    // match a DwgSection member exactly, or Enum.Parse throws ArgumentException and
		    // reading stops.
		    pair = _tagReader.GetFirstColor();
		    DwgSection code = (DwgSection)Enum.Parse(typeof(DwgSection), pair.Value);
		    switch (code)
		    {
			case DwgSection.HEADER:
			    // The header reader returns the pair it stopped on. The loop step replaces that
			    // pair immediately, as it does for every other case.
			    pair = ReadHeaderSection();
			    break;
			case DwgSection.TABLES:
			    ReadTables();
			    break;
			case DwgSection.BLOCKS:
			    ReadBlocks(pair);
			    break;
			case DwgSection.ENTITIES:
			    ReadEntities();
			    // Stitching runs right after the entities are read, so soft-owned children have
			    // already left the top-level list when HandlePostReadOps walks _entities.
			    StitchExtendedDictionary();
			    break;
			case DwgSection.CLASSES:
			    ReadClasses(pair);
			    break;
			case DwgSection.OBJECTS:
			    ReadObjects();
			    _objects.aneq();
			    break;
			case DwgSection.THUMBNAILIMAGE:
			    ReadThumbnailImage();
			    break;
			case DwgSection.ACDSDATA:
			    ReadAcdsData(pair);
			    break;
			default:
			    // A name that parses into DwgSection but has no case here aborts reading with
			    // DecodeException.
			    throw new DecodeException(StringDecoder.DecodeString(312960648));
		    }
		}
	    }
	    // Post-processing needs blocks and objects to be complete, so it waits until every section
	    // has been read.
	    HandlePostReadOps();
	}

	#endregion

	#region private methods

	/// <summary>
	/// Determines whether the document is read with the legacy rules.
	/// </summary>
	private bool IsLegacyFormat()
	{
	    // With no header, or a header lacking the version variable, the legacy rules apply.
	    // Otherwise the first stored value of that variable is cast to StringProperty and its
	    // number decides.
	    if (_header == null || !_header.GetProperties().ContainsKey(DwgHeaderVariable.ACADVER))
	    {
		return true;
	    }
	    return IsLegacyVersion(((StringProperty)_header.GetProperties()[DwgHeaderVariable.ACADVER][0]).Value);
	}

	private static bool IsLegacyVersion(string version)
	{
	    int number;
	    // Drops the first two characters and parses the rest. A tail of "1015" gives 1015, which
	    // is not legacy; a tail of "1009" gives 1009 < 1012, which is legacy. An empty or
	    // non-numeric tail throws DecodeException, and a string shorter than two characters makes
	    // Substring throw ArgumentOutOfRangeException.
	    if (!int.TryParse(version.Substring(2), out number))
	    {
		throw new DecodeException(StringDecoder.DecodeString(312960744));
	    }
	    return number < 1012;
	}

	/// <summary>
	/// Attaches the named block to the entity.
	/// </summary>
	private void AssignBlock(ImageMetadata2 entity)
	{
	    // A null or empty title leaves the entity without a block. Any other title is looked up in
	    // _blocks, so ReadBlocks must have filled it before this runs.
	    if (!string.IsNullOrEmpty(entity.GetTitle()))
	    {
		entity.SetContext(_blocks[entity.GetTitle()]);
	    }
	}

	/// <summary>
	/// Copies the settings of the underlay definition that references the underlay.
	/// </summary>
	private void LinkUnderlayDefinition(DgnUnderlayBase underlay)
	{
	    // For each UnderlayConfig among the objects, every value in every application code record
	    // is compared with the underlay's handle. On a match, the definition's primary and
	    // secondary settings become the underlay's name and description text. When several values
	    // match, each later match overwrites the earlier one, so the last match wins. The cost
	    // grows with the objects times their codes, for each underlay.
	    foreach (EntityWithChildren obj in GetObjects())
	    {
		UnderlayConfig definition = obj as UnderlayConfig;
		if (definition == null)
		{
		    continue;
		}
		foreach (List<NamedCodeList> recordList in definition.ApplicationCodesContainer.Codes.Values)
		{
		    foreach (NamedCodeList rec in recordList)
		    {
			foreach (CadAttribute value in rec.CodesList)
			{
			    if (underlay.ObjectHandle == value.Value)
			    {
				underlay.SetNameText(definition.GetPrimarySetting().Value);
				underlay.SetDescriptionText(definition.GetSecondarySetting().Value);
			    }
			}
		    }
		}
	    }
	}

	/// <summary>
	/// Handles the post read operations.
	/// </summary>
	private void HandlePostReadOps()
	{
	    // Only ImageMetadata2 and DgnUnderlayBase entities are touched; every other entity passes
	    // through unchanged.
	    foreach (ITextStyleNode entity in _entities)
	    {
		if (entity is ImageMetadata2)
		{
		    AssignBlock((ImageMetadata2)entity);
		}
		else if (entity is DgnUnderlayBase)
		{
		    LinkUnderlayDefinition((DgnUnderlayBase)entity);
		}
	    }
	}

	///<summary>
	///Moves the entities that have a soft owner among the entities into the owner's list.
	///</summary>
	private void StitchExtendedDictionary()
	{
	    // Only entities with a non-empty soft owner are collected, keyed by their lowercased
	    // handle. When an entity's lowercased soft owner is already in the map, the entity goes
	    // into that owner's child list and is removed from _entities. Example: A has handle 1F and
	    // soft owner X, and B has soft owner 1f. A is stored as "1f", B finds "1f" and moves under
	    // A. An owner must come earlier in the list than its children, or the children stay at top
	    // level.
	    Dictionary<string, ITextStyleNode> stitchableObjects = new Dictionary<string, ITextStyleNode>();
	    for (int i = 0; i < _entities.Count; i++)
	    {
		ITextStyleNode entity = _entities[i];
		if (!string.IsNullOrEmpty(entity.SoftOwner))
		{
		    if (!stitchableObjects.ContainsKey(entity.ObjectHandle))
		    {
			stitchableObjects.Add(entity.ObjectHandle.ToLower(), entity);
		    }
		    if (stitchableObjects.ContainsKey(entity.SoftOwner.ToLower()))
		    {
			stitchableObjects[entity.SoftOwner.ToLower()].__n741056826ff1e3eece0e3132().Add(entity);
			_entities.RemoveAt(i);
			// Stepping i back keeps the entity that shifted into slot i from being skipped.
			i--;
		    }
		}
	    }
	    stitchableObjects.Clear();
	}

	/// <summary>
	/// Gets the entities of the given type.
	/// </summary>
	internal List<StyledElement> FindEntitiesByOwner(DxfEntityType type)
	{
	    // Keeps entities whose Mode() equals type, in read order. It returns an empty list when
	    // none match, and the foreach cast throws InvalidCastException if an element is not a
	    // StyledElement.
	    List<StyledElement> dxfEnts = new List<StyledElement>();
	    foreach (StyledElement ent in _entities)
	    {
		if (ent.Mode() != type)
		{
		    continue;
		}
		dxfEnts.Add(ent);
	    }

	    return dxfEnts;
	}

	/// <summary>
	/// Gets the objects of the given type.
	/// </summary>
	internal List<EntityWithChildren> FindObjectsByOwner(ObjectType type)
	{
	    // Filters _objects by GetStyleRef() in the same way and returns an empty list when nothing
	    // matches.
	    List<EntityWithChildren> dxfEnts = new List<EntityWithChildren>();
	    foreach (EntityWithChildren ent in _objects)
	    {
		if (ent.GetStyleRef() != type)
		{
		    continue;
		}
		dxfEnts.Add(ent);
	    }

	    return dxfEnts;
	}

	/// <summary>
	/// Reads the header variables.
	/// </summary>
	/// <returns>A <see cref="CadAttribute"></see></returns>
	internal CadAttribute ReadHeaderSection()
	{
	    CadAttribute codeValuePair;
	    DwgHeaderVariable key;
	    List<ValueDescriptorBase> data;
	    bool readCodePage = false;
	    bool checkVersion = false;
	    // Each call starts a fresh header, replacing any header read before.
	    _header = new CadDocumentInfo();
	    codeValuePair = ReadCodeValuePair();
	    // Runs until the section end value. Only code 9 pairs start a variable; every other pair
	    // is skipped one at a time.
	    while (codeValuePair.Value != StringDecoder.DecodeString(312960628))
	    {
		if (codeValuePair.Code == 9)
		{
		    // One variable name is renamed before parsing, so it is stored under a different
		    // DwgHeaderVariable key.
		    if (codeValuePair.Value == StringDecoder.DecodeString(312960658))
		    {
			codeValuePair.Value = StringDecoder.DecodeString(312960675);
		    }
		    // These substring checks set one-shot flags. Each flag acts only on the first value
		    // pair of the current variable.
		    if (codeValuePair.Value.Contains(StringDecoder.DecodeString(312960688)))
		    {
			readCodePage = true;
		    }
		    if (codeValuePair.Value.Contains(StringDecoder.DecodeString(312960606)))
		    {
			checkVersion = true;
		    }
		    try
		    {
			// Drops the first character of the name before matching it to DwgHeaderVariable. An
			// unknown name, or a key that is already present, throws; the catch below then reads
			// one pair and the outer loop skips that variable's values as non-9 pairs.
			key = (DwgHeaderVariable)Enum.Parse(typeof(DwgHeaderVariable), codeValuePair.Value.Remove(0, 1));
			if (key == DwgHeaderVariable.CUSTOMPROPERTYTAG)
			{
			    // HandleCustomProperty consumes its own three pairs, so one more pair is read to
			    // reach the next candidate variable.
			    HandleCustomProperty();
			    codeValuePair = ReadCodeValuePair();
			    continue;
			}

			data = new List<ValueDescriptorBase>();
			_header.GetProperties().Add(key, data);
			bool parseFlag = false;
			// Collects each following pair as a value until the next code 9 or a code 0 pair. That
			// stopping pair stays in codeValuePair, which is how a code 0 section end ends the
			// outer loop.
			while (!parseFlag)
			{
			    codeValuePair = ReadCodeValuePair();
			    if (codeValuePair.Code == 9 || codeValuePair.Code == 0)
			    {
				parseFlag = true;
				break;
			    }
			    ValueDescriptorBase pair = ColumnFactory.CreateColumnWithConverter((CadGroupCode)codeValuePair.Code, codeValuePair, string.Empty);
			    data.Add(pair);
			    if (checkVersion)
			    {
				try
				{
				    // Strips two substrings from the value and parses the rest. A result of 1021
				    // or more switches the reader to UTF-8 for the rest of the stream; the 0.01
				    // margin lets 1020.995 pass as 1021.005. Any parse or replace exception is
				    // swallowed.
				    string text = codeValuePair.Value.Trim().Replace(StringDecoder.DecodeString(312960592), string.Empty).Replace(StringDecoder.DecodeString(312960617), string.Empty);
				    double result = 0;
				    if (double.TryParse(text, out result) && result + 0.01 >= 1021)
				    {
					_tagReader.ApplyStyle(CodePage.Utf8);
				    }
				}
				catch (Exception)
				{
				}
				checkVersion = false;
			    }
			    if (readCodePage)
			    {
				// The first value of the code-page variable is mapped, then applied both to the
				// reader and to the shared surface state. Every string read after this point
				// decodes with that page.
				CodePage encoding = CodePageMapper.ResolveCodePage(codeValuePair.Value);
				_tagReader.ApplyStyle(encoding);
				_surfaceState.SetInputSurface(encoding);
				readCodePage = false;
			    }
			}
			// An extents point read with only two coordinates gets a fixed group code 30 value
			// appended, so it always ends up with three entries.
			if (data.Count == 2 && (key == DwgHeaderVariable.EXTMAX || key == DwgHeaderVariable.EXTMIN))
			{
			    CadAttribute finalPair = new CadAttribute(30, StringDecoder.DecodeString(312960638));
			    ValueDescriptorBase unknownPair = ColumnFactory.CreateColumnWithConverter((CadGroupCode)finalPair.Code, finalPair, string.Empty);
			    data.Add(unknownPair);
			}
		    }
		    catch (Exception)
		    {
			codeValuePair = ReadCodeValuePair();
		    }
		}
		else
		{
		    codeValuePair = ReadCodeValuePair();
		}
	    }
	    return codeValuePair;
	}

	private void HandleCustomProperty()
	{
	    // Expects three pairs in order: the property name, a variable pair that must parse to
	    // CUSTOMPROPERTY (otherwise DecodeException, or ArgumentException for an unknown name),
	    // and then the value. Any exception thrown here is caught in ReadHeaderSection, which then
	    // reads on.
	    string prop = ReadCodeValuePair().Value;
	    CadAttribute varName = ReadCodeValuePair();
	    if ((DwgHeaderVariable)Enum.Parse(typeof(DwgHeaderVariable), varName.Value.Remove(0, 1)) != DwgHeaderVariable.CUSTOMPROPERTY)
	    {
		throw new DecodeException(StringDecoder.DecodeString(312960521) + varName.Value);
	    }
	    varName = ReadCodeValuePair();
	    string val = varName.Value;
	    _header.GetCustomProperties().Add(prop, val);
	}

	private CadAttribute ReadCodeValuePair()
	{
	    // Every method pulls its pairs through this call, and each call yields the next pair from
	    // the shared reader.
	    return _tagReader.GetFirstColor();
	}

	/// <summary>
	/// Reads a table whose entries are keyed by their text.
	/// </summary>
	private void ReadLayerTable(CadAttribute pair)
	{
	    // Table-level values are read only when the dictionary does not exist yet. A second table
	    // of this kind appends to the existing dictionary instead of replacing it.
	    if (_layerTable == null)
	    {
		_layerTable = new EntryDictionary();
		pair = ReadCommonValues(_layerTable.GetMetadata(), pair);
	    }
	    bool skipReadingForward = true;
	    // Runs until the table-end value. Pairs that are not an entry marker are skipped one at a
	    // time.
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312960550))
		{
		    ConfigurationOptions entry = new ConfigurationOptions();
		    pair = ReadEntity(entry, _tagReader);
		    // Entries without text are dropped. A repeated text replaces the stored entry, so the
		    // last definition wins.
		    if (entry.IsTextSet())
		    {
			if (_layerTable.ContainsKey(entry.GetText()))
			{
			    _layerTable[entry.GetText()] = entry;
			}
			else
			{
			    _layerTable.Add2(entry.GetText(), entry);
			}
		    }
		    // ReadEntity already returned the next unread pair, so the loop must not read another
		    // one.
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the block records.
	/// </summary>
	private void ReadSymbolTables(CadAttribute pair)
	{
	    if (_symbolTables == null)
	    {
		_symbolTables = new CadTableEntryList();
		// Created once; later tables of this kind add to the same list.
		pair = ReadCommonValues(_symbolTables.CadSymbolTableGroupCodes, pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961487))
		{
		    BlockHeaderObject record = new BlockHeaderObject();
		    pair = ReadEntity(record, _tagReader);
		    // Every record is kept, including duplicates, with no check on its name.
		    _symbolTables.Add(record);
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the blocks section.
	/// </summary>
	private void ReadBlocks(CadAttribute pair)
	{
	    // Unlike the table readers, this builds a new dictionary on every call. The incoming pair
	    // is the section name pair.
	    _blocks = new ItemDictionary();
	    while (pair.Value != StringDecoder.DecodeString(312960628))
	    {
		if (pair.Value == StringDecoder.DecodeString(312961498))
		{
		    SettingsStore block = new SettingsStore();
		    // The entity reader starts on the pair after the block marker. Once the block is read,
		    // its current token is the next unread pair.
		    pair = ReadCodeValuePair();
		    EntityStreamReader reader = new EntityStreamReader(_tagReader, pair);
		    block.__nd0648ff5de115ffec6462e08(reader, IsLegacyFormat());
		    pair = reader.GetCurrentToken();
		    // The first block with a given caption is kept and later duplicates are discarded,
		    // which is the opposite of the layer table's last-wins rule.
		    if (!_blocks.ContainsItem(block.GetCaption()))
		    {
			_blocks.AddItem(block.GetCaption(), block);
		    }
		}
		else
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the thumbnail image.
	/// </summary>
	private void ReadThumbnailImage()
	{
	    CadAttribute pair = ReadCodeValuePair();
	    while (pair.Value != StringDecoder.DecodeString(312960628))
	    {
		// A new thumbnail is created on each pass, so if the section holds more than one record
		// only the last one is kept.
		_thumbnail = new HatchDefinitionBlock();
		AttributeMapper reader = new AttributeMapper(_tagReader, pair);
		_thumbnail.__nd0648ff5de115ffec6462e08(reader, IsLegacyFormat());
		pair = reader.GetLastAttribute();
	    }
	}

	/// <summary>
	/// Reads the class definitions.
	/// </summary>
	private void ReadClasses(CadAttribute pair)
	{
	    _classes = new CloneableList();
	    // The section name pair passed in is replaced at once by the first pair of the section
	    // body.
	    pair = ReadCodeValuePair();
	    while (pair.Value != StringDecoder.DecodeString(312960628))
	    {
		if (pair.Value == StringDecoder.DecodeString(312961518))
		{
		    ObjectRecord4 dxfClass = new ObjectRecord4();
		    TokenWalker reader = new TokenWalker(_tagReader, pair);
		    dxfClass.__nd0648ff5de115ffec6462e08(reader, IsLegacyFormat());
		    pair = reader.GetLastToken();
		    _classes.Add(dxfClass);
		}
		else
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the text styles.
	/// </summary>
	private void ReadTextStyles(CadAttribute pair)
	{
	    if (_textStyles == null)
	    {
		_textStyles = new NamedItemDictionary();
		pair = ReadCommonValues(_textStyles.GetMetadata(), pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961506))
		{
		    BoundPropertyHost style = new BoundPropertyHost();
		    pair = ReadEntity(style, _tagReader);
		    // A style with an empty text slot is dropped; continue goes round again on the pair
		    // ReadEntity already returned.
		    if (string.IsNullOrEmpty(style.GetTextSlot78()))
		    {
			continue;
		    }
		    // The first style with a given text is kept and later duplicates are ignored.
		    if (!_textStyles.HasKey(style.GetTextSlot78()))
		    {
			_textStyles.AddItem(style.GetTextSlot78(), style);
		    }
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the entities section.
	/// </summary>
	private CadAttribute ReadEntities()
	{
	    CadAttribute fileToken = null;
	    StyledElement entity, subclassEntity, namedEntity;
	    bool flag = true;
	    while (flag)
	    {
		if (fileToken == null)
		{
		    // fileToken is null only on the first pass. After that, each branch leaves the next
		    // unread pair in it.
		    fileToken = ReadCodeValuePair();
		}
		if (fileToken == null || fileToken.Value == StringDecoder.DecodeString(312960628))
		{
		    flag = false;
		}
		else
		{
		    DxfEntityType entityType;
		    // Maps the entity name to a fresh instance. A null result means the type is not
		    // supported, and its pairs are skipped below.
		    entity = ReaderFactory.ParseObjectType(fileToken.Value, IsLegacyFormat(), out entityType);
		    if (entity != null)
		    {
			fileToken = ReadEntity(entity, _tagReader);
			// Reading stopped on a code 100 subclass marker, so the entity is re-read as a more
			// specific registered class. CopyFrom carries over the fields read so far, and
			// ReadEntity continues with the marker name and Cad000 passed as its value and code.
			if (fileToken.Code == 100)
			{
			    // For one particular marker, a second registered class is tried. If reading that
			    // class stops on that class's own marker again, the subclass instance becomes the
			    // entity and reading continues. Otherwise the data read so far is copied into the
			    // class registered under the first marker.
			    if (fileToken.Value == StringDecoder.DecodeString(312960134))
			    {
				subclassEntity = ClassRegistry.FindNamedEntity(StringDecoder.DecodeString(312960173));
				if (subclassEntity != null)
				{
				    subclassEntity.CopyFrom(entity);
				    fileToken = ReadEntity(subclassEntity, _tagReader, StringDecoder.DecodeString(312960173), CadGroupCode.Cad000);
				    if (fileToken.Value == StringDecoder.DecodeString(312960173))
				    {
					entity = subclassEntity;
					fileToken = ReadEntity(entity, _tagReader, StringDecoder.DecodeString(312960173), CadGroupCode.Cad000);
				    }
				    else
				    {
					StyledElement baseEntity = ClassRegistry.FindNamedEntity(StringDecoder.DecodeString(312960134));
					baseEntity.CopyFrom(subclassEntity);
					entity = baseEntity;
				    }
				}
			    }
			    else
			    {
				namedEntity = ClassRegistry.FindNamedEntity(fileToken.Value);
				if (namedEntity != null)
				{
				    namedEntity.CopyFrom(entity);
				    fileToken = ReadEntity(namedEntity, _tagReader, fileToken.Value, CadGroupCode.Cad000);
				    entity = namedEntity;
				}
			    }
			}
			// Legacy files get a final mapping step through EntityTypes.ResolveEntity before the
			// entity is stored.
			if (IsLegacyFormat())
			{
			    entity = EntityTypes.ResolveEntity(entity);
			}
			GetEntities().Add((ITextStyleNode)entity);
		    }
		    else
		    {
			//Skip unknown entities
			fileToken = ReadCodeValuePair();
			// Skips to the next code 0 pair, which either starts the next entity or ends the
			// section. That pair stays in fileToken for the next pass.
			while (fileToken.Attribute != CadGroupCode.Cad000)
			{
			    fileToken = ReadCodeValuePair();
			}
		    }
		}
	    }
	    return fileToken;
	}

	/// <summary>
	/// Reads the line types.
	/// </summary>
	private void ReadLineTypes(CadAttribute pair)
	{
	    if (_lineTypes == null)
	    {
		// The field is declared as NamedItemList, but the table is created as LayerTable2.
		_lineTypes = new LayerTable2();
		pair = ReadCodeValuePair();
		string curName = string.Empty;
		// A leading code 102 group goes to bgjm. Any other pair hands the rest of the table-level
		// values to ReadCommonValues, which stops at the first code 0 pair and so ends this loop.
		while (pair.Attribute != CadGroupCode.Cad000)
		{
		    if (pair.Attribute == CadGroupCode.Cad100)
		    {
			curName = pair.Value;
		    }
		    if (pair.Attribute == CadGroupCode.Cad102)
		    {
			pair = GetLineTypes().ApplicationCodesContainer.bgjm(_tagReader, pair, curName);
		    }
		    else
		    {
			pair = ReadCommonValues(GetLineTypes().CadSymbolTableGroupCodes, pair);
		    }
		}
	    }
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		if (pair.Value == StringDecoder.DecodeString(312961525))
		{
		    LayerEntity layer = new LayerEntity();
		    pair = ReadEntity(layer, _tagReader);
		    // Unnamed entries are dropped, while duplicate names are all kept.
		    if (!string.IsNullOrEmpty(layer.Name))
		    {
			_lineTypes.Add(layer);
		    }
		}
		else
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the dimension styles.
	/// </summary>
	private void ReadDimensionStyles(CadAttribute pair)
	{
	    if (_dimensionStyles == null)
	    {
		_dimensionStyles = new PropertyDictionary2();
		pair = ReadCommonValues(_dimensionStyles.GetExtraData(), pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961417))
		{
		    ChannelState style = new ChannelState();
		    pair = ReadEntity(style, _tagReader);
		    if (string.IsNullOrEmpty(style.GetCaption()))
		    {
			continue;
		    }
		    // Styles are keyed by lowercase caption, so "Standard" and "STANDARD" collapse into
		    // one key and the first one read is kept.
		    if (!_dimensionStyles.ContainsEntry(style.GetCaption().ToLower()))
		    {
			_dimensionStyles.AddEntry(style.GetCaption().ToLower(), style);
		    }
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the values common to all symbol tables.
	/// </summary>
	private CadAttribute ReadCommonValues(TableState table, CadAttribute pair)
	{
	    // Consumes table-level pairs until a code 0 pair and returns it; that pair is either the
	    // first entry marker or the table end. Codes 5, 70, 100, 330, 360 and 102 are interpreted,
	    // and all other codes are read past.
	    while (pair.Attribute != CadGroupCode.Cad000)
	    {
		switch (pair.Attribute)
		{
		    case CadGroupCode.Cad005:
			// Seeing a handle is what marks the table state as initialized.
			table.MarkInitialized();
			table.ObjectHandle = pair.GetStringValue();
			pair = ReadCodeValuePair();
			break;
		    case CadGroupCode.Cad070:
			table.MaxTableEntriesCount.Value = pair.__n57badb53a63ce31ead99e57e();
			pair = ReadCodeValuePair();
			break;
		    case CadGroupCode.Cad100:
			// For any subclass other than one particular name, every remaining pair up to code 0
			// is stored raw in SymbolTableParameters. A handle or owner pair that comes after such
			// a marker is therefore not parsed into its own field.
			string subClass = pair.GetStringValue();
			if (subClass != StringDecoder.DecodeString(312961437))
			{
			    table.SubClassParameter.Value = subClass;
			    pair = ReadCodeValuePair();
			    while (pair.Attribute != CadGroupCode.Cad000)
			    {
				table.SymbolTableParameters.Add(pair);
				pair = ReadCodeValuePair();
			    }
			}
			else
			{
			    pair = ReadCodeValuePair();
			}
			break;
		    case CadGroupCode.Cad330:
			table.SoftOwner = pair.GetStringValue();
			pair = ReadCodeValuePair();
			break;
		    case CadGroupCode.Cad360:
			table.HardOwner = pair.GetStringValue();
			pair = ReadCodeValuePair();
			break;
		    case CadGroupCode.Cad102:
			// bgjm reads the whole group itself and returns the pair that follows it.
			pair = table.ApplicationCodesContainer.bgjm(_tagReader, pair, string.Empty);
			break;
		    default:
			pair = ReadCodeValuePair();
			break;
		}
	    }
	    return pair;
	}

	/// <summary>
	/// Reads the Objects.
	/// </summary>
	private CadAttribute ReadObjects()
	{
	    CadAttribute fileToken = null;
	    EntityWithChildren dbObject, sub;
	    ObjectType type;
	    bool flag = true;
	    while (flag)
	    {
		if (fileToken == null)
		{
		    fileToken = ReadCodeValuePair();
		}
		if (fileToken == null || fileToken.Value == StringDecoder.DecodeString(312960628))
		{
		    flag = false;
		}
		else
		{
		    type = ObjectType.NONE;
		    try
		    {
			// A name that is not an ObjectType member becomes NONE instead of throwing. If
			// FindObject returns null for it, the object's pairs are skipped.
			type = (ObjectType)Enum.Parse(typeof(ObjectType), fileToken.Value);
		    }
		    catch (Exception)
		    {
			type = ObjectType.NONE;
		    }
		    dbObject = ClassRegistry.FindObject(type);
		    if (dbObject != null)
		    {
			fileToken = ReadEntity(dbObject, _tagReader);
			// Keeps refining through code 100 markers for as long as the registry knows the
			// subclass, copying the fields read so far each time. It stops at the first
			// unregistered marker, and that pair stays as the current token.
			while (fileToken.Code == 100)
			{
			    sub = ClassRegistry.FindNamedObject(fileToken.Value);
			    if (sub == null)
			    {
				break;
			    }
			    sub.CopyFrom(dbObject);
			    fileToken = ReadEntity(sub, _tagReader, fileToken.Value, CadGroupCode.Cad000);
			    dbObject = sub;
			}
			// Only the first DictionaryObject becomes the root; later dictionaries are still added
			// to _objects.
			if (_rootDictionary == null && dbObject is DictionaryObject)
			{
			    _rootDictionary = (DictionaryObject)dbObject;
			}
			if (dbObject is DwgLayoutRecord)
			{
			    DwgLayoutRecord layout = (DwgLayoutRecord)dbObject;
			    // Layouts are indexed by title and are also kept in _objects below.
			    _blockIndex.AddEntry(layout.GetTitle(), layout);
			}
			_objects.Add(dbObject);
		    }
		    else
		    {
			//Skip unknown objects
			fileToken = ReadCodeValuePair();
			while (fileToken.Attribute != CadGroupCode.Cad000)
			{
			    fileToken = ReadCodeValuePair();
			}
		    }
		}
	    }
	    return fileToken;
	}

	/// <summary>
	/// Reads the views.
	/// </summary>
	private void ReadViews(CadAttribute pair)
	{
	    if (GetViews() == null)
	    {
		SetViews(new DxfCodeList());
		pair = ReadCommonValues(_views.CadSymbolTableGroupCodes, pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961447))
		{
		    DxfCode view = new DxfCode();
		    pair = ReadEntity(view, _tagReader);
		    GetViews().Add(view);
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Parse tables
	/// </summary>
	private void ReadTables()
	{
	    CadAttribute fileToken;
	    do
	    {
		// Reads on until the section end value. Each table reader stops on its table-end pair, and
		// the loop then reads past it.
		fileToken = ReadCodeValuePair();
		string value = fileToken.Value;
		if (value != null)
		{
		    // Switching on length, and for five-character names on the fourth character, narrows
		    // the candidates before the exact compare. For example, a five-character name with 'I'
		    // at index 3 is compared only with the layer table name.
		    switch (value.Length)
		    {
			case 5:
			    switch (value[3])
			    {
				case 'E':
				    if (value == StringDecoder.DecodeString(312961525))
				    {
					ReadLineTypes(fileToken);
				    }
				    break;
				case 'I':
				    if (value == StringDecoder.DecodeString(312960550))
				    {
					ReadLayerTable(fileToken);
				    }
				    break;
				case 'P':
				    if (value == StringDecoder.DecodeString(312961417))
				    {
					ReadDimensionStyles(fileToken);
				    }
				    break;
				case 'L':
				    if (value == StringDecoder.DecodeString(312961447))
				    {
					ReadViews(fileToken);
				    }
				    break;
				case 'R':
				    if (value == StringDecoder.DecodeString(312961467))
				    {
					ReadUcsRecords(fileToken);
				    }
				    break;
			    }
			    break;
			case 8:
			    if (value == StringDecoder.DecodeString(312961506))
			    {
				ReadTextStyles(fileToken);
			    }
			    break;
			case 4:
			    if (value == StringDecoder.DecodeString(312961359))
			    {
				ReadVports(fileToken);
			    }
			    break;
			case 3:
			    if (value == StringDecoder.DecodeString(312961346))
			    {
				ReadApplications(fileToken);
			    }
			    break;
			case 12:
			    if (value == StringDecoder.DecodeString(312961487))
			    {
				ReadSymbolTables(fileToken);
			    }
			    break;
		    }
		}
	    } while (fileToken.Value != StringDecoder.DecodeString(312960628));
	}

	/// <summary>
	/// Reads the UCS records.
	/// </summary>
	private void ReadUcsRecords(CadAttribute pair)
	{
	    if (GetUcsRecords() == null)
	    {
		SetUcsRecords(new SymbolTableCollection());
		// Table-level values are read only on first creation; a later UCS table appends to the
		// same collection.
		pair = ReadCommonValues(GetUcsRecords().CadSymbolTableGroupCodes, pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961467))
		{
		    ViewRecord record = new ViewRecord();
		    pair = ReadEntity(record, _tagReader);
		    // Records with an empty name are dropped; continue goes round again on the pair
		    // ReadEntity already returned.
		    if (string.IsNullOrEmpty(record.Name.Value))
		    {
			continue;
		    }
		    _ucsRecords.Add(record);
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the view ports.
	/// </summary>
	private void ReadVports(CadAttribute pair)
	{
	    if (GetVports() == null)
	    {
		SetVports(new CadObjectList());
		pair = ReadCommonValues(GetVports().CadSymbolTableGroupCodes, pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961359))
		{
		    ViewportSettings viewPort = new ViewportSettings();
		    pair = ReadEntity(viewPort, _tagReader);
		    // Every viewport entry is kept, including duplicates.
		    _vports.Add(viewPort);
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the application ids.
	/// </summary>
	private void ReadApplications(CadAttribute pair)
	{
	    if (GetApplications() == null)
	    {
		SetApplications(new CadGroupCodeList());
		pair = ReadCommonValues(GetApplications().CadSymbolTableGroupCodes, pair);
	    }
	    bool skipReadingForward = true;
	    while (pair.Value != StringDecoder.DecodeString(312960570))
	    {
		skipReadingForward = true;
		if (pair.Value == StringDecoder.DecodeString(312961346))
		{
		    CadObject appId = new CadObject();
		    pair = ReadEntity(appId, _tagReader);
		    // Every application entry is kept, with no check for duplicate names.
		    GetApplications().Add(appId);
		    skipReadingForward = false;
		}
		if (skipReadingForward)
		{
		    pair = ReadCodeValuePair();
		}
	    }
	}

	/// <summary>
	/// Reads the auxiliary data objects.
	/// </summary>
	private void ReadAcdsData(CadAttribute pair)
	{
	    bool flag = true;
	    while (flag)
	    {
		// The incoming pair is the section name pair, so the first pass treats it like a record
		// name. If FindSchema returns null for it, pairs are skipped to the next code 0.
		if (pair == null)
		{
		    pair = ReadCodeValuePair();
		}
		if (pair == null || pair.Value == StringDecoder.DecodeString(312960628))
		{
		    flag = false;
		}
		else
		{
		    AcdsRecordKind type = AcdsRecordKind.NONE;
		    try
		    {
			// Names that are not AcdsRecordKind members become NONE instead of throwing.
			type = (AcdsRecordKind)Enum.Parse(typeof(AcdsRecordKind), pair.Value);
		    }
		    catch (Exception)
		    {
			type = AcdsRecordKind.NONE;
		    }
		    ObjectContainer dxfAcdsObj = ClassRegistry.FindSchema(type);
		    if (dxfAcdsObj != null)
		    {
			pair = ReadEntity(dxfAcdsObj, _tagReader);
			_auxiliaryObjects.Add(dxfAcdsObj);
		    }
		    else
		    {
			//Skip unknown objects
			pair = ReadCodeValuePair();
			while (pair.Attribute != CadGroupCode.Cad000)
			{
			    pair = ReadCodeValuePair();
			}
		    }
		}
	    }
	}

	private CadAttribute ReadEntity(DxfObject entity, IPaintSource reader)
	{
	    // Uses an empty value and Cad000 as the default settings passed to the context.
	    return ReadEntity(entity, reader, string.Empty, CadGroupCode.Cad000);
	}

	private CadAttribute ReadEntity(DxfObject entity, IPaintSource reader, string value, CadGroupCode code)
	{
	    hya context = new hya(reader, value, code);
	    // IsLegacyFormat is evaluated on every call, so the path taken depends on whatever header
	    // has been read by then.
	    if (IsLegacyFormat())
	    {
		entity.AcceptReader(context);
	    }
	    else
	    {
		entity.__nd0648ff5de115ffec6462e08(context);
	    }
	    // bnvn on the context yields the pair the read stopped on, which callers treat as the next
	    // unread pair.
	    return context.bnvn();
	}
	#endregion
}
