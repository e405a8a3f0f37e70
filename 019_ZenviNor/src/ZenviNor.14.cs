/*
 * Groups small plotter and CAD helpers that work on separate data paths. One fill kind turns two
 * coordinates into a pattern texture. Two plot command handlers read index/value pairs into a
 * fresh pen or area configuration set. State command classes route boolean flags to a writer. A
 * block insert handler reads and writes insert fields in one fixed order and resolves handle
 * references after loading. The remaining types collect a section stream into a dictionary, read a
 * binary record, and decode margin fields whose width depends on one flag bit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Fill kind that builds a pattern tile from two coordinates.
/// </summary>
internal sealed partial class PlotPoint : FilterKind2
{

    /// <summary>
    /// Gets the fill kind code.
    /// </summary>
    internal override int GetCode()
    {
        // The second TryClone overload compares its type code against this value, so only code 4
        // produces a PlotPoint.
        return 4;
    }

    /// <summary>
    /// Gets X coordinate.
    /// </summary>
    internal double GetX()
    {
        // X is the primary stored value and Y the secondary one, both kept by the base fill kind.
        return GetPrimary();
    }

    /// <summary>
    /// Gets Y coordinate.
    /// </summary>
    internal double GetY()
    {
        return GetSecondary();
    }

    /// <summary>
    /// Creates the pattern texture.
    /// </summary>
    internal override Brush3 CreateShape(ArgbColor3 color, PenSettings pen, PltPlotObject lastPlotObject)
    {
        // Both coordinates are narrowed from double to float before the tile is built, so
        // precision beyond float range or digits is lost.
        float x = (float)GetX();
        float y = (float)GetY();
        PatternTile tile = new PatternTile(x, y, pen);
        // The texture is built only from the tile's bytes, which come from the two coordinates and
        // the pen settings.
        TextureData texture = new TextureData(tile.GetBytes());
        return texture;
    }

    /// <summary>
    /// Clones fill kind.
    /// </summary>
    protected override bool TryClone(FilterKind2 path, out FilterKind2 clonedPath)
    {
        // Returns false with a null result when the source is not a PlotPoint; otherwise the copy
        // takes the source's coordinates, not this instance's.
        PlotPoint tmp = path as PlotPoint;
        clonedPath = null;
        if (tmp == null)
        {
            return false;
        }
        clonedPath = new PlotPoint(tmp.GetX(), tmp.GetY());
        return true;
    }
    /// <summary>
    /// Builds a PlotPoint from a raw type code and argument array; args must not be null, because
    /// its Length is read.
    /// </summary>
    protected override bool TryClone(int type, double[] args, out FilterKind2 clonedPath)
    {
        clonedPath = null;
        if (type != this.GetCode())
        {
            return false;
        }
        // Two or more arguments use the first two and ignore the rest; exactly one uses the
        // single-value constructor; an empty array uses the parameterless one.
        if (args.Length > 1)
        {
            clonedPath = new PlotPoint(args[0], args[1]);
        }
        else if (args.Length > 0)
        {
            clonedPath = new PlotPoint(args[0]);
        }
        else
        {
            clonedPath = new PlotPoint();
        }
        return true;
    }
}
/// <summary>
/// Registered numeric token.
/// </summary>
internal sealed class NumericTokenOne : RegisteredEntity
{

    /// <summary>
    /// Gets the token number.
    /// </summary>
    internal override double GetNumber()
    {
        return 103d;
    }

    /// <summary>
    /// Gets title.
    /// </summary>
    internal override string GetLabel()
    {
        // The label is looked up from the resource table by its numeric id each time it is
        // requested.
        return ResourceStrings2.GetString(-923451933);
    }
}
/// <summary>
/// Registered numeric token.
/// </summary>
internal sealed class NumericTokenTwo : RegisteredEntity
{

    /// <summary>
    /// Gets the token number.
    /// </summary>
    internal override double GetNumber()
    {
        return 110d;
    }

    /// <summary>
    /// Gets title.
    /// </summary>
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452232);
    }
}
/// <summary>
/// Parses pen colour assignments.
/// </summary>
internal sealed class PltPenColorHandler : KindBase
{

    /// <summary>
    /// Gets command kind.
    /// </summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Sd;
    }

    /// <summary>
    /// Executes operation.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        // A null properties object throws ArgumentNullException before anything else runs.
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461642));
        }
        plotObject = null;
        // When scale settings are suppressed, the command is ignored entirely: no plot object is
        // made and the existing pen set is kept.
        if (properties.GetScaleSettings().IsSuppressed())
        {
            return;
        }
        // The pen set is replaced before any token is read, so earlier assignments are dropped
        // even when the command carries no arguments.
        properties.GetPen().SetPenSet(new ConfigurationSet());
        // idx holds the index of the current pair; count is the position within that pair, reset
        // to 0 after each pair is applied.
        int idx = -1;
        int count = 0;
        // Tokens are consumed as index/value pairs. For tokens 2, 0.5, 3, 0.25: count 1 sets idx
        // 2, count 2 applies (2, 0.5) and resets count, then the next pair applies (3, 0.25).
        foreach (CacheDescriptorBase token in GetObjects())
        {
            count++;
            if (count == 1)
            {
                // A non-numeric token ends parsing with a message naming its position and the
                // token; pairs applied before it stay in the new set.
                NumericValue intToken = token as NumericValue;
                if (intToken == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, token));
                    return;
                }
                // The cast truncates toward zero, so an index token of 2.9 becomes 2.
                idx = (int)intToken.GetValue();
            }
            if (count == 2)
            {
                NumericValue intToken = token as NumericValue;
                if (intToken == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, token));
                    return;
                }
                double var = intToken.GetValue();
                // When the set accepts the pair, count returns to 0 so the next token starts a new
                // pair; otherwise a message with the index and value is applied.
                if (properties.GetPen().GetPenSet().TryApply(idx, var))
                {
                    count = 0;
                }
                else
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462837), idx, var));
                }
            }
        }
        // An odd token count leaves a trailing index with no value, which is reported; a complete
        // set of pairs leaves count at 0 and adds no message.
        if (count == 1)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
        }
    }
}
/// <summary>
/// Resets the writer state.
/// </summary>
internal sealed class PltStateResetCommand : TrueFlagSetter
{

    /// <summary>
    /// Executes operation.
    /// </summary>
    public override void Reset()
    {
        // Pending work is finished before the base reset clears state, and the context is synced
        // afterwards so it reflects the cleared state.
        FinishPending();
        base.Reset();
        SyncContextState();
    }

    /// <summary>
    /// Clears the flag.
    /// </summary>
    protected override void OnDeactivate()
    {
        // Deactivation writes false; the enable command's activation writes true.
        WriteFlag(false);
    }

    /// <summary>
    /// Sets name.
    /// </summary>
    public override void SetName(string name)
    {
        ApplyName(name);
    }

    /// <summary>
    /// Updates and cleans up.
    /// </summary>
    protected override void OnCleanup()
    {
        // The update runs before base cleanup, so it still sees state that cleanup may release.
        OnUpdate();
        base.OnCleanup();
    }
}
/// <summary>
/// Command that writes true when activated, the counterpart of the reset command's false on
/// deactivation.
/// </summary>
internal class PltEnableStateCommand : PltStateCommand
{

    /// <summary>
    /// Sets the flag.
    /// </summary>
    protected override void OnActivate()
    {
        WriteFlag(true);
    }
}
/// <summary>
/// Passes a flag to the target writer.
/// </summary>
internal sealed class PltSetFlagCommand : PrimitiveWriter4
{

    /// <summary>
    /// Writes the flag.
    /// </summary>
    public override void OnFlagChanged(bool forMm)
    {
        // The flag value is passed unchanged to whatever writer the base class currently returns
        // as its target.
        CadObjectWriter helper = GetTarget();
        helper.WriteFlag(forMm);
    }
}
/// <summary>
/// Block insert object.
/// </summary>
internal class CadBlockInsertHandler : CadEntityHandler2
{
    /// <summary>
    /// The insert object is set by the constructor and shared by every read, write and
    /// reference-resolution step below.
    /// </summary>
    private CadInsertObject cadInsert;
    public CadBlockInsertHandler(CadInsertObject cadEntityBase, AcDbObjectType objectType, DimensionData container)
      : base(cadEntityBase, objectType, container)
    {
        SetInsertObject(cadEntityBase);
    }

    /// <summary>
    /// Gets insert object.
    /// </summary>
    protected CadInsertObject GetInsertObject()
    {
        return cadInsert;
    }

    /// <summary>
    /// Sets insert object.
    /// </summary>
    protected void SetInsertObject(CadInsertObject cadInsert)
    {
        this.cadInsert = cadInsert;
    }

    /// <summary>
    /// Accepts cad block entity.
    /// </summary>
    public override void ReadBlockEntity(CadBlockEntity cadBlockEntity)
    {
        // The names are compared case-insensitively; a block entity whose name matches the
        // insert's own name is not passed to the base handler.
        if (string.Compare(cadBlockEntity.Name, GetInsertObject().Name, true) != 0)
        {
            base.ReadBlockEntity(cadBlockEntity);
        }
    }

    /// <summary>
    /// Reads insert data.
    /// </summary>
    public override bool HasExtendedData()
    {
        // Fields are read in a fixed order: insertion point, two hooks, rotation, extrusion
        // direction, one flag bit, final hook. HasExtraData writes the same fields in the same
        // order.
        Read3DPointInto(GetInsertObject().InsertionPoint);
        OnBeforeWrite();
        OnBeforeRotation();
        // Rotation is stored in radians in the stream and kept in degrees on the object, so a read
        // value of π/2 becomes 90.
        GetInsertObject().RotationAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
        Read3DPointInto(GetInsertObject().ExtrusionDirection);
        // Only one bit is stored, so Flags becomes 1 or 0; on writing, any nonzero Flags such as 3
        // is written as true and reads back as 1.
        GetInsertObject().Flags = ReadBit() ? (short)1 : (short)0;
        OnPostUpdate();
        return true;
    }

    /// <summary>
    /// Writes insert data.
    /// </summary>
    protected override bool HasExtraData(BitWriter5 dataStream)
    {
        reader.WritePoint3D(GetInsertObject().InsertionPoint);
        OnPreLoad();
        OnPostLoad();
        // Degrees are converted back to radians, so 90 is written as π/2, matching the conversion
        // on reading.
        reader.WriteDouble(AngleConverter.DegreesToRadians(GetInsertObject().RotationAngle));
        reader.WritePoint3D(GetInsertObject().ExtrusionDirection);
        reader.WriteFlag(GetInsertObject().Flags != 0);
        OnLoaded();
        return true;
    }

    /// <summary>
    /// Reads column and row counts.
    /// </summary>
    protected void WriteCounts()
    {
        // Reads two shorts for column and row counts, then two doubles for column and row spacing;
        // ReadCounts writes the same four fields in the same order.
        GetInsertObject().ColumnCount = ReadShort();
        GetInsertObject().RowCount = ReadShort();
        GetInsertObject().ColumnSpacing = ReadDoubleField();
        GetInsertObject().RowSpacing = ReadDoubleField();
    }

    /// <summary>
    /// Writes column and row counts.
    /// </summary>
    protected void ReadCounts()
    {
        reader.WriteSmallInt(GetInsertObject().ColumnCount);
        reader.WriteSmallInt(GetInsertObject().RowCount);
        reader.WriteDouble(GetInsertObject().ColumnSpacing);
        reader.WriteDouble(GetInsertObject().RowSpacing);
    }

    /// <summary>
    /// These hooks are empty by default so subclasses can place extra fields at fixed points:
    /// OnBeforeWrite and OnPreLoad after the insertion point, OnBeforeRotation and OnPostLoad
    /// before the rotation, OnPostUpdate and OnLoaded at the end.
    /// </summary>
    protected virtual void OnBeforeWrite()
    {
    }

    protected virtual void OnBeforeRotation()
    {
    }

    protected virtual void OnPostUpdate()
    {
    }

    protected virtual void OnPreLoad()
    {
    }

    protected virtual void OnPostLoad()
    {
    }

    protected virtual void OnLoaded()
    {
    }

    /// <summary>
    /// Resolves referenced objects after loading.
    /// </summary>
    public override void ReadExtraData(EntityCollection entities)
    {
        // Base resolution runs first, then extended data, then the handle references specific to
        // inserts.
        base.ReadExtraData(entities);
        ApplyExtendedData(entities);
        foreach (HandleEntry handleId in GetReferences())
        {
            // A code 5 handle that resolves to a block record sets the insert's name from the
            // record's block name; an unresolved handle or another object type leaves the name
            // unchanged.
            if (handleId.GetCode() == 5)
            {
                BlockRecord3 cadObj = entities.FindByHandle(handleId.GetHandle()) as BlockRecord3;
                if (cadObj != null)
                {
                    GetInsertObject().Name = cadObj.GetTableObject().BlockName;
                }
            }
            // A code 3 handle that resolves to a dictionary adds an application code group holding
            // code 360 with the dictionary's handle, stored under an empty-string key.
            if (handleId.GetCode() == 3)
            {
                CadDictionaryObject dictionary = entities.FindByHandle(handleId.GetHandle()) as CadDictionaryObject;
                if (dictionary != null)
                {
                    List<CadApplicationCodes> codesList = new List<CadApplicationCodes>();
                    CadApplicationCodes applicationCodes = new CadApplicationCodes(ResourceStrings2.GetString(-923319606));
                    applicationCodes.CodesList.Add(new CadCodeValue(360, dictionary.GetDictionary().ObjectHandle));
                    codesList.Add(applicationCodes);
                    GetInsertObject().ApplicationCodesContainer.Codes.Add(string.Empty, codesList);
                }
            }
        }
    }

    /// <summary>
    /// Applies extended data to the insert object.
    /// </summary>
    protected virtual void ApplyExtendedData(EntityCollection entities)
    {
        // With no matching records the method returns at once, and the code 3 handle scan below
        // does not run.
        List<DwgObjectReader> tags = entities.GetView().FindRecords(References, GetHandle2(), true);
        if (tags.Count == 0)
        {
            return;
        }
        foreach (DwgObjectReader tag in tags)
        {
            // Each record found is applied to the same insert object in the order the view returns
            // them.
            tag.ReadInsertObject(GetInsertObject());
        }

        // Only the first code 3 handle that resolves to a SeqendEntityWrapper is applied; the loop
        // stops after it.
        foreach (HandleEntry handleId in GetReferences())
        {
            if (handleId.GetCode() == 3)
            {
                SeqendEntityWrapper obj = entities.FindByHandle(handleId.GetHandle()) as SeqendEntityWrapper;
                if (obj != null)
                {
                    obj.ReadInsertObject(GetInsertObject());
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Gets class name.
    /// </summary>
    internal override string ReadText()
    {
        // Reading and writing the class name go straight to the base label field.
        string name = ReadLabel();
        return name;
    }

    /// <summary>
    /// Sets class name.
    /// </summary>
    internal override void WriteText(string pname)
    {
        WriteLabel(pname);
    }
}
/// <summary>
/// Creates block rotation parameters.
/// </summary>
internal sealed class CadBlockRotationFactory : IBaseObjectProvider
{

    /// <summary>
    /// Executes the create operation.
    /// </summary>
    public CadBaseObject GetBaseObject()
    {
        // Every call returns a new parameter instance, so callers never share one.
        return new CadBlockRotationParameter();
    }
}
/// <summary>
/// Parses area colour assignments.
/// </summary>
internal sealed class PltAreaColorHandler : KindBase
{

    /// <summary>
    /// Gets command kind.
    /// </summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Ad;
    }

    /// <summary>
    /// Executes operation.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462728));
        }
        plotObject = null;
        if (properties.GetScaleSettings().IsSuppressed())
        {
            return;
        }
        // The area set is replaced and then filled with the same index/value pair protocol as the
        // pen handler, with the same messages for bad or trailing tokens.
        properties.GetPen().SetAreaSet(new ConfigurationSet());
        int idx = -1;
        int count = 0;
        foreach (CacheDescriptorBase token in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue intToken = token as NumericValue;
                if (intToken == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, token));
                    return;
                }
                idx = (int)intToken.GetValue();
            }
            if (count == 2)
            {
                NumericValue intToken = token as NumericValue;
                if (intToken == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, token));
                    return;
                }
                double var = intToken.GetValue();
                if (properties.GetPen().GetAreaSet().TryApply(idx, var))
                {
                    count = 0;
                }
                else
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462837), idx, var));
                }
            }
        }
        if (count == 1)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
        }
    }
}
/// <summary>
/// Parses the raster operation command.
/// </summary>
internal sealed class PltRasterOpHandler : KindBase
{

    /// <summary>
    /// Gets command kind.
    /// </summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Rp;
    }

    /// <summary>
    /// Executes operation.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        // The command reads no arguments and produces no plot object; it only marks the handler as
        // initialized.
        plotObject = null;
        SetInitialized(true);
    }
}
/// <summary>
/// Collects section streams into a dictionary.
/// </summary>
internal sealed class StreamDictionaryWriter : IStreamFilter
{
    private IContentHandler contentHandler;
    private IVisitorDispatch visitorDispatch;
    private IAttachable attachable;

    /// <summary>
    /// Initializes a new instance of the StreamDictionaryWriter class.
    /// </summary>
    internal StreamDictionaryWriter(string devChar, IStreamStore plottingSettings)
    {
        // One XmlSection serves as both the visitor dispatch and the attachable, so Validate and
        // Process act on the same section.
        this.contentHandler = new SceneContainer();
        XmlSection handler = new XmlSection(devChar, plottingSettings);
        this.visitorDispatch = handler;
        this.attachable = handler;
    }

    /// <summary>
    /// Gets the content handler.
    /// </summary>
    public IContentHandler GetContext()
    {
        return contentHandler;
    }

    /// <summary>
    /// Applies the section and reports whether no content remained.
    /// </summary>
    public bool Validate()
    {
        // Returns true when the content handler reports no content after the visitor has been
        // applied.
        contentHandler.Apply(visitorDispatch);
        if (!contentHandler.HasContent())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the section stream in the dictionary.
    /// </summary>
    public Dictionary<string, Stream> Process(Dictionary<string, Stream> appPool)
    {
        // The section is attached before its stream is opened; a null stream raises an exception
        // and the dictionary is left unchanged.
        contentHandler.Apply(attachable);
        Stream sectionStream = attachable.OpenStream();
        if (sectionStream == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923394683));
        }
        string key = attachable.GetKey();
        // A stream already stored under the same key is closed and disposed before being replaced,
        // so the dictionary passed in is changed in place and returned.
        if (appPool.ContainsKey(key))
        {
            appPool[key].Close();
            appPool[key].Dispose();
        }
        appPool[key] = sectionStream;
        return appPool;
    }
}
/// <summary>
/// Binary record with a header, a count and items.
/// </summary>
internal sealed class CadBinaryRecord : RecordBase6
{
    private FlaggedRecord header;
    public uint Count;
    public ColorTable2[] Items;

    /// <summary>
    /// Gets the header.
    /// </summary>
    public FlaggedRecord GetPage()
    {
        return header;
    }

    /// <summary>
    /// Sets the header.
    /// </summary>
    private void SetHeader(FlaggedRecord value)
    {
        header = value;
    }

    /// <summary>
    /// Reads the record from the reader.
    /// </summary>
    public CadBinaryRecord Read(BinaryReader reader)
    {
        // The header is read first because the item reader needs it; Count is read as a uint32 but
        // not passed to the item reader.
        FlaggedRecord empty = default(FlaggedRecord);
        FlaggedRecord readHeader = empty.ReadFrom(reader);
        SetHeader(readHeader);
        Count = reader.ReadUInt32();
        Items = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
}
/// <summary>
/// Reads margin values.
/// </summary>
internal sealed class CompressedValueReader : CodecBase4
{

    /// <summary>
    /// Gets new instance.
    /// </summary>
    internal override StyledElement CreateElement()
    {
        return new Margins2();
    }

    /// <summary>
    /// Reads the margins.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element) {
        Margins2 margins;
        // A null state throws, while a non-margin element or a missing header returns false
        // without reading.
        if (state == null) {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        if ((margins = element as Margins2) == null) {
            return false;
        }

        if (state.GetHeader() == null) {
            return false;
        }

        try {
            // Left starts as one byte; when its high bit is set, a second byte becomes the high
            // byte. For bytes 0x85, 0x01, Left is 0x0185.
            margins.SetLeft(state.GetHeader().ReadBytes(1)[0]);
            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetLeft(margins.GetLeft() |
                               state.GetHeader().ReadBytes(1)[0] << 8);
            }

            // Left keeps bit 0x80 after the merge, so that bit decides the width of all five
            // remaining fields: words when the first byte had it set, single bytes otherwise.
            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetTop(state.GetHeader().ReadWord());
            }
            else {
                margins.SetTop(state.GetHeader().ReadBytes(1)[0]);
            }

            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetRight(state.GetHeader().ReadWord());
            }
            else {
                margins.SetRight(state.GetHeader().ReadBytes(1)[0]);
            }

            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetBottom(state.GetHeader().ReadWord());
            }
            else {
                margins.SetBottom(state.GetHeader().ReadBytes(1)[0]);
            }

            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetSpacing(state.GetHeader().ReadWord());
            }
            else {
                margins.SetSpacing(state.GetHeader().ReadBytes(1)[0]);
            }

            if ((margins.GetLeft() & 0x80) != 0) {
                margins.SetDepth(state.GetHeader().ReadWord());
            }
            else {
                margins.SetDepth(state.GetHeader().ReadBytes(1)[0]);
            }
        }
        catch (Exception) {
            // Any exception while reading, such as running out of data, returns false; fields set
            // before the failure stay on the element.
            return false;
        }

        return true;
    }
}
