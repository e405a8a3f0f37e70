/*
 * Reads a CAD drawing from a stream, tag by tag, into collections grouped by section, which
 * callers fetch through the Get methods after ReadSections returns. The constructor only builds
 * the tag reader. ReadSections then walks the sections in file order and hands each one to a
 * parser that consumes tags up to that section's end marker. When all sections are read, it links
 * dimensions to their blocks and underlays to their definitions. All parsers share the one reader
 * and most hand on the tag where they stopped, so a tag that ends one item starts the next without
 * being read twice. Once the header is read, its version value decides the flag given to every
 * entity reader, and some header values change the code page used for all later text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Section collections stay null until their section is parsed. The exceptions are the layout,
/// ACDS, entity and object collections, which exist from construction, so their getters never
/// return null.
/// </summary>
internal sealed class CadDocumentReader2
{
    /// <summary>
    /// Folgende Daten der dxf Datei werden für die Arbeit benötigt
    /// </summary>
    private CadBlockDictionary _blockDictionary;
    /// <summary>
    /// Replaced with a new list each time a classes section is parsed.
    /// </summary>
    private CadClassList _classList;

    /// <summary>
    /// Each pass of the thumbnail parser builds a new image, so only the last one survives.
    /// </summary>
    private CadThumbnailImage _thumbnailImage;
    /// <summary>
    /// Keyed by application name; a later entry with the same name replaces an earlier one.
    /// </summary>
    private CadAppIdDictionary _tAppIdDictionary;
    private CadBlockRecordList _tBlockList;
    /// <summary>
    /// Keyed by style name; the first entry with a given name is kept and later ones are dropped.
    /// </summary>
    private CadDimensionDictionary _tDimensionDictionary;
    /// <summary>
    /// Null until ReadHeader runs; CheckCadVersion reads the version from it on every call, so the
    /// flag changes once the header is in.
    /// </summary>
    private CadHeader _header;
    private CadLayersList _tLayersList;
    private CadStylesList _tStylesList;
    private CadVportList _tVportList;
    private CadViewList _tViewList;
    private CadUcsList _tUcsList;
    /// <summary>
    /// Keys are lower-cased line type names, so names that differ only in case collapse into the
    /// first one read.
    /// </summary>
    private CadLineTypesDictionary _tLineTypesDictionary;
    /// <summary>
    /// Shared with the caller; ReadHeader may change its default code page while reading.
    /// </summary>
    private CodePageSettings _settings;
    /// <summary>
    /// The first dictionary object met in the objects section; later dictionaries only go into the
    /// object list.
    /// </summary>
    private CadDictionary _cadDictionary;
    /// <summary>
    /// Created in the constructor and filled by layout name during the objects section.
    /// </summary>
    private CadLayoutDictionary _layoutTable;
    private CadAcdsList _acdsList = new CadAcdsList();
    /// <summary>
    /// Holds top-level entities only, because CadObjectsAdd and SortParentChildren move owned
    /// entities into their parents' ChildObjects.
    /// </summary>
    private CadEntityList2 _cadObjects = new CadEntityList2();
    /// <summary>
    /// Every object read from the objects section, in file order, including the root dictionary and
    /// layouts.
    /// </summary>
    private CadObjectList _cadObjectsNOD = new CadObjectList();

    /// <summary>
    /// The single tag source for all parsers; its code page can change partway through the header
    /// and then applies to everything read after.
    /// </summary>
    private readonly ICadFileFormatInfo _cadStreamReader;

    /// <summary>
    /// Checked by Tagreader before each read, so a cancel stops parsing at the next tag with an
    /// OperationCanceledException.
    /// </summary>
    private CancellationToken disposalToken;

    /// <summary>
    /// Receives this reader as sender and the type name of an object the objects parser does not
    /// recognize.
    /// </summary>
    public delegate void UnknownObjectHandler(object sender, string value);

    /// <summary>
    /// Changed only through the add and remove methods, which update it without a lock.
    /// </summary>
    private UnknownObjectHandler _unknownObjectHandler;

    /// <summary>
    /// No tags are read here, so nothing is parsed until ReadSections is called.
    /// </summary>
    public CadDocumentReader2(System.IO.Stream filestream, CadFileFormat cadFileFormat, CodePageSettings settings, CancellationToken cancellationToken)
    {
        this._settings = settings;
        this._cadStreamReader = CadReadHelper.CreateReader(filestream, cadFileFormat, settings);

        this._cadStreamReader.Reset();
        this._layoutTable = new CadLayoutDictionary();

        SetCancellationToken(cancellationToken);
    }

    public CadBlockRecordList GetBlockRecords()
    {
        return this._tBlockList;
    }

    public CadAppIdDictionary GetAppIds()
    {
        return this._tAppIdDictionary;
    }

    public CadDimensionDictionary GetDimensionStyles()
    {
        return this._tDimensionDictionary;
    }

    public CadEntityList2 GetEntities()
    {
        return this._cadObjects;
    }

    public CadObjectList GetObjects()
    {
        return this._cadObjectsNOD;
    }

    public CadThumbnailImage GetThumbnail()
    {
        return this._thumbnailImage;
    }

    public CadLayersList GetLayers()
    {
        return this._tLayersList;
    }

    public CadStylesList GetStyles()
    {
        return this._tStylesList;
    }
    /// <summary>
    /// Setting a list before ReadSections makes the styles parser skip the table's own header tags
    /// and append its entries to this list.
    /// </summary>
    public void SetStyles(CadStylesList value)
    {
        this._tStylesList = value;
    }

    public CadBlockDictionary GetBlocks()
    {
        return this._blockDictionary;
    }

    public CadClassList GetClasses()
    {
        return this._classList;
    }

    public CadLineTypesDictionary GetLineTypes()
    {
        return this._tLineTypesDictionary;
    }
    /// <summary>
    /// A dictionary set before parsing is filled rather than replaced, and the table's own header
    /// tags are then not read into it.
    /// </summary>
    public void SetLineTypes(CadLineTypesDictionary value)
    {
        this._tLineTypesDictionary = value;
    }

    public CadVportList GetVports()
    {
        return this._tVportList;
    }
    /// <summary>
    /// A list set before parsing is appended to, and the viewport table's header tags are not read
    /// into it.
    /// </summary>
    public void SetVports(CadVportList value)
    {
        this._tVportList = value;
    }

    public CadViewList GetViews()
    {
        return this._tViewList;
    }
    /// <summary>
    /// As with the other setters, a list given before parsing receives the view entries, and its
    /// header tags stay unset.
    /// </summary>
    public void SetViews(CadViewList value)
    {
        this._tViewList = value;
    }

    public CadUcsList GetUcs()
    {
        return this._tUcsList;
    }
    /// <summary>
    /// A list given before parsing receives the UCS entries without its header being parsed.
    /// </summary>
    public void SetUcs(CadUcsList value)
    {
        this._tUcsList = value;
    }

    public CadAcdsList GetAcds()
    {
        return this._acdsList;
    }

    public CadDictionary GetRootDictionary()
    {
        return this._cadDictionary;
    }

    public CadLayoutDictionary GetLayouts()
    {
        return this._layoutTable;
    }

    public CancellationToken GetCancellationToken()
    {
        return this.disposalToken;
    }

    private void SetCancellationToken(CancellationToken value)
    {
        this.disposalToken = value;
    }

    #region Attributes

    /// <summary>
    /// Returns true before the header has been read or when it lacks ACADVER. Otherwise the first
    /// ACADVER parameter decides, and it must be a string parameter.
    /// </summary>
    private bool CheckCadVersion()
    {
        if (this._header != null
            && this._header.HeaderProperties.ContainsKey(CadHeaderAttribute.ACADVER))
        {
            return IsValidCadAcadver(((CadStringParameter)this._header.HeaderProperties[CadHeaderAttribute.ACADVER][0])
                .Value);
        }

        return true;
    }

    /// <summary>
    /// Drops the first two characters and compares the rest as an integer. A six-character value
    /// ending in 1009 gives 1009 &lt; 1012 and returns true; one ending in 1015 returns false. A
    /// remainder that is not a number throws CadException.
    /// </summary>
    private static bool IsValidCadAcadver(string acadver)
    {
        // substring 'AC'
        string stringCadVersion = acadver.Substring(2);
        int intCadVersion;
        if (!int.TryParse(stringCadVersion, out intCadVersion))
        {
            throw new CadException(ResourceStrings2.GetString(-923300458));
        }

        return intCadVersion < 1012;
    }

    /// <summary>
    /// Drives the whole parse; must be called once before the getters hold any section data.
    /// </summary>
    public void ReadSections()
    {
#pragma warning disable MA0018
        // The first tag is read without a cancellation check. The loop ends at one resource-string
        // marker, and only tags equal to a second marker start a section.
        for (var entityData = _cadStreamReader.GetVersion(); entityData.Value != ResourceStrings2.GetString(-923334657); entityData = Tagreader())
        {
            if (entityData.Value == ResourceStrings2.GetString(-923320075))
            {
                // The tag after the section start names the section. Enum.Parse throws for names
                // missing from CadSectionType, and defined names with no case fall to the
                // exception below.
                entityData = _cadStreamReader.GetVersion();

                var section = (CadSectionType)Enum.Parse(typeof(CadSectionType), entityData.Value);

                switch (section)
                {
                    case CadSectionType.HEADER:
                        // ReadHeader returns the tag that stopped it, and the loop's own read then
                        // moves past that tag. The other parsers leave entityData as the
                        // section-name tag.
                        entityData = ReadHeader();
                        break;
                    case CadSectionType.CLASSES:
                        this.ParseSectionClasses(entityData);
                        break;
                    case CadSectionType.TABLES:
                        this.ParseSectionTablesTables();
                        break;
                    case CadSectionType.BLOCKS:
                        this.ParseSectionBlocks(entityData);
                        break;
                    case CadSectionType.ENTITIES:
                        // Children are regrouped only once the whole entity section is in the
                        // list, since an owner must already be present when its child is checked.
                        ParseSectionEntities();
                        this.SortParentChildren();
                        break;
                    case CadSectionType.OBJECTS:
                        this.ParseSectionObjects();
                        // Runs once every object of the section has been read, so all entries it
                        // links are present.
                        this._cadObjectsNOD.LinkDictionaryVariables();
                        break;
                    case CadSectionType.THUMBNAILIMAGE:
                        this.ParseThumbnailImage();
                        break;
                    case CadSectionType.ACDSDATA:
                        this.ParseSectionAcds(entityData);
                        break;
                    default:
                        throw new CadException(ResourceStrings2.GetString(-923300490));
                }
            }
        }
        // Binding needs the blocks and objects from all sections, so it waits until the loop ends.
        this.BindDataAfterParsing();
#pragma warning restore MA0018
    }

    /// <summary>
    /// Relies on the blocks section having filled the dictionary; a dimension with an empty block
    /// name is left unbound.
    /// </summary>
    private void BindDimensionBlock(CadDimensionBase dimension)
    {
        if (!string.IsNullOrEmpty(dimension.BlockName))
        {
            dimension.foqq(this._blockDictionary[dimension.BlockName]);
        }
    }

    /// <summary>
    /// Add reference to underlayReference
    /// </summary>
    /// <param name="cadUnderlay"></param>
    private void AddReferenceToUnderlayReference(CadUnderlay cadUnderlay)
    {
        // Scans every object for each underlay, so the cost grows with objects times underlays.
        // When several definitions list the handle, the last one scanned wins.
        foreach (CadBaseObject cadObject in GetObjects())
        {
            if (cadObject is CadUnderlayDefinition cadUnderlayDefinition)
            {
                foreach (var data in cadUnderlayDefinition.ApplicationCodesContainer.Codes.Values)
                    foreach (var d in data)
                        foreach (var v in d.CodesList)
                            if (cadUnderlay.ObjectHandle == v.Value)
                            {
                                cadUnderlay.UnderlayPath = cadUnderlayDefinition.UnderlayPathAndFileName;
                                cadUnderlay.UnderlayName = cadUnderlayDefinition.UnderlayName;
                            }
            }
        }
    }

    /// <summary>
    /// Only top-level entities are visited, so dimensions or underlays already moved into a
    /// parent's ChildObjects are not bound.
    /// </summary>
    private void BindDataAfterParsing()
    {
        foreach (var entity in GetEntities())
        {
            if (entity is CadDimensionBase cadTextEntityBase)
            {
                BindDimensionBlock(cadTextEntityBase);
            }
            else if (entity is CadUnderlay underlayReference)
            {
                AddReferenceToUnderlayReference(underlayReference);
            }
        }
    }

    /// <summary>
    /// Filters top-level entities only and returns a new list on each call; no match gives an empty
    /// list.
    /// </summary>
    internal List<CadEntityBase> GetCadEntitiesByTypeName(CadEntityTypeName cet)
    {
        var result = new List<CadEntityBase>();
        foreach (var entity in GetEntities())
        {
            if (entity.TypeName == cet) result.Add(entity);
        }

        return result;
    }

    /// <summary>
    /// Returns a new list of the matching objects from the objects section, in file order.
    /// </summary>
    internal List<CadBaseObject> GetCadObjectsByTypeName(CadObjectTypeName cadObjectTypeName)
    {
        var result = new List<CadBaseObject>();
        foreach (var entity in GetObjects())
        {
            if (entity.TypeName == cadObjectTypeName) result.Add(entity);
        }

        return result;
    }

    internal CadHeader GetHeader()
    {
        return _header;
    }

#endregion
    #region Parsing

    /// <summary>
    /// Fills a new header from code 9 variable-name tags and the value tags after each. It stops at
    /// a resource-string end marker and returns that tag.
    /// </summary>
    internal CadCodeValue ReadHeader()
    {
        // Each flag marks that the next value tag read must be applied to the reader's code page;
        // the flag is then cleared.
        bool bSoftOwnerShaddow = false;
        bool bConverterCodePage = false;
        _header = new CadHeader();
        var cv = Tagreader();
        while (cv.Value != ResourceStrings2.GetString(-923320121))
        {
            // Tags other than variable names reaching this point are skipped.
            if (cv.Code == 9)
            {
                // A name matching one resource string is renamed to another before the lookup.
                if (cv.Value == ResourceStrings2.GetString(-923300544))
                {
                    cv.Value = ResourceStrings2.GetString(-923300513);
                }

                // These checks run on the raw name before the enum lookup, so they take effect
                // even when the name is not a CadHeaderAttribute.
                if (cv.Value.Contains(ResourceStrings2.GetString(-923320305))) bSoftOwnerShaddow = true;
                if (cv.Value.Contains(ResourceStrings2.GetString(-923320034))) bConverterCodePage = true;

                try
                {
                    // The first character of the name is dropped before matching it to
                    // CadHeaderAttribute. An unknown name throws, and the catch below skips to the
                    // next tag.
                    var tag = (CadHeaderAttribute)Enum.Parse(typeof(CadHeaderAttribute), cv.Value.Remove(0, 1));

                    if (tag == CadHeaderAttribute.CUSTOMPROPERTYTAG)
                    {
                        // ParseCustomHeader leaves the reader just past the property value, so one
                        // more tag is read before continuing.
                        ParseCustomHeader();
                        cv = Tagreader();
                    }
                    else
                    {
                        List<CadParameter> values = new List<CadParameter>();
                        // The list is registered before it is filled, so values already added stay
                        // in the header even if a later step throws.
                        _header.HeaderProperties.Add(tag, values);

                        bool endParam = false;

                        while (!endParam)
                        {
                            cv = Tagreader();

                            // A new variable name or a code 0 tag ends this variable. The tag is
                            // kept so the outer loop handles it without another read.
                            if (cv.Code == 9 || cv.Code == 0)
                            {
                                endParam = true;
                                break;
                            }

                            // The group code is cast straight to CadEntityAttribute to choose the
                            // parameter type.
                            CadParameter resultValue = CadParameterFactory.CreateParameter((CadEntityAttribute)cv.Code, cv);
                            values.Add(resultValue);
                            if (bConverterCodePage)
                            {
                                try
                                {
                                    // Two resource strings are stripped from the trimmed value
                                    // before it is parsed as a number. A value of 1021 gives
                                    // 1021.01 >= 1021 and switches the reader to UTF-8, while 1018
                                    // leaves the code page as it is. The 0.01 margin covers a
                                    // parsed value a hair below 1021.
                                    string value = cv.Value.Trim().Replace(ResourceStrings2.GetString(-923319584), string.Empty).Replace(ResourceStrings2.GetString(-923319561), string.Empty);
                                    double intValue = 0;
                                    if (double.TryParse(value, out intValue) && (intValue + 0.01) >= 1021)
                                        _cadStreamReader.SetCodePage(CodePages.Utf8);
                                }
                                catch
                                {
                                }

                                // Cleared whether or not the switch happened, so only the first
                                // value tag of that variable is checked.
                                bConverterCodePage = false;
                            }
                            if (bSoftOwnerShaddow)
                            {
                                // The value is mapped to a code page that becomes both the
                                // reader's and the shared settings' default for all later text.
                                var shaddow = CodePageMapper.ParseCodePage(cv.Value);
                                _cadStreamReader.SetCodePage(shaddow);
                                _settings.SetDefaultCodePage(shaddow);
                                bSoftOwnerShaddow = false;
                            }
                        }

                        if (values.Count == 2) // if Min/Max, add Z-value
                        {
                            if (tag == CadHeaderAttribute.EXTMAX || tag == CadHeaderAttribute.EXTMIN)
                            {
                                var pelvilia = new CadCodeValue(30, ResourceStrings2.GetString(-923320000));
                                // For EXTMAX or EXTMIN with only X and Y, a Z of 0.0 tagged as
                                // group 30 is appended. Any other variable with two values is left
                                // alone.
                                CadDoubleParameter cdp = new CadDoubleParameter(CadEntityAttribute.Cad030) { Value = 0.0d };
                                values.Add(cdp);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception for this variable, including a CadException from
                    // ParseCustomHeader, is swallowed so one bad variable does not stop the
                    // header. A cancellation caught here still escapes, because this read checks
                    // the token again.
                    cv = Tagreader();
                }
            }
            else
            {
                cv = Tagreader();
            }
        }

        // The end-marker tag; ReadSections reads past it.
        return cv;
    }

    /// <summary>
    /// Combines the handler with a snapshot of the field and stores the result only if the field
    /// still holds that snapshot. If another thread changed it in between, the loop retries with
    /// the newer value.
    /// </summary>
    internal void AddUnknownObjectHandler(UnknownObjectHandler value)
    {
        UnknownObjectHandler handler = _unknownObjectHandler;
        UnknownObjectHandler previous;
        do
        {
            previous = handler;
            UnknownObjectHandler updated = (UnknownObjectHandler)Delegate.Combine(previous, value);
            handler = System.Threading.Interlocked.CompareExchange(ref _unknownObjectHandler, updated, previous);
        }
        while (handler != previous);
    }

    /// <summary>
    /// Same retry pattern as the add method. Delegate.Remove takes out the last matching occurrence
    /// and returns the list unchanged when the handler is absent.
    /// </summary>
    internal void RemoveUnknownObjectHandler(UnknownObjectHandler value)
    {
        UnknownObjectHandler handler = _unknownObjectHandler;
        UnknownObjectHandler previous;
        do
        {
            previous = handler;
            UnknownObjectHandler updated = (UnknownObjectHandler)Delegate.Remove(previous, value);
            handler = System.Threading.Interlocked.CompareExchange(ref _unknownObjectHandler, updated, previous);
        }
        while (handler != previous);
    }

    /// <summary>
    /// Expects three tags in a row: the property name, a tag whose name minus its first character
    /// must be CUSTOMPROPERTY, and the value. Anything else throws, which ReadHeader catches.
    /// </summary>
    private void ParseCustomHeader()
    {
        string customPropTag = this.Tagreader().Value;
        CadCodeValue tag = this.Tagreader();
        if ((CadHeaderAttribute)Enum.Parse(typeof(CadHeaderAttribute), tag.Value.Remove(0, 1)) != CadHeaderAttribute.CUSTOMPROPERTY)
        {
            throw new CadException(ResourceStrings2.GetString(-923300562) + tag.Value);
        }

        tag = this.Tagreader();
        string customPropValue = tag.Value;

        this._header.foxi().Add(customPropTag, customPropValue);
    }

    /// <summary>
    /// Most reads go through here, so cancellation is checked once per tag.
    /// </summary>
    private CadCodeValue Tagreader()
    {
        this.GetCancellationToken().ThrowIfCancellationRequested();
        return _cadStreamReader.GetVersion();
    }

    /// <summary>
    /// Parses the table's own header only on its first occurrence, then reads entries until the
    /// table-end marker.
    /// </summary>
    private void ParseSectionTablesAppId(CadCodeValue getTag)
    {
        if (_tAppIdDictionary == null)
        {
            _tAppIdDictionary = new CadAppIdDictionary();

            // The symbol-table header runs up to the first code 0 tag, which the loop then tests
            // as an entry marker or the table end.
            getTag = ParseSectionTablesSymbolContent(_tAppIdDictionary.CadSymbolTableGroupCodes, getTag);
        }

        bool getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315498))
            {
                var cadAppIdObject = new CadAppIdTableObject();

                // ReadCodeValue returns the tag after the entry, so getNext is cleared to avoid
                // skipping that tag.
                getTag = CadReadHelper.ReadCodeValue(cadAppIdObject, this._cadStreamReader, CheckCadVersion());

                if (!string.IsNullOrEmpty(cadAppIdObject.AppName))
                {
                    // A later entry with the same name replaces the earlier one; entries without a
                    // name are dropped.
                    if (_tAppIdDictionary.ContainsKey(cadAppIdObject.AppName))
                    {
                        _tAppIdDictionary[cadAppIdObject.AppName] = cadAppIdObject;
                    }
                    else
                    {
                        _tAppIdDictionary.Add(cadAppIdObject.AppName, cadAppIdObject);
                    }
                }

                getNext = false;
            }
            if (getNext) getTag = Tagreader();

        }
    }

    /// <summary>
    /// Block records are stored in file order with no name check, so duplicates are kept.
    /// </summary>
    private void ParseSectionTablesBlockId(CadCodeValue getTag)
    {
        if (_tBlockList == null)
        {
            _tBlockList = new CadBlockRecordList();

            getTag = ParseSectionTablesSymbolContent(_tBlockList.CadSymbolTableGroupCodes, getTag);
        }

        bool getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315645))
            {
                var cadBlockIdObject = new CadBlockTableObject();

                getTag = CadReadHelper.ReadCodeValue(cadBlockIdObject, this._cadStreamReader, CheckCadVersion());
                _tBlockList.Add(cadBlockIdObject);

                getNext = false;
            }

            if(getNext) getTag = Tagreader();
        }
    }

    /// <summary>
    /// Pendant zu <see cref="ParseSectionEntities()"/>
    /// </summary>
    /// <param name="getTag"></param>
    internal void ParseSectionBlocks(CadCodeValue getTag)
    {
        _blockDictionary = new CadBlockDictionary();

        while (getTag.Value != ResourceStrings2.GetString(-923320121))
        {
            if (getTag.Value == ResourceStrings2.GetString(-923320099))
            {
                var data = new CadBlockEntity();

                // The tag after the block marker starts the wrapping reader that the block reads
                // its tags through.
                getTag = Tagreader();

                var tagCodeValue = new CadBlockEntityReader(_cadStreamReader, getTag);
                data.__n832b2ed14da4542e2b11e22b(tagCodeValue, this.CheckCadVersion());
                // CurrentCode gives the tag where the block stopped; it is reused rather than read
                // again.
                getTag = tagCodeValue.CurrentCode();

                if (!this._blockDictionary.ContainsKey(data.Name))
                {
                    this._blockDictionary.Add(data.Name, data);
                }
            }
            else
            {
                getTag = Tagreader();
            }
        }
    }

    /// <summary>
    /// Each pass builds a new image from the current tag, and Pending gives the tag after it. If
    /// the section holds more than one image, only the last survives.
    /// </summary>
    private void ParseThumbnailImage()
    {
        var thumbnailSection = Tagreader();
        while (thumbnailSection.Value != ResourceStrings2.GetString(-923320121))
        {
            // Setting Pictureobject
            this._thumbnailImage = new CadThumbnailImage();

            var tagReader = new ThumbnailAttributeReader(this._cadStreamReader, thumbnailSection);
            _thumbnailImage.__n832b2ed14da4542e2b11e22b(tagReader, this.CheckCadVersion());
            thumbnailSection = tagReader.Pending();
        }
    }

    private void ParseSectionClasses(CadCodeValue getTag)
    {
        this._classList = new CadClassList();

        // The tag passed in is overwritten by a fresh read, so the section-name tag is never
        // examined.
        getTag = Tagreader();
        while (getTag.Value != ResourceStrings2.GetString(-923320121))
        {
            if (getTag.Value == ResourceStrings2.GetString(-923320281))
            {
                var data = new CadClassEntity();

                var tagReader = new ClassEntityReader(this._cadStreamReader, getTag);
                data.__n832b2ed14da4542e2b11e22b(tagReader, this.CheckCadVersion());

                // GetLastValue is the tag where the class entry stopped, which the loop tests next
                // without another read.
                getTag = tagReader.GetLastValue();
                this._classList.Add(data);
            }
            else
            {
                getTag = Tagreader();
            }
        }
    }

    /// <summary>
    /// Follows the same table pattern, but keys by style name and keeps the first occurrence.
    /// </summary>
    private void ParseSectionTablesDimension(CadCodeValue getTag)
    {
        if (this._tDimensionDictionary == null)
        {
            this._tDimensionDictionary = new CadDimensionDictionary();

            getTag = ParseSectionTablesSymbolContent(_tDimensionDictionary.CadSymbolTableGroupCodes, getTag);
        }

        var getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315659))
            {
                var cadDimensionStyleObject = new CadDimensionStyleTable();

                getTag = CadReadHelper.ReadCodeValue(cadDimensionStyleObject, this._cadStreamReader, CheckCadVersion());

                // An unnamed style is dropped. continue still tests the tag ReadCodeValue returned
                // before any new read.
                if (string.IsNullOrEmpty(cadDimensionStyleObject.StyleName)) continue;

                if (!this._tDimensionDictionary.ContainsKey(cadDimensionStyleObject.StyleName))
                {
                    this._tDimensionDictionary.Add(cadDimensionStyleObject.StyleName, cadDimensionStyleObject);
                }

                getNext = false;
            }

            if (getNext) getTag = Tagreader();
        }
    }

    /// <summary>
    /// Reads entities until the section end marker. ReadEntity moves cadCodeValue by ref to the tag
    /// after the entity, so a non-null tag is not read again.
    /// </summary>
    private void ParseSectionEntities()
    {
        CadCodeValue cadCodeValue = null;
        var parsing = true;
        while (parsing)
        {
            if (cadCodeValue == null) cadCodeValue = this.Tagreader();
            if (cadCodeValue == null || cadCodeValue.Value == ResourceStrings2.GetString(-923320121)) parsing = false;
            else
            {
                var cadEntityBase = CadReadHelper.ReadEntity(this._cadStreamReader, ref cadCodeValue, this.CheckCadVersion(), false);
                if (cadEntityBase != null)
                {
                    this.CadObjectsAdd(cadEntityBase);
                }
                else
                {
                    // An unrecognized entity is skipped by reading until the next attribute-0 tag,
                    // which then starts the next pass.
                    cadCodeValue = this.Tagreader();
                    for (; cadCodeValue.Attribute != 0; cadCodeValue = this.Tagreader()) ;
                }
            }
        }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, with the binary reader every vertex, and every
    /// SEQEND without a soft owner, goes into the ChildObjects of the last top-level entity. This
    /// relies on an entity already being in the list. All else is added at top level.
    /// </summary>
    private void CadObjectsAdd(CadEntityBase newEntity)
    {
        if (this._cadStreamReader is CadBinaryCodeReader && 
            (newEntity is CadVertexBase || newEntity is CadSeqend && newEntity.SoftOwner == null))
        {
            _cadObjects[_cadObjects.Count - 1].ChildObjects.Add(newEntity);
        }
        else
        {
            this._cadObjects.Add(newEntity);
        }
    }

    /// <summary>
    /// The header loop here starts one tag past the one passed in. It forwards code 102 groups with
    /// the latest code 100 value as the group name. Any other tag goes to
    /// ParseSectionTablesSymbolContent, which reads on to the first code 0 tag.
    /// </summary>
    private void ParseSectionTablesLayer(CadCodeValue getTag)
    {
        if (this._tLayersList == null)
        {
            this._tLayersList = new CadLayersList();

            getTag = Tagreader();
            var appGroup = string.Empty;
            while (getTag.Attribute != 0)
            {
                if (getTag.Attribute == CadEntityAttribute.Cad100)
                {
                    appGroup = getTag.Value;
                }
                if (getTag.Attribute == CadEntityAttribute.Cad102)
                {
                    getTag = _tLayersList.ApplicationCodesContainer.fojs(this._cadStreamReader, getTag, appGroup);
                }
                else
                    getTag = ParseSectionTablesSymbolContent(this._tLayersList.CadSymbolTableGroupCodes, getTag);
            }
        }

        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            if (getTag.Value == ResourceStrings2.GetString(-923315688))
            {
                var data = new CadLayerTable();
                getTag = CadReadHelper.ReadCodeValue(data, this._cadStreamReader, CheckCadVersion());
                // Layers without a name are dropped; named duplicates are all kept in file order.
                if (!string.IsNullOrEmpty(data.Name))
                {
                    this._tLayersList.Add(data);
                }

            }
            else
            {
                getTag = this.Tagreader();
            }
        }
    }

    private void ParseSectionTablesLType(CadCodeValue getTag)
    {
        if (this._tLineTypesDictionary == null)
        {
            this._tLineTypesDictionary = new CadLineTypesDictionary();

            getTag = ParseSectionTablesSymbolContent(this._tLineTypesDictionary.CadSymbolTableGroupCodes, getTag);
        }

        var getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315263))
            {
                var lType = new CadLineTypeTableObject();
                getTag = CadReadHelper.ReadCodeValue(lType, this._cadStreamReader, CheckCadVersion());

                if (string.IsNullOrEmpty(lType.Name)) continue;

                // Keys are lower-cased, so Dash and DASH map to one entry and the first one read
                // wins.
                if (!this._tLineTypesDictionary.ContainsKey(lType.Name.ToLower()))
                {
                    this._tLineTypesDictionary.Add(lType.Name.ToLower(), lType);
                }

                getNext = false;
            }

            if (getNext) getTag = Tagreader();
        }
    }

    /// <summary>
    /// Reads the table's own header tags up to the first code 0 tag and returns that tag. Code 5
    /// sets the handle after Init, 330 and 360 set the owners, 70 sets the entry count, and 102
    /// groups go to the application codes container.
    /// </summary>
    internal CadCodeValue ParseSectionTablesSymbolContent(CadSymbolTableGroupCodes symbolTableData, CadCodeValue getTag)
    {
        while (getTag.Attribute != 0)
        {
            switch (getTag.Attribute)
            {
                case CadEntityAttribute.Cad005:
                    symbolTableData.Init();
                    symbolTableData.ObjectHandle = getTag.GetStringValue();
                    getTag = Tagreader();
                    break;
                case CadEntityAttribute.Cad330:
                    symbolTableData.SoftOwner = getTag.GetStringValue();
                    getTag = Tagreader();
                    break;
                case CadEntityAttribute.Cad360:
                    symbolTableData.HardOwner = getTag.GetStringValue();
                    getTag = Tagreader();
                    break;
                case CadEntityAttribute.Cad070:
                    symbolTableData.MaxTableEntriesCount = getTag.GetShortValue();
                    getTag = Tagreader();
                    break;
                case CadEntityAttribute.Cad102:
                    getTag = symbolTableData.ApplicationCodesContainer.fojs(this._cadStreamReader, getTag, string.Empty);
                    break;
                case CadEntityAttribute.Cad100:
                    var subClass = getTag.GetStringValue();
                    // One subclass value is skipped. Any other subclass is recorded, and every tag
                    // after it up to the next code 0 is kept as a table parameter.
                    if (subClass == ResourceStrings2.GetString(-923315607))
                    {
                        getTag = Tagreader();
                    }
                    else
                    {
                        symbolTableData.SubClass = subClass;
                        getTag = Tagreader();
                        while (getTag.Attribute != 0)
                        {
                            symbolTableData.SymbolTableParameters.Add(getTag);
                            getTag = Tagreader();
                        }
                    }
                    break;
                default:
                    getTag = Tagreader();
                    break;
            }
        }

        return getTag;
    }

    /// <summary>
    /// Returns the section end tag, which ReadSections does not use.
    /// </summary>
    private CadCodeValue ParseSectionObjects()
    {
        CadCodeValue getCodeValue = null;
        var parsing = true;

        while (parsing)
        {
            if (getCodeValue == null) getCodeValue = this.Tagreader();
            if (getCodeValue == null || getCodeValue.Value == ResourceStrings2.GetString(-923320121)) parsing = false;
            else
            {
                var cadObjectTypeName = CadObjectTypeName.NONE;
                // Names not in CadObjectTypeName are reported to the handlers and then looked up
                // as NONE.
                if (!Enum.IsDefined(typeof(CadObjectTypeName), getCodeValue.Value))
                {
                    // The ?. reads the field once, so a handler removed on another thread cannot
                    // lead to a null call here.
                    _unknownObjectHandler?.Invoke(this, getCodeValue.Value);
                }
                else
                {
                    cadObjectTypeName = (CadObjectTypeName)Enum.Parse(typeof(CadObjectTypeName), getCodeValue.Value);
                }

                // A null result skips the object's tags up to the next code 0 tag.
                var cadObject = CadObjectRegistry.dupq(cadObjectTypeName);

                if (cadObject != null)
                {
                    getCodeValue = CadReadHelper.ReadCodeValue(cadObject, this._cadStreamReader, this.CheckCadVersion());
                    // While the tag after the read is a code 100 marker that dupv maps to an
                    // object, that object copies the data read so far and keeps reading from the
                    // subclass name. A base object followed by two known markers is thus replaced
                    // twice, and the most specific one is stored.
                    while (getCodeValue.Code == 100)
                    {
                        var cadObjectExtended = CadObjectRegistry.dupv(getCodeValue.Value);
                        if (cadObjectExtended == null) break;

                        cadObjectExtended.CopyFrom(cadObject);
                        getCodeValue = CadReadHelper.ReadCodeValue(cadObjectExtended, this._cadStreamReader, getCodeValue.Value, CadEntityAttribute.Cad000, this.CheckCadVersion());

                        cadObject = cadObjectExtended;
                    }

                    // Only the first dictionary met becomes the root.
                    if (this._cadDictionary == null && cadObject is CadDictionary)
                    {
                        this._cadDictionary = (CadDictionary)cadObject;
                    }

                    if (cadObject is CadLayout layoutObject)
                    {
                        _layoutTable.fnod(layoutObject.LayoutName, layoutObject);
                    }

                    this._cadObjectsNOD.Add(cadObject);
                }
                else
                {
                    getCodeValue = this.Tagreader();
                    for (; getCodeValue.Attribute != 0; getCodeValue = this.Tagreader()) ;
                }
            }
        }

        return getCodeValue;
    }

    /// <summary>
    /// Styles are appended in file order with no name check.
    /// </summary>
    private void ParseSectionTablesStyle(CadCodeValue getTag)
    {
        if (GetStyles() == null)
        {
            SetStyles(new CadStylesList());
            getTag = ParseSectionTablesSymbolContent(_tStylesList.CadSymbolTableGroupCodes, getTag);
        }

        bool bGetNextTag = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            bGetNextTag = true;
            if (getTag.Value == ResourceStrings2.GetString(-923315273))
            {
                var cadStyleTableObject = new CadStyleTableObject();
                getTag = CadReadHelper.ReadCodeValue(cadStyleTableObject, this._cadStreamReader, CheckCadVersion());

                GetStyles().Add(cadStyleTableObject);
                bGetNextTag = false;
            }

            if (bGetNextTag)
            {
                getTag = Tagreader();
            }
        }
    }

    /// <summary>
    /// Reads tags until the section end marker. Each table name is matched by hash and then by
    /// exact string compare, so a hash collision cannot call the wrong parser. Tags matching no
    /// case are skipped.
    /// </summary>
    private void ParseSectionTablesTables()
    {
        CadCodeValue getTag;
        do
        {
            getTag = Tagreader();
            string value = getTag.Value;
            switch (HashHelper3.ComputeHash(value))
            {
                case 1082648046:
                    if (value == ResourceStrings2.GetString(-923315645))
                    {
                        this.ParseSectionTablesBlockId(getTag);
                    }
                    break;
                case 2129823674:
                    if (value == ResourceStrings2.GetString(-923315335))
                    {
                        this.ParseSectionTablesVPort(getTag);
                    }
                    break;
                case 79311850:
                    if (value == ResourceStrings2.GetString(-923315659))
                    {
                        this.ParseSectionTablesDimension(getTag);
                    }
                    break;
                case 2291425838:
                    if (value == ResourceStrings2.GetString(-923315300))
                    {
                        this.ParseSectionTablesUcs(getTag);
                    }
                    break;
                case 1450621046:
                    if (value == ResourceStrings2.GetString(-923315273))
                    {
                        this.ParseSectionTablesStyle(getTag);
                    }
                    break;
                case 1911194326:
                    if (value == ResourceStrings2.GetString(-923315688))
                    {
                        this.ParseSectionTablesLayer(getTag);
                    }
                    break;
                case 429297080:
                    if (value == ResourceStrings2.GetString(-923315409))
                    {
                        this.ParseSectionTablesView(getTag);
                    }
                    break;
                case 2535129665u:
                    if (value == ResourceStrings2.GetString(-923315498))
                    {
                        this.ParseSectionTablesAppId(getTag);
                    }
                    break;
                case 2889619955u:
                    if (value == ResourceStrings2.GetString(-923315263))
                    {
                        this.ParseSectionTablesLType(getTag);
                    }
                    break;
            }
        }
        while (getTag.Value != ResourceStrings2.GetString(-923320121));
    }
    private void ParseSectionTablesVPort(CadCodeValue getTag)
    {
        if (this.GetVports() == null)
        {
            this.SetVports(new CadVportList());

            getTag = ParseSectionTablesSymbolContent(this.GetVports().CadSymbolTableGroupCodes, getTag);
        }

        bool getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315335))
            {
                var cadVportTable = new CadVportTableObject();
                getTag = CadReadHelper.ReadCodeValue(cadVportTable, this._cadStreamReader, CheckCadVersion());

                // Unnamed viewports are dropped without an extra read; named duplicates are kept.
                if (string.IsNullOrEmpty(cadVportTable.Name)) continue;

                this._tVportList.Add(cadVportTable);
                getNext = false;
            }

            if (getNext) getTag = Tagreader();
        }
    }

    private void ParseSectionTablesView(CadCodeValue getTag)
    {
        if (this.GetViews() == null)
        {
            this.SetViews(new CadViewList());

            getTag = ParseSectionTablesSymbolContent(this.GetViews().CadSymbolTableGroupCodes, getTag);
        }

        bool getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315409))
            {
                var cadViewTable = new CadViewTableObject();
                getTag = CadReadHelper.ReadCodeValue(cadViewTable, this._cadStreamReader, CheckCadVersion());

                // Views are appended in file order with no name check.
                this._tViewList.Add(cadViewTable);
                getNext = false;
            }

            if (getNext) getTag = Tagreader();
        }
    }

    private void ParseSectionTablesUcs(CadCodeValue getTag)
    {
        if (this.GetUcs() == null)
        {
            this.SetUcs(new CadUcsList());

            getTag = ParseSectionTablesSymbolContent(this.GetUcs().CadSymbolTableGroupCodes, getTag);
        }

        bool getNext = true;
        while (getTag.Value != ResourceStrings2.GetString(-923315582))
        {
            getNext = true;

            if (getTag.Value == ResourceStrings2.GetString(-923315300))
            {
                var cadUcsTable = new CadUcsTableObject();
                getTag = CadReadHelper.ReadCodeValue(cadUcsTable, this._cadStreamReader, CheckCadVersion());

                // UCS entries are appended in file order with no name check.
                this.GetUcs().Add(cadUcsTable);
                getNext = false;
            }

            if (getNext) getTag = Tagreader();
        }
    }


    /// <summary>
    /// The first pass works on the tag passed in, which is the section-name tag from ReadSections,
    /// rather than on a fresh read.
    /// </summary>
    private void ParseSectionAcds(CadCodeValue getCodeValue)
    {
        var parsing = true;
        while (parsing)
        {
            if (getCodeValue == null) getCodeValue = this.Tagreader();
            if (getCodeValue == null || getCodeValue.Value == ResourceStrings2.GetString(-923320121)) parsing = false;
            else
            {
                var acdsType = CadAcdsTypeName.NONE;

                // Names that Enum.Parse rejects fall back to NONE instead of throwing.
                try
                {
                    acdsType = (CadAcdsTypeName)Enum.Parse(typeof(CadAcdsTypeName), getCodeValue.Value);
                }
                catch (Exception)
                {
                    acdsType = CadAcdsTypeName.NONE;
                }

                // A null result skips the record up to the next code 0 tag.
                CadBaseAcds acdsObject = CadObjectRegistry.dupq(acdsType);

                if (acdsObject != null)
                {
                    getCodeValue = CadReadHelper.ReadCodeValue(acdsObject, this._cadStreamReader, this.CheckCadVersion());
                    this._acdsList.Add(acdsObject);
                }
                else
                {
                    getCodeValue = this.Tagreader();
                    for (; getCodeValue.Attribute != 0; getCodeValue = this.Tagreader()) ;
                }
            }
        }
    }

    /// <summary>
    /// Moves each entity with a soft owner into its owner's ChildObjects when the owner appeared
    /// earlier and itself has a soft owner; handles are compared lower-cased. Example: [A owned by
    /// X, B owned by A] leaves [A] with B as its child, since X is not in the map.
    /// </summary>
    private void SortParentChildren()
    {
        var dictionary = new Dictionary<string, CadEntityBase>();
        for (int i = 0; i < this._cadObjects.Count; i++)
        {
            CadEntityBase obj = this._cadObjects[i];

            // Entities without a soft owner are never put in the map, so they cannot act as owners
            // here.
            if (!String.IsNullOrEmpty(obj.SoftOwner))
            {
                if (!dictionary.ContainsKey(obj.ObjectHandle))
                {
                    dictionary.Add(obj.ObjectHandle.ToLower(), obj);
                }

                if (dictionary.ContainsKey(obj.SoftOwner.ToLower()))
                {
                    dictionary[obj.SoftOwner.ToLower()].ChildObjects.Add(obj);
                    // Removal shifts the rest left, so i is stepped back to check the entity that
                    // moved into this slot.
                    this._cadObjects.RemoveAt(i);
                    i--;
                }
            }
        }

        dictionary.Clear();
    }
#endregion

}
