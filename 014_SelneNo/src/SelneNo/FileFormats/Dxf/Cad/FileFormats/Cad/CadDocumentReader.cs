/*
 * Reads a DXF group stream section by section into typed collections kept in this reader's fields.
 * ReadAllSections walks the groups supplied by the reader that ReaderFactory builds. On each
 * section-start group it parses the next group's value as a CadSectionType and hands off to that
 * section's reader. Each section reader pulls groups through ReadNext until its terminating
 * string, leaving the stream just past it. The header is read into a CadHeader whose version
 * variable decides, through IsLegacyVersion, whether later records are read by AcceptSecondary or
 * AcceptPrimary. Entities and objects are linked to parents or owners after their sections, and a
 * final pass binds dimensions to blocks and entities to underlay definitions.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
    /// <summary>
    /// Reader for the sections of a DXF drawing
    /// </summary>
    [LabelAttribute]
    internal sealed class CadDocumentReader
    {
        /// <summary>
        /// stream reader (groups of enties that abstracts worl with stream of strings)
        /// </summary>
        private readonly IPageContainer reader;
        /// <summary>
        /// Holds CadBlocks
        /// </summary>
        private NameIndexedDictionary blocks;
        /// <summary>
        /// Holds CadClasses
        /// </summary>
        private DbnList classes;
        /// <summary>
        /// Holds thumbnail image
        /// </summary>
        private CadThumbnailSection thumbnail;
        /// <summary>
        /// Records of the table read by ReadTables, keyed by GetLayerName2; a later record with a
        /// name already present replaces the earlier one.
        /// </summary>
        private NamedTableDictionary tables;
        /// <summary>
        /// Records of the table read by ReadLayers, in file order with no de-duplication; null
        /// until that table is met.
        /// </summary>
        private NamedItemCollection layers;
        /// <summary>
        /// Holds TextStyles
        /// </summary>
        private ObjectDictionary textStyles;
        /// <summary>
        /// Holds header
        /// </summary>
        private CadHeader header;
        /// <summary>
        /// Created by ReadAppIds as a TagCreatingProvider; only records with a non-empty name are
        /// added.
        /// </summary>
        private NamedItemList appIds;
        /// <summary>
        /// Filled by ReadViews; null until that table is met or SetViews supplies a collection.
        /// </summary>
        private ItemCollection4 views;
        /// <summary>
        /// Filled by ReadUcsList; records whose GetHandleC value is empty are not added.
        /// </summary>
        private PropertyList ucsList;
        /// <summary>
        /// Holds CadViewPorts
        /// </summary>
        private ItemList5 viewports;
        /// <summary>
        /// Filled by ReadDimStyles in file order.
        /// </summary>
        private ItemCollection7 dimStyles;
        /// <summary>
        /// Keyed by the lower-cased type name, so names that differ only in case share one entry
        /// and the first record read is kept.
        /// </summary>
        private NamedValueDictionary lineTypes;
        /// <summary>
        /// Options given by the caller; ReadHeaderSection writes the code page parsed from the
        /// header into them through SetSecondary.
        /// </summary>
        private ChannelSettings options;
        /// <summary>
        /// The first DictionaryObject met in the OBJECTS section; later dictionaries go only into
        /// the objects list.
        /// </summary>
        private DictionaryObject rootObject;
        /// <summary>
        /// Layout objects indexed by layout name, created in the constructor so it is not null
        /// before reading.
        /// </summary>
        private NamedItemDictionary objectHandles;
        /// <summary>
        /// Every object from the OBJECTS section that has a registered handler, stored after its
        /// subclass chain has been resolved.
        /// </summary>
        private readonly EntityList2 objects = new EntityList2();
        /// <summary>
        /// Top-level entities; BuildHierarchy moves entities that belong to another entity out of
        /// this list and into that entity's children.
        /// </summary>
        private readonly OgList entities = new OgList();
        /// <summary>
        /// Items from the ACDSDATA section whose type has a registered handler.
        /// </summary>
        private readonly ObjectList2 acdsData = new ObjectList2();

        /// <summary>
        /// Init DxfParser
        /// </summary>
        /// <param name="sourceStream">input data stream</param>
        public CadDocumentReader(Stream sourceStream, DumpFormat eldeTix, ChannelSettings imageOptions)
        {
            // Kept so ReadHeaderSection can record the code page it finds in the header.
            this.options = imageOptions;
            // The factory builds the group reader from the stream, the format and the options;
            // every later read goes through this one reader via ReadNext.
            this.reader = ReaderFactory.CreateReader(sourceStream, eldeTix, imageOptions);
            this.reader.Clear();
            this.objectHandles = new NamedItemDictionary();
        }

        /// <summary>
        /// Null until ReadAllSections has read the matching table; the same holds for the other
        /// table getters below.
        /// </summary>
        public NamedItemCollection GetLayers()
        {
            return this.layers;
        }

        public NamedTableDictionary GetTables()
        {
            return this.tables;
        }

        /// <summary>
        /// Text styles keyed by style name; the first style read under a name is kept.
        /// </summary>
        public ObjectDictionary GetTextStyles()
        {
            return this.textStyles;
        }

        /// <summary>
        /// Holds only top-level entities once BuildHierarchy has run; children are reachable only
        /// through their parents.
        /// </summary>
        public OgList GetEntities()
        {
            return this.entities;
        }

        public EntityList2 GetObjects()
        {
            return this.objects;
        }

        /// <summary>
        /// Holds the last thumbnail read, or null when the drawing has none.
        /// </summary>
        public CadThumbnailSection GetThumbnail()
        {
            return this.thumbnail;
        }

        public NamedItemList GetAppIds()
        {
            return this.appIds;
        }

        public ItemCollection4 GetViews()
        {
            return this.views;
        }

        /// <summary>
        /// Setting a non-null collection before reading makes ReadViews skip the table header and
        /// append records to it; SetLineTypes, SetUcsList, SetViewports and SetDimStyles act the
        /// same on their tables.
        /// </summary>
        public void SetViews(ItemCollection4 cadUcs)
        {
            this.views = cadUcs;
        }

        /// <summary>
        /// Replaced on each BLOCKS section; within one section the first block of a name is kept.
        /// </summary>
        public NameIndexedDictionary GetBlocks()
        {
            return this.blocks;
        }

        /// <summary>
        /// Classes in file order; null until the CLASSES section is read.
        /// </summary>
        public DbnList GetClasses()
        {
            return this.classes;
        }

        public NamedValueDictionary GetLineTypes()
        {
            return this.lineTypes;
        }

        public void SetLineTypes(NamedValueDictionary eldeTixDefObject)
        {
            this.lineTypes = eldeTixDefObject;
        }

        public PropertyList GetUcsList()
        {
            return this.ucsList;
        }

        public void SetUcsList(PropertyList cadViews)
        {
            this.ucsList = cadViews;
        }

        public ItemList5 GetViewports()
        {
            return this.viewports;
        }

        public void SetViewports(ItemList5 cadViewPorts)
        {
            this.viewports = cadViewPorts;
        }

        public ItemCollection7 GetDimStyles()
        {
            return this.dimStyles;
        }

        public void SetDimStyles(ItemCollection7 cadVPorts)
        {
            this.dimStyles = cadVPorts;
        }

        public ObjectList2 GetAcdsData()
        {
            return this.acdsData;
        }

        /// <summary>
        /// Null when the OBJECTS section holds no DictionaryObject or has not been read.
        /// </summary>
        public DictionaryObject GetRootObject()
        {
            return this.rootObject;
        }

        /// <summary>
        /// Created in the constructor and filled only from Layout objects, keyed by layout name.
        /// </summary>
        public NamedItemDictionary GetObjectHandles()
        {
            return this.objectHandles;
        }

        /// <summary>
        /// Check current dwg version 
        /// </summary>
        /// <returns>true if current version earlier 2013, else false</returns>
        private bool IsLegacyVersion()
        {
            // Legacy is the default: the result is false only when the header exists, holds the
            // version variable and its first value is not a legacy string, so every section read
            // before HEADER, and any drawing without that variable, uses the legacy path.
            if (header != null && this.header.GetHeaderVariables().ContainsKey(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER) && !CadDocumentReader.IsLegacyVersionString(((CadStringEntry)this.header.GetHeaderVariables()[SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.ACADVER][0]).GetValue52()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check current dxf version 
        /// </summary>
        /// <param name="currentVersion">Value of current dxf version in the file</param>
        /// <returns>true if current version earlier 2013, else false</returns>
        private static bool IsLegacyVersionString(string currentVersion)
        {
            // Drops the first two characters and parses the rest as an integer; for a value such
            // as AC1015 this gives 1015. A string shorter than two characters makes Substring
            // throw.
            var stringVersion = currentVersion.Substring(2);
            int intVersion = 0;
            if (!int.TryParse(stringVersion, out intVersion))
            {
                // A remainder that is not an integer stops reading with a DxfImageException rather
                // than being treated as either kind of version.
                throw new DxfImageException(StringTable.GetString(1522677610));
            }

            // Values below 1012 count as legacy: AC1009 gives 1009 and true, AC1015 gives 1015 and
            // false.
            return intVersion < 1012;
        }

        /// <summary>
        /// This method parse input data and set values to corresponded private fields
        /// </summary>
        public void ReadAllSections()
        {
            // Starts with the first group and stops on the StringTable string that ends the whole
            // read; each section reader leaves the stream just past its own end group, so the
            // ReadNext in the loop step fetches the group after the section.
            for (CadEntityValue currentEntity = this.reader.GetHeader();
                 currentEntity.GetRawValue() != StringTable.GetString(1522931458);
                 currentEntity = ReadNext())
            {
                // Only section-start groups act here; any other group between sections is passed
                // over by the loop step.
                if (currentEntity.GetRawValue() == StringTable.GetString(1522678455))
                {
                    // The group after the section start carries the section name; Enum.Parse
                    // throws on a name not in CadSectionType, and that exception is not caught
                    // here, so such a name ends the whole read.
                    currentEntity = reader.GetHeader();
                    switch ((SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType)
                        Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType), currentEntity.GetRawValue()))
                    {
                        // Only the header reader hands back its last group, the section end, which
                        // the loop step then moves past.
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.HEADER:
                            currentEntity = ReadHeaderSection();
                            break;
                        // The other readers take currentEntity by value, so the local still holds
                        // the section name group and the next group comes from wherever those
                        // readers left the stream.
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.TABLES:
                            ReadTablesSection();
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.BLOCKS:
                            ReadBlocks(currentEntity);
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.ENTITIES:
                            // BuildHierarchy needs the complete entity list of the section, so it
                            // runs right after ReadEntities.
                            ReadEntities();
                            BuildHierarchy();
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.CLASSES:
                            ReadClasses(currentEntity);
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.OBJECTS:
                            // Owners are attached only once every object of the section has been
                            // read.
                            ReadObjects();
                            objects.AttachEntitiesToOwners();
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.THUMBNAILIMAGE:
                            ReadThumbnail();
                            break;
                        case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadSectionType.ACDSDATA:
                            ReadAcdsData(currentEntity);
                            break;
                        default:
                            // A name that is in CadSectionType but has no case here ends the read
                            // with a DxfImageException.
                            throw new DxfImageException(StringTable.GetString(1522677578));
                    }
                }
            }

            // pass 2
            BindEntities(); // bind layers for entities
        }

        /// <summary>
        /// Sets the dimension's owner to the block named by GetBlockName; blocks is assigned only
        /// in ReadBlocks, and this runs in the final pass so it sees the BLOCKS section wherever it
        /// sits in the file. A null or empty block name leaves the owner unchanged.
        /// </summary>
        private void BindBlock(CadDimensionEntity3 cadAttribute)
        {
            if (!string.IsNullOrEmpty(cadAttribute.GetBlockName()))
            {
                cadAttribute.SetOwner(this.blocks[cadAttribute.GetBlockName()]);
            }
        }

        /// <summary>
        /// Scans every UnderlayDefinition among the objects and, for each layer list in its
        /// viewport map, compares the entity's layer name with each tag's raw value; on a match the
        /// definition's primary and secondary handle values go into the entity's label and text.
        /// All definitions are checked, so when several match, the last one in object order wins.
        /// </summary>
        private void BindUnderlayReferences(CadEntity2 cadDimension)
        {
            foreach (CadEntity8 cadObject in GetObjects())
            {
                UnderlayDefinition cadDimensionStyle = cadObject as UnderlayDefinition;
                if (cadDimensionStyle != null)
                {
                    foreach (System.Collections.Generic.List<NamedLayerSet> resList in cadDimensionStyle.GetViewport().aphw().Values)
                    {
                        foreach (NamedLayerSet res in resList)
                        {
                            foreach (CadEntityValue tag in res.GetLayers())
                            {
                                // The comparison is exact and case-sensitive.
                                if (cadDimension.GetLayerName() == tag.GetRawValue())
                                {
                                    cadDimension.SetLabel2(cadDimensionStyle.GetPrimaryHandle().GetValue52());
                                    cadDimension.SetText(cadDimensionStyle.GetSecondaryHandle().GetValue52());
                                }
                            }
                        }
                    }
                }
            }
        }

        // bind entities to layer and block entries
        private void BindEntities()
        {
            // Only the top-level list is walked, so entities moved into children by BuildHierarchy
            // are not bound here. A CadDimensionEntity3 is bound to its block and then skipped, so
            // it never takes the underlay step even if it is also a CadEntity2; other entity types
            // are left alone.
            foreach (INodeBase currentEttity in this.entities)
            {
                if (currentEttity is CadDimensionEntity3)
                {
                    BindBlock((CadDimensionEntity3)currentEttity);
                    continue;
                }

                if (currentEttity is CadEntity2)
                {
                    this.BindUnderlayReferences((CadEntity2)currentEttity);
                    continue;
                }
            }
        }

        /// <summary>
        /// Returns list of DxfEntities filtering by types.
        /// </summary>
        /// <param name="entityType">entity type to select</param>
        /// <returns>List of DxfEntities</returns>
        internal System.Collections.Generic.List<CadEntity5> FindEntitiesByType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName entityType)
        {
            // The foreach casts each list item to CadEntity5; only top-level entities are
            // searched, since BuildHierarchy has moved children out. The result is a new list in
            // file order, empty when nothing matches.
            List<CadEntity5> res = new List<CadEntity5>();
            foreach (CadEntity5 entity in this.entities)
            {
                if (entity.GetEntityType() == entityType)
                {
                    res.Add(entity);
                }
            }

            return res;
        }

        /// <summary>
        /// Returns list of DxfObjects filtering by types.
        /// </summary>
        /// <param name="objectType">object type to select</param>
        /// <returns>List of DxfEntities</returns>
        internal System.Collections.Generic.List<CadEntity8> FindEntitiesByType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName objectType)
        {
            // Same filter over the OBJECTS list, matching on GetObjectType; no hierarchy step
            // removes items from that list.
            var res = new List<CadEntity8>();
            foreach (CadEntity8 entity in this.objects)
            {
                if (entity.GetObjectType() == objectType)
                {
                    res.Add(entity);
                }
            }

            return res;
        }

        /// <summary>
        /// Gets information from header section
        /// </summary>
        /// <returns>DxfHeader containes key value pair information about image</returns>
        internal CadHeader GetHeader()
        {
            // Null until the HEADER section has been read.
            return this.header;
        }

        /// <summary>
        /// This methot parse and vales to private fields of headr section
        /// </summary>
        internal CadEntityValue ReadHeaderSection()
        {
            CadEntityValue currentEntity;
            SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute headerName;
            List<CadObjectBase> headerValues;
            bool isBool = false, isSetEncoding = false;
            // A fresh CadHeader replaces any earlier one, so a second HEADER section discards the
            // first.
            this.header = new CadHeader();
            // The group after the section name is the first one examined; the loop ends on the
            // section end string, which is returned to ReadAllSections.
            currentEntity = ReadNext();
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677702))
            {
                // Group code 9 opens a header variable; groups with other codes that are not taken
                // by a variable are skipped one by one.
                if (currentEntity.GetCode() == 9)
                {
                    // One variable name is rewritten to another StringTable name before parsing,
                    // so both spellings land on the same enum member.
                    if (currentEntity.GetRawValue() == StringTable.GetString(1522677536))
                    {
                        currentEntity.SetRawValue(StringTable.GetString(1522677523));
                    }

                    // isBool is set when the name contains one StringTable string and later makes
                    // the variable's first value be parsed as a code page; isSetEncoding is set
                    // for another string and makes the first value be tested as a number against
                    // 1021.
                    if (currentEntity.GetRawValue().Contains(StringTable.GetString(1522677506)))
                    {
                        isBool = true;
                    }
                    if (currentEntity.GetRawValue().Contains(StringTable.GetString(1522677756)))
                    {
                        isSetEncoding = true;
                    }

                    try
                    {
                        // The name minus its first character must parse as a CadHeaderAttribute; a
                        // name that does not parse throws, and the catch below moves on by one
                        // group.
                        headerName = (SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute)Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute), currentEntity.GetRawValue().Remove(0, 1));
                        // Custom properties go into the header's string map rather than becoming a
                        // header variable.
                        if (headerName == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.CUSTOMPROPERTYTAG)
                        {
                            ReadCustomProperty();
                            currentEntity = ReadNext();
                            continue;
                        }

                        headerValues = new List<CadObjectBase>();
                        // The list is registered before its values are read and is filled in
                        // place.
                        this.header.GetHeaderVariables().Add(headerName, headerValues);
                        bool isRead = false;
                        while (!isRead)
                        {
                            // Values are collected until the next variable name (code 9) or a
                            // code-0 group, which stays in currentEntity for the outer loop to
                            // test.
                            currentEntity = ReadNext();
                            if (currentEntity.GetCode() == 9 || currentEntity.GetCode() == 0)
                            {
                                isRead = true;
                                break;
                            }

                            // Each value group becomes a typed object chosen by its group code.
                            CadObjectBase headerProperty = CadAttributeFactory.aseg((SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute)currentEntity.GetCode(), currentEntity, string.Empty);
                            headerValues.Add(headerProperty);
                            if (isSetEncoding)
                            {
                                try
                                {
                                    // The value is trimmed and two StringTable strings are removed
                                    // before parsing as a number; anything at or above 1020.99
                                    // switches the reader to UTF-8, so 1021 does and 1018 (1018.01
                                    // after the margin) does not. A value that does not parse
                                    // leaves the encoding as it is.
                                    string version = currentEntity.GetRawValue().Trim().Replace(StringTable.GetString(1522677730), string.Empty).Replace(StringTable.GetString(1522677717), string.Empty);
                                    double doubleVersion = 0f;
                                    if (double.TryParse(version, out doubleVersion) && doubleVersion + 0.01 >= 1021)
                                    {
                                        this.reader.SetSection(CodePage2.Utf8);
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                // Only the first value of the variable is tested, since the flag
                                // is cleared after it.
                                isSetEncoding = false;
                            }

                            // Values of other variables skip the code-page step.
                            if (!isBool)
                            {
                                continue;
                            }

                            // The first value is parsed as a code page and applied to the group
                            // reader, for the rest of the stream, and to the options; the flag is
                            // then cleared so later values are not parsed.
                            var codePage = CodePages.ParseCodePage(currentEntity.GetRawValue());
                            this.reader.SetSection(codePage);
                            this.options.SetSecondary(codePage);
                            isBool = false;
                        }

                        // A two-value extent gets a third, code-30 value built from a StringTable
                        // string, so EXTMAX and EXTMIN have three values even when the file gives
                        // two.
                        if (headerValues.Count == 2) // we need to set z tag as well
                        {
                            if (headerName == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMAX
                                || headerName == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.EXTMIN)
                            {
                                CadEntityValue z = new CadEntityValue(30, StringTable.GetString(1522677724));
                                CadObjectBase zz = CadAttributeFactory.aseg((SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute)z.GetCode(), z, string.Empty);
                                headerValues.Add(zz);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while reading this variable, including a name missing from
                        // the enum, moves on by one group; its remaining values are then skipped
                        // by the code-9 test.
                        currentEntity = ReadNext();
                    }
                }
                else
                {
                    currentEntity = ReadNext();
                }
            }

            // Returns the group that ended the section.
            return currentEntity;
        }

        /// <summary>
        /// Read custom proprety tag
        /// </summary>
        private void ReadCustomProperty()
        {
            // The group after the tag holds the property key; the next must name the
            // custom-property variable, otherwise reading stops with a DxfImageException that
            // includes the value found.
            string key = ReadNext().GetRawValue();
            CadEntityValue temp = ReadNext();
            if ((SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute)
                Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute), temp.GetRawValue().Remove(0, 1)) !=
                SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadHeaderAttribute.CUSTOMPROPERTY)
            {
                throw new DxfImageException(StringTable.GetString(1522677685) + temp.GetRawValue());
            }

            temp = ReadNext();
            string value = temp.GetRawValue();
            // The value group is stored under the key; ReadHeaderSection then reads past it
            // itself.
            this.header.GetHeaderStrings().Add(key, value);
        }

        /// <summary>
        /// Returns current point and read next point
        /// </summary>
        /// <returns>GroupStructure</returns>
        private CadEntityValue ReadNext()
        {
            // All section readers advance the one shared stream through this call.
            return this.reader.GetHeader();
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadTables(CadEntityValue currentEntity)
        {
            // The table header is read only the first time this table appears; a later table with
            // the same name reuses the existing dictionary and keeps the first header.
            if (this.tables == null)
            {
                this.tables = new NamedTableDictionary();
                currentEntity = ReadTableHeader(tables.GetSettings(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                // Only records named like the table are read; ReadEntity returns the first group
                // after the record, so no extra ReadNext is done for it.
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677652))
                {
                    CadLayerProperties layer = new CadLayerProperties();
                    currentEntity = ReadEntity(layer, this.reader);

                    // Records without the layer flag are read but not stored; a repeated name
                    // replaces the stored record, so the last one wins.
                    if (layer.HasLayerFlag())
                    {
                        if (tables.ContainsEntry(layer.GetLayerName2()))
                        {
                            tables[layer.GetLayerName2()] = layer;
                        }
                        else
                        {
                            tables.AddEntry(layer.GetLayerName2(), layer);
                        }
                    }

                    needRead = false;
                }

                // Groups that do not start a record are skipped until the table-end string.
                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadLayers(CadEntityValue currentEntity)
        {
            if (this.layers == null)
            {
                this.layers = new NamedItemCollection();
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(layers.GetMetadata(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677647))
                {
                    TableRecord lnType = new TableRecord();
                    currentEntity = ReadEntity(lnType, this.reader);
                    // Every record is appended, duplicates included.
                    this.layers.Add(lnType);
                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadBlocks(CadEntityValue currentEntity)
        {
            // Each BLOCKS section starts a new dictionary, dropping blocks from an earlier one.
            this.blocks = new NameIndexedDictionary();

            while (currentEntity.GetRawValue() != StringTable.GetString(1522677702))
            {
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677368))
                {
                    CadEntityProperties blockEntry = new CadEntityProperties();
                    // The block reader starts from the group after the block start and hands back
                    // the group where it stopped.
                    currentEntity = ReadNext();
                    
                    CadEntityReader3 blockReader = new CadEntityReader3(this.reader, currentEntity);
                    // The version choice here depends on the header having been read before this
                    // section.
                    blockEntry.Accept(blockReader, this.IsLegacyVersion());
                    currentEntity = blockReader.GetCurrentItem();

                    // if block section already contains block with the same fName ignoring it
                    if (!this.blocks.ContainsKey(blockEntry.GetName()))
                    {
                        this.blocks.Add2(blockEntry.GetName(), blockEntry);
                    }
                }
                else
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// Reads thumbnail image from image
        /// </summary>
        private void ReadThumbnail()
        {
            // The section name group passed in by ReadAllSections is not used; reading starts with
            // the next group.
            var currentEntity = ReadNext();
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677702))
            {
                // Each pass creates a new thumbnail, so with several in the section only the last
                // is kept; the processor must return a later group each time for the loop to reach
                // the section end.
                this.thumbnail = new CadThumbnailSection();
                CadEntityProcessor section = new CadEntityProcessor(this.reader, currentEntity);

                this.thumbnail.Accept(section, this.IsLegacyVersion());
                // set pointer to next curerntEntity
                currentEntity = section.GetResult();
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadClasses(CadEntityValue currentEntity)
        {
            this.classes = new DbnList();
            // The section name group passed in is dropped; reading starts with the next group.
            currentEntity = ReadNext();
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677702))
            {
                // Class records begin at one StringTable string; anything else is skipped a group
                // at a time.
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677356))
                {
                    CadObjectTypeInfo dxfClass = new CadObjectTypeInfo();
                    CadEntityChainReader classEntity = new CadEntityChainReader(this.reader, currentEntity);
                    dxfClass.Accept(classEntity, this.IsLegacyVersion());

                    // The chain reader reports the group after the class, which is tested next
                    // without another read.
                    currentEntity = classEntity.GetLastEntity();
                    this.classes.Add(dxfClass);
                }
                else
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadTextStyles(CadEntityValue currentEntity)
        {
            if (this.textStyles == null)
            {
                this.textStyles = new ObjectDictionary();
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(textStyles.GetExtraState(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677328))
                {
                    CadEntity4 style = new CadEntity4();
                    currentEntity = ReadEntity(style, this.reader);
                    // A style with an empty name is dropped; continue reuses the group ReadEntity
                    // returned, so nothing is skipped.
                    if (string.IsNullOrEmpty(style.GetAttr002()))
                    {
                        continue;
                    }
                    else
                    {
                        // The first style of a given name wins; keys are stored as read, without
                        // the lower-casing ReadLineTypes applies.
                        if (!this.textStyles.ContainsEntry(style.GetAttr002()))
                        {
                            this.textStyles.AddEntry(style.GetAttr002(), style);
                        }
                    }

                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes entities to List
        /// </summary>
        /// <returns>current cadEntity</returns>
        private CadEntityValue ReadEntities()
        {
            // currentEntity starts null so the first pass reads one group; after that each branch
            // leaves the next unread group in it, so the null read only happens at the start or if
            // the reader returns null.
            CadEntityValue currentEntity = null;
            bool isRead = true;
            while (isRead)
            {
                if (currentEntity == null)
                {
                    currentEntity = ReadNext();
                }

                // A null group or the section end stops the loop, and that group is returned.
                if (currentEntity == null || currentEntity.GetRawValue() == StringTable.GetString(1522677702))
                {
                    isRead = false;
                }
                else
                {
                    var cadEntityType = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.NONE;
                    // The factory maps the type name to an entity object and reports the type;
                    // null means the type is not supported and its groups are skipped below.
                    CadEntity5 entity = ReaderFactory.ResolveEntityType(currentEntity.GetRawValue(), IsLegacyVersion(), out cadEntityType);
                    if (entity != null)
                    {
                        currentEntity = ReadEntity(entity, this.reader);
                        // A code-100 group after the common fields names a subclass, which picks a
                        // more specific entity object that takes over the fields already read
                        // through CopyFrom.
                        if (currentEntity.GetCode() == 100)
                        {
                            // For one subclass name a second, related handler is tried first; if
                            // the group after its fields is that handler's name again, the object
                            // keeps reading as that handler, otherwise the data read so far is
                            // copied into a handler for the first name.
                            if (currentEntity.GetRawValue() == StringTable.GetString(1522677044))
                            {
                                // dimension case
                                CadEntity5 dim = CadTypeRegistry.GetNamedEntityHandler(StringTable.GetString(1522677033));
                                if (dim != null)
                                {
                                    dim.CopyFrom(entity);
                                    currentEntity = ReadEntity(dim, this.reader, StringTable.GetString(1522677033), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000);
                                    if (currentEntity.GetRawValue() == StringTable.GetString(1522677033))
                                    {
                                        entity = dim;
                                        currentEntity = ReadEntity(entity, this.reader, StringTable.GetString(1522677033), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000);
                                    }
                                    else
                                    {
                                        var newDim = CadTypeRegistry.GetNamedEntityHandler(StringTable.GetString(1522677044));
                                        newDim.CopyFrom(dim);
                                        entity = newDim;
                                    }
                                }
                            }
                            else
                            {
                                // Any other subclass name with a registered handler gets the same
                                // copy-then-continue step; an unknown name keeps the base entity
                                // and leaves the code-100 group as the next one examined.
                                CadEntity5 sub = CadTypeRegistry.GetNamedEntityHandler(currentEntity.GetRawValue());
                                if (sub != null)
                                {
                                    sub.CopyFrom(entity);
                                    currentEntity = ReadEntity(sub, this.reader, currentEntity.GetRawValue(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000);
                                    entity = sub;
                                }
                            }
                        }

                        // Legacy drawings pass the entity through UnwrapDimension before it is
                        // stored.
                        if (IsLegacyVersion())
                        {
                            entity = CadEntityFactory5.UnwrapDimension(entity);
                        }

                        // continue keeps the group ReadEntity returned, which starts the next
                        // entity.
                        this.GetEntities().Add((INodeBase)entity);
                        continue;
                    }

                    // if we are here we need skip entity elements
                    currentEntity = ReadNext();
                    // Skips an unsupported entity: every group up to the next code-0 group is
                    // discarded, and that group starts the next pass.
                    while (currentEntity.GetEntityAttribute() != 0)
                    {
                        currentEntity = ReadNext();
                    }
                }
            }

            return currentEntity;
        }

        /// <summary>
        /// This method parse input data and writes map name:id to facual field
        /// </summary>
        /// <param name="currentEntity">current entity for checking enf of section</param>
        private void ReadAppIds(CadEntityValue currentEntity)
        {
            // The header is read only the first time; its groups are walked here rather than only
            // through ReadTableHeader so that code-102 groups are parsed with the subclass name
            // seen in the latest code-100 group.
            if (this.appIds == null)
            {
                this.appIds = new TagCreatingProvider();
                // Drops the table name group passed in.
                currentEntity = ReadNext();

                // here we need to determin what dictionary was used to call object? like new dictionary/dictionary3d/rasterVariables
                string dictType = string.Empty;
                while (currentEntity.GetEntityAttribute() != 0)
                {
                    if (currentEntity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad100)
                    {
                        dictType = currentEntity.GetRawValue();
                    }

                    if (currentEntity.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad102)
                    {
                        // Code-102 groups go to the lookup table's parser, which returns the group
                        // after the part it consumed.
                        currentEntity = this.GetAppIds().GetLookupTable().aphz(this.reader, currentEntity, dictType);
                    }
                    else
                    {
                        // Any other group goes to ReadTableHeader, which reads on until the next
                        // code-0 group, so code-102 groups after that point go to the header's own
                        // handler instead.
                        currentEntity = ReadTableHeader(this.GetAppIds().GetOptions(), currentEntity);
                    }
                }
            }

            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                // Records with an empty name are read but not kept; repeated names are all kept.
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677313))
                {
                    CadEntityRecord4 dict = new CadEntityRecord4();
                    currentEntity = ReadEntity(dict, this.reader);
                    if (!string.IsNullOrEmpty(dict.GetName()))
                    {
                        this.appIds.Add(dict);
                    }
                }
                else
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadLineTypes(CadEntityValue currentEntity)
        {
            if (this.lineTypes == null)
            {
                this.lineTypes = new NamedValueDictionary();
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(lineTypes.GetOptions(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677301))
                {
                    CadEntityRecord2 imagedef = new CadEntityRecord2();
                    currentEntity = ReadEntity(imagedef, this.reader);
                    // A record with an empty type name is dropped; continue reuses the group
                    // already returned.
                    if (string.IsNullOrEmpty(imagedef.GetTypeName()))
                    {
                        continue;
                    }
                    else
                    {
                        // Names are lower-cased before lookup and storage: DASHED and Dashed both
                        // become dashed, and only the first record read is kept.
                        if (!this.lineTypes.ContainsEntry(imagedef.GetTypeName().ToLower()))
                        {
                            this.lineTypes.AddEntry(imagedef.GetTypeName().ToLower(), imagedef);
                        }
                    }

                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// Reads class map from entity and sets values to entity
        /// </summary>
        /// <param name="cadEntity">entity</param>
        /// <param name="currEntity">input datfa</param>
        /// <returns>current entity</returns>
        private CadEntityValue ReadTableHeader(CadBlockRecord cadEntity, CadEntityValue currEntity)
        {
            // Consumes groups up to the next code-0 group, which is returned as the first group of
            // the table's records.
            while (currEntity.GetEntityAttribute() != 0)
            {
                SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute groupcode = currEntity.GetEntityAttribute();
                switch (groupcode)
                {
                    // The code-5 group (the handle in DXF) marks the header read-only and is
                    // stored through SetLayerName.
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad005:
                        {
                            cadEntity.MarkReadOnly();
                            cadEntity.SetLayerName(currEntity.AsString());
                        }

                        currEntity = ReadNext();
                        break;
                    // Code 330 and 360 (owner references in DXF) are kept as strings through
                    // SetMedia and SetHref.
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad330:
                        cadEntity.SetMedia(currEntity.AsString());
                        currEntity = ReadNext();
                        break;
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad360:
                        cadEntity.SetHref(currEntity.AsString());
                        currEntity = ReadNext();
                        break;
                    // Code 70 is read as a short into the integer tag.
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070:
                        cadEntity.GetIntValueTag().SetValue(currEntity.AsShort());
                        currEntity = ReadNext();
                        break;
                    // A code-100 subclass other than one StringTable name is stored, and every
                    // group after it up to the next code 0 is kept raw in the header's entity
                    // list; that one name is only stepped over.
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad100:
                        string dictionaryType = currEntity.AsString();
                        if (dictionaryType != StringTable.GetString(1522677305))
                        {
                            cadEntity.GetSubclassTag().SetValue(dictionaryType);
                            currEntity = ReadNext();
                            while (currEntity.GetEntityAttribute() != 0)
                            {
                                cadEntity.GetEntities().Add(currEntity);
                                currEntity = ReadNext();
                            }
                        }
                        else
                        {
                            currEntity = ReadNext();
                        }

                        break;
                    // Code-102 groups go to the viewport parser, which returns the group after
                    // them.
                    case SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad102:
                        currEntity = cadEntity.GetViewport().aphz(this.reader, currEntity, string.Empty);
                        break;
                    // Any other group is ignored.
                    default:
                        currEntity = ReadNext();
                        break;
                }
            }

            return currEntity;
        }

        /// <summary>
        /// This method parse input data and writes entities to List
        /// </summary>
        /// <returns>current cadEntity</returns>
        private CadEntityValue ReadObjects()
        {
            // Same loop shape as ReadEntities: a read on the null start, a stop on null or the
            // section end, and a skip to the next code-0 group for types without a handler.
            CadEntityValue currentEntity = null;
            bool isRead = true;
            while (isRead)
            {
                if (currentEntity == null)
                {
                    currentEntity = ReadNext();
                }

                if (currentEntity == null || currentEntity.GetRawValue() == StringTable.GetString(1522677702))
                {
                    isRead = false;
                }
                else
                {
                    SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName objectType = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.NONE;
                    try
                    {
                        // A type name not in CadObjectTypeName becomes NONE; the registry result
                        // for NONE decides whether the object is read or skipped.
                        objectType = (SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName)
                                     Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName), currentEntity.GetRawValue());
                    }
                    catch (Exception)
                    {
                        objectType = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.NONE;
                    }

                    var cadObj = CadTypeRegistry.GetObjectHandler(objectType);
                    if (cadObj != null)
                    {
                        currentEntity = ReadEntity(cadObj, this.reader);

                        // here we can get subclass
                        while (currentEntity.GetCode() == 100)
                        {
                            var subclass = CadTypeRegistry.GetNamedObjectHandler(currentEntity.GetRawValue());
                            if (subclass == null)
                            {
                                break;
                            }

                            subclass.CopyFrom(cadObj);
                            currentEntity = ReadEntity(subclass, this.reader, currentEntity.GetRawValue(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000);
                            cadObj = subclass;
                        }

                        // Only the first dictionary becomes the root; the test runs after subclass
                        // resolution, so any type derived from DictionaryObject counts as well.
                        if (this.rootObject == null && cadObj is DictionaryObject)
                        {
                            this.rootObject = (DictionaryObject)cadObj;
                        }

                        // Layouts are also indexed by their layout name.
                        if (cadObj is Layout)
                        {
                            Layout vp = (Layout)cadObj;
                            this.objectHandles.AddItem(vp.GetLayoutName(), vp);
                        }

                        // Every handled object, layouts and the root included, goes into the
                        // object list.
                        this.objects.Add(cadObj);
                        continue;
                    }

                    // if we are here we need skip entity elements
                    currentEntity = ReadNext();
                    while (currentEntity.GetEntityAttribute() != 0)
                    {
                        currentEntity = ReadNext();
                    }
                }
            }

            return currentEntity;
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadViews(CadEntityValue currentEntity)
        {
            // Same first-time header rule as ReadTables, checked through GetViews so a collection
            // given by SetViews counts.
            if (this.GetViews() == null)
            {
                this.SetViews(new ItemCollection4());
                currentEntity = ReadTableHeader(this.views.GetSettings(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677271))
                {
                    CadEntityRecord3 ucsTable = new CadEntityRecord3();
                    currentEntity = ReadEntity(ucsTable, this.reader);
                    // Every record is appended.
                    this.GetViews().Add(ucsTable);
                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// Pars and save Tabels section (string after string)
        /// </summary>
        private void ReadTablesSection()
        {
            // Each table reader advances the stream through its table-end group but cannot change
            // this local, so the next ReadNext here yields the group after that table.
            CadEntityValue currentEntity;
            // Groups are examined one at a time; any whose value names a known table starts that
            // table's reader, others are passed over, until the section end string.
            do
            {
                currentEntity = ReadNext();
                string tableName = currentEntity.GetRawValue();
                if (tableName == StringTable.GetString(1522677652))
                {
                    ReadTables(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677647))
                {
                    ReadLayers(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677313))
                {
                    ReadAppIds(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677301))
                {
                    ReadLineTypes(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677271))
                {
                    ReadViews(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677328))
                {
                    ReadTextStyles(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677275))
                {
                    ReadUcsList(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677263))
                {
                    ReadViewports(currentEntity);
                }
                else if (tableName == StringTable.GetString(1522677488))
                {
                    ReadDimStyles(currentEntity);
                }
            }
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677702));
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadUcsList(CadEntityValue currentEntity)
        {
            if (this.GetUcsList() == null)
            {
                this.SetUcsList(new PropertyList());
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(this.ucsList.GetSettings(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677275))
                {
                    DimensionEntity2 viewTable = new DimensionEntity2();
                    currentEntity = ReadEntity(viewTable, this.reader);
                    // Records whose GetHandleC value is empty are dropped; continue reuses the
                    // group already returned.
                    if (string.IsNullOrEmpty(viewTable.GetHandleC().GetValue52()))
                    {
                        continue;
                    }
                    else
                    {
                        this.ucsList.Add(viewTable);
                    }

                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadViewports(CadEntityValue currentEntity)
        {
            if (this.GetViewports() == null)
            {
                this.SetViewports(new ItemList5());
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(this.viewports.GetTransformState(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677263))
                {
                    CadEntityRecord5 viewPort = new CadEntityRecord5();
                    currentEntity = ReadEntity(viewPort, this.reader);
                    this.viewports.Add(viewPort);
                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// This method parse input data and writes to factual field
        /// </summary>
        /// <param name="currentEntity">curent entity for checking on enf of section</param>
        private void ReadDimStyles(CadEntityValue currentEntity)
        {
            if (this.GetDimStyles() == null)
            {
                this.SetDimStyles(new ItemCollection7());
                // Same first-time header rule as ReadTables.
                currentEntity = ReadTableHeader(this.dimStyles.GetMetadata(), currentEntity);
            }

            bool needRead = true;
            while (currentEntity.GetRawValue() != StringTable.GetString(1522677656))
            {
                needRead = true;
                if (currentEntity.GetRawValue() == StringTable.GetString(1522677488))
                {
                    CadDimensionRecord vport = new CadDimensionRecord();
                    currentEntity = ReadEntity(vport, this.reader);
                    this.GetDimStyles().Add(vport);
                    needRead = false;
                }

                if (needRead)
                {
                    currentEntity = ReadNext();
                }
            }
        }

        /// <summary>
        /// The section name group passed in is examined first like any other group: it is parsed as
        /// a CadAcdsTypeName and then read or skipped depending on whether a handler exists for the
        /// result.
        /// </summary>
        private void ReadAcdsData(CadEntityValue currentEntity)
        {
            bool isRead = true;
            while (isRead)
            {
                if (currentEntity == null)
                {
                    currentEntity = ReadNext();
                }

                if (currentEntity == null || currentEntity.GetRawValue() == StringTable.GetString(1522677702))
                {
                    isRead = false;
                }
                else
                {
                    SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName cadAcdsType = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName.NONE;
                    try
                    {
                        cadAcdsType = (SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName)
                                     Enum.Parse(typeof(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName), currentEntity.GetRawValue());
                    }
                    catch (Exception)
                    {
                        // Names not in CadAcdsTypeName become NONE.
                        cadAcdsType = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName.NONE;
                    }

                    // Items with a handler are read whole and stored; others are skipped to the
                    // next code-0 group.
                    var cadAcds = CadTypeRegistry.GetAcdsHandler(cadAcdsType);
                    if (cadAcds != null)
                    {
                        currentEntity = ReadEntity(cadAcds, this.reader);
                        this.acdsData.Add(cadAcds);
                        continue;
                    }

                    // if we are here we need skip entity elements
                    currentEntity = ReadNext();
                    while (currentEntity.GetEntityAttribute() != 0)
                    {
                        currentEntity = ReadNext();
                    }
                }
            }
        }

        /// <summary>
        /// Try to set hierarhy of dependent objects
        /// </summary>
        private void BuildHierarchy()
        {
            // Keys are lower-cased names of entities already visited, so a child is matched only
            // to a parent earlier in the list. Entities with an empty GetMedia are neither
            // registered nor moved, so they stay top-level and cannot act as parents.
            var hards = new Dictionary<string, INodeBase>();
            for (int i = 0; i < this.entities.Count; i++)
            {
                INodeBase entity = this.entities[i];
                if (string.IsNullOrEmpty(entity.GetMedia()))
                {
                    continue;
                }

                // An entity is registered under its own name before its own media is tested.
                if (!hards.ContainsKey(entity.GetLayerName()))
                {
                    hards.Add(entity.GetLayerName().ToLower(), entity);
                }

                // Example: if the entity at index 2 has name ab and media x, and the one at index
                // 5 has media AB, the second goes into the first's children and is removed from
                // the list, and i drops back to 4 so the entity that slides into index 5 is not
                // skipped.
                if (hards.ContainsKey(entity.GetMedia().ToLower()))
                {
                    hards[entity.GetMedia().ToLower()].GetChildren().Add(entity);
                    this.entities.RemoveAt(i);
                    i--;
                }
            }

            // The map is cleared once the pass ends; moved entities now live only in their
            // parents' child lists.
            hards.Clear();
        }

        /// <summary>
        /// Reads entity element by using parametric map
        /// </summary>
        /// <param name="cadEntity">cad entity keeper</param>
        /// <param name="streamRader">data stream</param>
        /// <returns>current entity</returns>
        private CadEntityValue ReadEntity(CadDocumentBase cadEntity, IPageContainer streamRader)
        {
            // Reads with no subclass name and the zero attribute, the form used for a record's
            // first read.
            return this.ReadEntity(cadEntity, streamRader, string.Empty, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000);
        }

        /// <summary>
        /// Reads entity element by using parametric map
        /// </summary>
        /// <param name="cadEntity">cad entity keeper</param>
        /// <param name="streamRader">data stream</param>
        /// <param name="groupResult">group result</param>
        /// <param name="attribute">group attribute</param>
        /// <returns>current entity</returns>
        private CadEntityValue ReadEntity(CadDocumentBase cadEntity, IPageContainer streamRader, string groupResult, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute attribute)
        {
            // Records are read from the current stream position; IsLegacyVersion picks
            // AcceptSecondary for legacy drawings and AcceptPrimary otherwise, so the header must
            // be read first for the newer path to be used.
            CadEntityReader2 entityReader = new CadEntityReader2(streamRader, groupResult, attribute);
            if (this.IsLegacyVersion())
            {
                cadEntity.AcceptSecondary(entityReader);
            }
            else
            {
                cadEntity.AcceptPrimary(entityReader);
            }

            // Returns the first group the record did not consume, which callers test next without
            // calling ReadNext.
            return entityReader.CurrentGroup();
        }
    }
}
