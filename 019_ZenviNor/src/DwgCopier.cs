/*
 * Copies the tables and objects of a source drawing into a target DwgImage and gives every copied
 * item a handle in the target's handle space. The handle cache maps each source handle to its
 * target handle, and each handle-valued field is rewritten through it. When a handle is not yet
 * mapped, the field setter is queued instead. Refresh runs table conversion first, then object
 * conversion, and only then replays the queued setters. This lets a reference to an item converted
 * later still resolve against the finished cache. Each Convert or Merge helper copies scalar
 * fields directly, fills defaults for missing or NaN values, and rebuilds xdata, reactors and
 * nested lists.
 */
using System;
using System.Collections.Generic;
using ZenviNor.DataTypeConverters.ConverterHelpers;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Copies the tables and objects of a drawing into a dwg image.
/// </summary>
internal sealed partial class DwgCopier : IRefreshable2
{
    #region Fields

    private EldeTix _eldeTix;
    /// <summary>
    /// The target image; it supplies new object handles, the block map, the AppId table and the
    /// root object dictionary, and new dictionaries are added to it.
    /// </summary>
    private DwgImage _dwgImage;
    /// <summary>
    /// Maps source handles to target handles. The caller supplies it and the reference is kept, so
    /// entries added here stay visible to the caller, and entries the caller adds beforehand take
    /// part in lookups.
    /// </summary>
    private readonly Dictionary<string, string> _handleCacheDic;
    /// <summary>
    /// Handle fields whose source handle was not in the cache when first seen. Each entry holds the
    /// source handle and the setter that writes the mapped handle into its target object, and
    /// HandlerReferenceCallback replays them.
    /// </summary>
    private readonly List<(string sourceHandle, Action<string> callback)> _waitingListHandlerReferencePairs = new List<(string sourceHandle, Action<string> callback)>();

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Only stores its arguments; no conversion runs until Refresh is called.
    /// </summary>
    public DwgCopier(EldeTix eldeTix, DwgImage dwgImage, Dictionary<string, string> handleCacheDic)
    {
        _eldeTix = eldeTix;
        _dwgImage = dwgImage;
        _handleCacheDic = handleCacheDic;
    }
    #endregion

    #region IRefreshable2 Members

    /// <summary>
    /// The order matters. References met while converting tables or objects are queued when
    /// unresolved, and they can only be resolved after both passes have filled the handle cache.
    /// </summary>
    public void Refresh()
    {
        ConvertTables();
        QuavaLiobjects();
        // Runs last so that a forward reference, such as a table pointing at an object copied
        // afterwards, finds its mapping; a handle that is still unmapped at this point is never
        // written.
        HandlerReferenceCallback();
    }

    #endregion

    #region Methods

    #region Tables

    /// <summary>
    /// Runs each table converter in a fixed order, starting with AppIds. PerformXDataContainer
    /// looks up AppId entries in the target, so they are converted before the tables whose xdata
    /// refers to them.
    /// </summary>
    private void ConvertTables()
    {
        ConvertAppIdTable();
        ConvertLayerTable();
        ConvertStyleTable();
        ConvertLineTypeTable();
        ConvertDimensionStyleTable();
        ConvertUcsTable();
        ConvertViewTable();
        ConvertVportTable();
    }

    /// <summary>
    /// Copies one layer record. A missing plot flag becomes true and a missing linetype name
    /// becomes an empty string, so the target never holds null for either field.
    /// </summary>
    private void ConvertLayerTable(CadLayerTable source, CadLayerTable target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.ColorId = source.ColorId;
        target.Flags = source.Flags;
        target.LineWeight = source.LineWeight;
        target.PlotFlag = source.PlotFlag ?? true;
        target.LineTypeName = source.LineTypeName ?? String.Empty;
        // The plot style and material handles are set at once if already mapped, otherwise after
        // all objects are converted.
        PerformHandleReference(source.PlotStyleHandle, handle => target.PlotStyleHandle = handle);
        PerformHandleReference(source.MaterialHanlde, handle => target.MaterialHanlde = handle);
    }

    private void ConvertStyleTable(CadStyleTableObject source, CadStyleTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.PrimaryFontName = source.PrimaryFontName;
        target.BigFontName = source.BigFontName;
        target.FixedHeight = source.FixedHeight;
        target.LastHeight = source.LastHeight;
        target.ObliqueAngle = source.ObliqueAngle;
        // A width factor of 0 is replaced by 1; any other value, including a negative one, is
        // kept.
        target.WidthFactor = source.WidthFactor == 0 ? 1 : source.WidthFactor;
        target.TextGenerationFlag = source.TextGenerationFlag;
        // Bit value 16 is always set on top of the source flags, for example 0 becomes 16 and 4
        // becomes 20, while a flag that already has it stays the same.
        target.StyleFlag = (short)(source.StyleFlag | 16);
    }

    /// <summary>
    /// Copies a linetype record and rebuilds its element list as fresh CadLineTypeTableElement
    /// objects rather than reusing the source elements.
    /// </summary>
    private void ConvertLineTypeTable(CadLineTypeTableObject source, CadLineTypeTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.Description = source.Description;
        target.Flags = source.Flags;
        target.AlignmentCode = source.AlignmentCode;
        target.PatternLength = source.PatternLength;
        target.NumberOfLinetypeElements = source.NumberOfLinetypeElements;
        // Starts with room for the source count; an empty source list yields an empty target list.
        var elements = new List<CadLineTypeTableElement>(source.LineTypeElements.Count);
        foreach (var element in source.LineTypeElements)
        {
            var lineElement = new CadLineTypeTableElement();
            lineElement.DashDotLength = element.DashDotLength;
            lineElement.ShapeNumber = element.ShapeNumber;
            lineElement.Offset = element.Offset;
            lineElement.Scale = element.Scale;
            lineElement.RotationAngle = element.RotationAngle;
            lineElement.ShapeFlag = element.ShapeFlag;
            lineElement.Text = element.Text;
            // The callback captures this loop's own lineElement, so a deferred style handle still
            // lands on the matching element after the loop has moved on.
            PerformHandleReference(element.StyleHandle, handle => lineElement.StyleHandle = handle);
            elements.Add(lineElement);
        }

        target.LineTypeElements = elements;
    }

    /// <summary>
    /// Copies a dimension style. Each nullable source value that is null gets a fixed default
    /// through ??, and each double that is NaN gets one through the IsNaN checks, so the target has
    /// no null or NaN in those fields. Non-nullable values are copied unchanged. For example, a
    /// null Dimscale becomes 1.0 and a null Dimdec becomes 4.
    /// </summary>
    private void ConvertDimensionStyleTable(CadDimensionStyleTable source, CadDimensionStyleTable target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.Dimpost = source.Dimpost ?? String.Empty;
        target.Dimapost = source.Dimapost ?? String.Empty;
        target.Dimscale = source.Dimscale ?? 1.0;
        target.Dimasz = source.Dimasz ?? .18;
        target.Dimexo = source.Dimexo ?? .0625;
        target.Dimtxt = source.Dimtxt ?? .38;
        target.Dimgap = source.Dimgap ?? .18;
        target.Dimrnd = source.Dimrnd;
        target.Dimdle = source.Dimdle;
        target.Dimtp = source.Dimtp;
        target.Dimtm = source.Dimtm;
        target.DimtolScale = double.IsNaN(source.DimtolScale) ? 1.0 : source.DimtolScale;
        // For example, a NaN Dimtfac becomes 1.0.
        target.Dimtfac = double.IsNaN(source.Dimtfac) ? 1.0 : source.Dimtfac;
        target.Dimtfill = source.Dimtfill;
        target.Dimtol = source.Dimtol;
        target.Dimlim = source.Dimlim;
        target.Dimtih = source.Dimtih ?? (short)1;
        target.Dimtoh = source.Dimtoh ?? (short)1;
        target.Dimse1 = source.Dimse1;
        target.Dimse2 = source.Dimse2;
        target.Dimtad = source.Dimtad;
        target.Dimzin = source.Dimzin;
        target.Dimazin = source.Dimazin;
        target.Dimarcsym = source.Dimarcsym;
        // A NaN text offset becomes 0.18, the same number used as the Dimasz and Dimgap defaults
        // above.
        target.DimTextOffset = double.IsNaN(source.DimTextOffset) ? 0.18 : source.DimTextOffset;
        target.Dimcen = source.Dimcen ?? .09;
        target.Dimtsz = source.Dimtsz;
        target.Dimaltf = source.Dimaltf ?? 25.4;
        target.Memberf = source.Memberf ?? 1.0;
        target.Dimtvp = source.Dimtvp;
        target.Dimlfac = source.Dimlfac ?? 1.0;
        target.DimTextGap = source.DimTextGap ?? .09;
        target.Dimaltrnd = source.Dimaltrnd;
        target.Dimalt = source.Dimalt;
        target.Dimaltd = source.Dimaltd ?? (short)2;
        target.Dimtofl = source.Dimtofl;
        target.Dimsah = source.Dimsah;
        target.Dimtix = source.Dimtix;
        target.Dimsoxd = source.Dimsoxd;
        target.Dimclrd = source.Dimclrd;
        target.Dimclre = source.Dimclre;
        target.Dimclrt = source.Dimclrt;
        target.Dimadec = source.Dimadec;
        target.Dimdec = source.Dimdec ?? (short)4;
        target.Dimtdec = source.Dimtdec ?? (short)4;
        target.Dimalttd = source.Dimalttd ?? (short)2;
        target.Dimaltu = source.Dimaltu ?? (short)2;
        target.Dimaunit = source.Dimaunit;
        target.Dimfrac = source.Dimfrac;
        target.Dimlunit = source.Dimlunit ?? (short)2;
        target.Dimdsep = source.Dimdsep ?? (short)46;
        target.Dimtmove = source.Dimtmove;
        target.Dimjust = source.Dimjust;
        target.Dimsd1 = source.Dimsd1;
        target.Dimsd2 = source.Dimsd2;
        target.Dimtolj = source.Dimtolj ?? (short)1;
        target.Dimtzin = source.Dimtzin;
        target.Dimaltz = source.Dimaltz;
        target.Dimalttz = source.Dimalttz;
        target.Dimupt = source.Dimupt;
        // The target Dimatfit is read from the source's DimatfitValue, so a null there gives 3.
        target.Dimatfit = source.DimatfitValue ?? (short)3;
        target.Dimfxlon = source.Dimfxlon;
        target.DimTxtDirection = source.DimTxtDirection;
        // Both values are fixed at 100 whatever the source holds.
        target.DimAltMzf = 100;
        target.DimMzf = 100;
        target.DimAltMzs = source.DimAltMzs ?? String.Empty;
        target.DimMzs = source.DimMzs ?? String.Empty;
        target.Dimfxlen = source.Dimfxlen ?? (short)-2;
        target.Dimtfxlen = source.Dimtfxlen ?? (short)-2;
        // The eight handle fields below (text style, leader and arrow blocks, linetypes) each
        // resolve through the cache now or in the deferred pass.
        PerformHandleReference(source.Dimtxsty, handle => target.Dimtxsty = handle);
        PerformHandleReference(source.Dimldrblk, handle => target.Dimldrblk = handle);
        PerformHandleReference(source.DimblkHandle, handle => target.DimblkHandle = handle);
        PerformHandleReference(source.Dimblk1Handle, handle => target.Dimblk1Handle = handle);
        PerformHandleReference(source.Dimblk2Handle, handle => target.Dimblk2Handle = handle);
        PerformHandleReference(source.DimltypeHandle, handle => target.DimltypeHandle = handle);
        PerformHandleReference(source.Dimltex1Handle, handle => target.Dimltex1Handle = handle);
        PerformHandleReference(source.Dimltex2Handle, handle => target.Dimltex2Handle = handle);
    }

    /// <summary>
    /// Copies a UCS record: geometry and orthographic settings directly, and the base and named UCS
    /// handles through the cache.
    /// </summary>
    private void ConvertUcsTable(CadUcsTableObject source, CadUcsTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.Origin = source.Origin;
        target.DirectionX = source.DirectionX;
        target.DirectionY = source.DirectionY;
        target.Elevation = source.Elevation;
        target.OrthographicViewType = source.OrthographicViewType;
        target.OrthographicType = source.OrthographicType;
        PerformHandleReference(source.BaseUCSHandle, handle => target.BaseUCSHandle = handle);
        PerformHandleReference(source.NamedUCSHandle, handle => target.NamedUCSHandle = handle);
    }

    /// <summary>
    /// Copies a view record. The lighting fields are not read from the source: default lights are
    /// on, lighting type is 1, brightness and contrast are 0 and ambient color is 250 for every
    /// view.
    /// </summary>
    private void ConvertViewTable(CadViewTableObject source, CadViewTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.ViewHeight = source.ViewHeight;
        target.ViewWidth = source.ViewWidth;
        target.CenterPoint = source.CenterPoint;
        target.TargetPoint = source.TargetPoint;
        target.ViewDirection = source.ViewDirection;
        target.TwistAngle = source.TwistAngle;
        target.LensLength = source.LensLength;
        target.FrontClipping = source.FrontClipping;
        target.BackClipping = source.BackClipping;
        target.ViewMode = source.ViewMode;
        target.Flag = source.Flag;
        target.RenderMode = source.RenderMode;
        target.AssociatedUcs = source.AssociatedUcs;
        target.UcsOrigin = source.UcsOrigin;
        target.UcsXaxis = source.UcsXaxis;
        target.UcsYaxis = source.UcsYaxis;
        target.Elevation = source.Elevation;
        target.UcsType = source.UcsType;
        target.UseDefaultLights = true;
        target.DefaultLightingType = 1;
        target.Brightness = 0;
        target.Contrast = 0;
        target.AbientColor = 250;
        target.CameraPlottable = source.CameraPlottable;
        PerformHandleReference(source.UcsHandle, handle => target.UcsHandle = handle);
        PerformHandleReference(source.UcsBaseHandle, handle => target.UcsBaseHandle = handle);
        PerformHandleReference(source.BackgroundHandle, handle => target.BackgroundHandle = handle);
        PerformHandleReference(source.VisualStyleHandle, handle => target.VisualStyleHandle = handle);
        PerformHandleReference(source.SunHardOwnership, handle => target.SunHardOwnership = handle);
        PerformHandleReference(source.LiveSectionHandle, handle => target.LiveSectionHandle = handle);
    }

    /// <summary>
    /// Copies a viewport record. UseAspectRatio is always false in the target, whatever the source
    /// holds.
    /// </summary>
    private void ConvertVportTable(CadVportTableObject source, CadVportTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.ViewHeight = source.ViewHeight;
        target.ViewAspectRatio = source.ViewAspectRatio;
        target.UseAspectRatio = false;
        target.CenterPoint = source.CenterPoint;
        target.ViewTargetPoint = source.ViewTargetPoint;
        target.ViewDirection = source.ViewDirection;
        target.ViewTwistAngle = source.ViewTwistAngle;
        target.LensLength = source.LensLength;
        target.FrontClipping = source.FrontClipping;
        target.BackClipping = source.BackClipping;
        target.LowerLeft = source.LowerLeft;
        target.UpperRight = source.UpperRight;
        target.ViewMode = source.ViewMode;
        target.CircleSides = source.CircleSides;
        target.FastZoom = source.FastZoom;
        target.UcsIcon = source.UcsIcon;
        target.GridOnOff = source.GridOnOff;
        target.GridSpacing = source.GridSpacing;
        target.SnapOnOff = source.SnapOnOff;
        target.SnapStyle = source.SnapStyle;
        target.SnapIsopair = source.SnapIsopair;
        target.SnapRotationAngle = source.SnapRotationAngle;
        target.SnapPoint = source.SnapPoint;
        target.SnapSpacing = source.SnapSpacing;
        target.RenderMode = source.RenderMode;
        target.UcsOrigin = source.UcsOrigin;
        target.UcsXaxis = source.UcsXaxis;
        target.UcsYaxis = source.UcsYaxis;
        target.Elevation = source.Elevation;
        target.UcsType = source.UcsType;
        target.DefaultLights = source.DefaultLights;
        target.DefaultLightType = source.DefaultLightType;
        target.TableBrightness = source.TableBrightness;
        target.TableContrast = source.TableContrast;
        target.AmbientColor1 = source.AmbientColor1;
        target.AmbientColor2 = source.AmbientColor2;
        target.AmbientColor3 = source.AmbientColor3;
        // StoredFlags wins when it has a value; only a null StoredFlags falls back to Flags.
        target.Flags = source.StoredFlags ?? source.Flags;
        target.MajorGridLines = source.MajorGridLines;
        target.StyleSheet = source.StyleSheet;
        target.ShadePlotSetting = source.ShadePlotSetting;
        // Both frozen-layer lists are new List instances holding the source strings as they are;
        // these entries are not passed through the handle cache.
        target.SoftFrozenLayerObject = new List<string>(source.SoftFrozenLayerObject);
        target.HardFrozenLayerObject = new List<string>(source.HardFrozenLayerObject);
        PerformHandleReference(source.BackgroundHandle, handle => target.BackgroundHandle = handle);
        PerformHandleReference(source.ShadeHandle, handle => target.ShadeHandle = handle);
        PerformHandleReference(source.VisualStyleHandle, handle => target.VisualStyleHandle = handle);
        PerformHandleReference(source.UcsHandle, handle => target.UcsHandle = handle);
        PerformHandleReference(source.UcsBaseHandle, handle => target.UcsBaseHandle = handle);
    }

    #endregion

    #region Objects

    /// <summary>
    /// Runs the object converters in a fixed order, dictionaries first and blocks last; references
    /// that point forward in this order are filled by the deferred pass in Refresh.
    /// </summary>
    private void QuavaLiobjects()
    {
        ConvertDictionaryObject();
        ConvertMaterialObject();
        ConvertScaleObject();
        ConvertDictionaryVariableObject();
        ConvertPlaceholderObject();
        ConvertMlineStyleObject();
        ConvertMLeaderStyleObject();
        ConvertDetailViewStyle();
        ConvertSectionViewStyle();
        ConvertLayoutObject();
        ConvertBlocks();
    }

    /// <summary>
    /// Passes InitStaticCadObjectTable the type name, a factory that builds an empty CadScale
    /// carrying the given handle and soft owner, and MergeScale to copy the source fields into it.
    /// The other Convert methods follow the same pattern.
    /// </summary>
    private void ConvertScaleObject()
    {
        const string handle = nameof(CadObjectTypeName.SCALE);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadScale() { ObjectHandle = commonHandle, SoftOwner = softOwner }, MergeScale);
    }

    private void ConvertPlaceholderObject()
    {
        // The name passed here comes from the ResourceStrings2 lookup, not from a nameof constant
        // like the other converters.
        string handle = ResourceStrings2.GetString(-923299120);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadPlaceholderObject { ObjectHandle = commonHandle, SoftOwner = softOwner }, MergePlaceholderObject);
    }

    private void ConvertMlineStyleObject()
    {
        const string handle = nameof(CadObjectTypeName.MLINESTYLE);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadMLineStyleObject { ObjectHandle = commonHandle, SoftOwner = softOwner }, PerformMLineStyleObject);
    }

    /// <summary>
    /// Copies reactors and multiline style fields. This path does not call PerformBaseCadObject or
    /// rebuild xdata, unlike MergeMLeaderStyleObject.
    /// </summary>
    private void PerformMLineStyleObject(CadMLineStyleObject source, CadMLineStyleObject target)
    {
        PerformCadOwnedObject(source, target);
        target.StyleName = source.StyleName;
        target.StyleDescription = source.StyleDescription;
        target.Flags = source.Flags;
        target.FillColor = source.FillColor;
        target.StartAngle = source.StartAngle;
        target.EndAngle = source.EndAngle;
        target.ElementsNumber = source.ElementsNumber;
        // The element collection is assigned as the same reference; no new list is built here.
        target.MLineStyleElements = source.MLineStyleElements;
    }

    private void ConvertMLeaderStyleObject()
    {
        string handle = nameof(CadObjectTypeName.MLEADERSTYLE);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadMLeaderStyleObject { ObjectHandle = commonHandle, SoftOwner = softOwner }, MergeMLeaderStyleObject);
    }

    /// <summary>
    /// Copies every leader style setting directly; only the linetype, arrowhead and leader style
    /// ids go through the handle cache.
    /// </summary>
    private void MergeMLeaderStyleObject(CadMLeaderStyleObject source, CadMLeaderStyleObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.StyleName = source.StyleName;
        target.TextAttachmentPoint = source.TextAttachmentPoint;
        target.LeaderLineType = source.LeaderLineType;
        target.LeaderLineWeight = source.LeaderLineWeight;
        target.ContentType = source.ContentType;
        target.PropertyOverrideFlag = source.PropertyOverrideFlag;
        target.ScaleFactor = source.ScaleFactor;
        target.DoglegLength = source.DoglegLength;
        target.TextLeftAttachmentType = source.TextLeftAttachmentType;
        target.LeadeLineColor = source.LeadeLineColor;
        target.TextColor = source.TextColor;
        target.EnableLanding = source.EnableLanding;
        target.ArrowheadSize = source.ArrowheadSize;
        target.EnableDogleg = source.EnableDogleg;
        target.BlockContentRotation = source.BlockContentRotation;
        target.BlockAttributeWidth = source.BlockAttributeWidth;
        target.BlockContentName = source.BlockContentName;
        target.TextAngleType = source.TextAngleType;
        target.TextAlignInIPE = source.TextAlignInIPE;
        target.TextAlignmentType = source.TextAlignmentType;
        target.BlockContentConnectionType = source.BlockContentConnectionType;
        target.BlockContentColor = source.BlockContentColor;
        target.TextHeight = source.TextHeight;
        target.EnableFrameText = source.EnableFrameText;
        target.EnableAnnotative = source.EnableAnnotative;
        target.LandingGap = source.LandingGap;
        target.ArrowheadIndex = source.ArrowheadIndex;
        target.FirstSegmentAngle = source.FirstSegmentAngle;
        target.SecondSegmentAngle = source.SecondSegmentAngle;
        target.LandingDistance = source.LandingDistance;
        target.EnableAnnotationScale = source.EnableAnnotationScale;
        target.TextWidth = source.TextWidth;
        target.TextDirectionNegative = source.TextDirectionNegative;
        target.BlockAttributeIndex = source.BlockAttributeIndex;
        target.ContentScale = source.ContentScale;
        target.EnableOverallScale = source.EnableOverallScale;
        target.EnableUseDefaultContent = source.EnableUseDefaultContent;
        target.OverallScale = source.OverallScale;
        target.TextAttachmentDirection = source.TextAttachmentDirection;
        target.TopTextAttachmentDirection = source.TopTextAttachmentDirection;
        target.BottomTextAttachmentDirection = source.BottomTextAttachmentDirection;
        target.EnableBlockUpdate = source.EnableBlockUpdate;
        PerformHandleReference(source.LeaderLineTypeId, handle => target.LeaderLineTypeId = handle);
        PerformHandleReference(source.ArrowheadId, handle => target.ArrowheadId = handle);
        PerformHandleReference(source.LeaderStyleId, handle => target.LeaderStyleId = handle);
    }

    private void ConvertDetailViewStyle()
    {
        // Like ConvertPlaceholderObject, the name comes from the ResourceStrings2 lookup.
        string handle = ResourceStrings2.GetString(-923299175);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new DetailViewStyle { ObjectHandle = commonHandle, SoftOwner = softOwner }, PerformDetailViewStyle);
    }

    /// <summary>
    /// Copies a detail view style through its getter and setter pairs, after reactors and the plain
    /// properties.
    /// </summary>
    private void PerformDetailViewStyle(DetailViewStyle source, DetailViewStyle target)
    {
        PerformCadOwnedObject(source, target);
        target.Version = source.Version;
        target.StyleName = source.StyleName;
        target.IsEnabled = source.IsEnabled;
        target.Notes = source.Notes;
        target.DataVersion = source.DataVersion;
        target.SetViewType(source.GetViewType());
        target.SetFlags(source.GetFlags());
        target.SetKind(source.GetKind());
        target.SetWidth(source.GetWidth());
        target.SetLabel(source.GetLabel());
        target.SetHeight(source.GetHeight());
        target.SetAlignment(source.GetAlignment());
        target.SetShadeMode(source.GetShadeMode());
        target.SetScale(source.GetScale());
        target.SetPrecision(source.GetPrecision());
        target.SetStyle(source.GetStyle());
        target.SetColor(source.GetColor());
        target.SetOffset(source.GetOffset());
        target.SetLayer(source.GetLayer());
        target.SetAngle(source.GetAngle());
        target.SetWeight(source.GetWeight());
        target.SetComment(source.GetComment());
        target.SetLinetype(source.GetLinetype());
        target.SetPriority(source.GetPriority());
        target.SetVisibility(source.GetVisibility());
        target.SetGroup(source.GetGroup());
        target.SetFlag(source.GetFlag());
        // The last six values are treated as handles and mapped through the cache, now or in the
        // deferred pass; the getters above are copied unchanged.
        PerformHandleReference(source.GetPrefix(), handle => target.SetPrefix(handle));
        PerformHandleReference(source.GetSuffix(), handle => target.SetSuffix(handle));
        PerformHandleReference(source.GetTemplate(), handle => target.SetTemplate(handle));
        PerformHandleReference(source.GetPath(), handle => target.SetPath(handle));
        PerformHandleReference(source.GetSource(), handle => target.SetSource(handle));
        PerformHandleReference(source.GetTarget(), handle => target.SetTarget(handle));
    }

    private void ConvertSectionViewStyle()
    {
        const string handle = nameof(CadObjectTypeName.SECTIONVIEWSTYLE);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadSectionViewStyle() { ObjectHandle = commonHandle, SoftOwner = softOwner }, PerformSectionViewStyle);
    }

    /// <summary>
    /// Copies a section view style field by field after its reactors; only the six style, symbol
    /// and linetype handles at the end are remapped.
    /// </summary>
    private void PerformSectionViewStyle(CadSectionViewStyle source, CadSectionViewStyle target)
    {
        PerformCadOwnedObject(source, target);
        target.ModelDocClassVersion = source.ModelDocClassVersion;
        target.Description = source.Description;
        target.IsModifiedForRecompute = source.IsModifiedForRecompute;
        target.Unknown1 = source.Unknown1;
        target.Unknown2 = source.Unknown2;
        target.ClassVersion = source.ClassVersion;
        target.Flags = source.Flags;
        target.IdentifierColor = source.IdentifierColor;
        target.IdentifierHeight = source.IdentifierHeight;
        target.IdentifierExcludeCharacters = source.IdentifierExcludeCharacters;
        target.IdentifierPosition = source.IdentifierPosition;
        target.IdentifierOffset = source.IdentifierOffset;
        target.ArrowSymbolColor = source.ArrowSymbolColor;
        target.ArrowSymbolSize = source.ArrowSymbolSize;
        target.ArrowSymbolExtensionLength = source.ArrowSymbolExtensionLength;
        target.ArrowPosition = source.ArrowPosition;
        target.CuttingPlaneLineWeight = source.CuttingPlaneLineWeight;
        target.CuttingPlaneColor = source.CuttingPlaneColor;
        target.BendLineWeight = source.BendLineWeight;
        target.BendLineColor = source.BendLineColor;
        target.BendLineLength = source.BendLineLength;
        target.EndLineLength = source.EndLineLength;
        target.EndLineOvershoot = source.EndLineOvershoot;
        target.ViewLabelTextColor = source.ViewLabelTextColor;
        target.ViewLabelTextHeight = source.ViewLabelTextHeight;
        target.ViewLabelAttachment = source.ViewLabelAttachment;
        target.ViewLabelOffset = source.ViewLabelOffset;
        target.ViewLabelAlignment = source.ViewLabelAlignment;
        target.ViewLabelPattern = source.ViewLabelPattern;
        target.HatchColor = source.HatchColor;
        target.HatchBackgroundColor = source.HatchBackgroundColor;
        target.HatchScale = source.HatchScale;
        target.HatchTransparency = source.HatchTransparency;
        target.HatchPattern = source.HatchPattern;
        // Builds a new list of the source angles, so later changes to the target list leave the
        // source untouched.
        target.HatchAngels = new List<double>(source.HatchAngels);
        PerformHandleReference(source.IdentifierStyleHandle, handle => target.IdentifierStyleHandle = handle);
        PerformHandleReference(source.ArrowStartSymbolHandle, handle => target.ArrowStartSymbolHandle = handle);
        PerformHandleReference(source.ArrowEndSymbolHandle, handle => target.ArrowEndSymbolHandle = handle);
        PerformHandleReference(source.PlaneLTypeHandle, handle => target.PlaneLTypeHandle = handle);
        PerformHandleReference(source.BendLTypeHandle, handle => target.BendLTypeHandle = handle);
        PerformHandleReference(source.ViewLabelTextStyleHandle, handle => target.ViewLabelTextStyleHandle = handle);
    }

    private void ConvertMaterialObject()
    {
        const string handle = nameof(CadObjectTypeName.MATERIAL);
        InitStaticCadObjectTable(handle, (commonHandle, softOwner) => new CadMaterial() { ObjectHandle = commonHandle, SoftOwner = softOwner }, PerformMaterial);
    }

    /// <summary>
    /// Copies a material and rebuilds each color and map through the helpers below; a null color or
    /// map stays null in the target.
    /// </summary>
    private void PerformMaterial(CadMaterial source, CadMaterial target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.MaterialName = source.MaterialName;
        target.Description = source.Description;
        target.StorageFlag = source.StorageFlag;
        target.AmbientColor = PerformMaterialColor(source.AmbientColor);
        target.DiffuseColor = PerformMaterialColor(source.DiffuseColor);
        target.DiffuseMap = PerformMaterialMap(source.DiffuseMap);
        target.SpecularColor = PerformMaterialColor(source.SpecularColor);
        target.SpecularMap = PerformMaterialMap(source.SpecularMap);
        target.SpecularGlossFactor = source.SpecularGlossFactor;
        target.ReflectionMap = PerformMaterialMap(source.ReflectionMap);
        target.OpacityPercent = source.OpacityPercent;
        target.OpacityMap = PerformMaterialMap(source.OpacityMap);
        target.BumpMap = PerformMaterialMap(source.BumpMap);
        target.RefractionIndex = source.RefractionIndex;
        target.RefractionMap = PerformMaterialMap(source.RefractionMap);
        target.Translucence = source.Translucence;
        target.SelfIllumination = source.SelfIllumination;
        target.Reflectivity = source.Reflectivity;
        target.IlluminationModel = source.IlluminationModel;
        target.ChannelFlags = source.ChannelFlags;
        target.Mode = source.Mode;
    }

    /// <summary>
    /// Returns null for null input, otherwise a new color holding the method, factor and value.
    /// </summary>
    private CadMaterialColor PerformMaterialColor(CadMaterialColor source)
    {
        if (source == null)
        {
            return null;
        }

        var target = new CadMaterialColor();
        target.Method = source.Method;
        target.Factor = source.Factor;
        target.Value = source.Value;
        return target;
    }

    /// <summary>
    /// Returns null for null input, otherwise a new map with the same settings and a new list
    /// holding the transform matrix values.
    /// </summary>
    private CadMaterialMap PerformMaterialMap(CadMaterialMap source)
    {
        if (source == null)
        {
            return null;
        }

        var target = new CadMaterialMap();
        target.BlendFactor = source.BlendFactor;
        target.Projection = source.Projection;
        target.Tiling = source.Tiling;
        target.AutoTransform = source.AutoTransform;
        target.Source = source.Source;
        target.FileName = source.FileName;
        target.TransformMatrix = new List<double>(source.TransformMatrix);
        return target;
    }

    /// <summary>
    /// Copies reactors, then the units code, name, paper and drawing unit values and current flag
    /// of a scale.
    /// </summary>
    private void MergeScale(CadScale source, CadScale target)
    {
        PerformCadOwnedObject(source, target);
        target.UnitsCode = source.UnitsCode;
        target.ScaleName = source.ScaleName;
        target.PaperUnitsValue = source.PaperUnitsValue;
        target.DrawingUnitsValue = source.DrawingUnitsValue;
        target.IsCurrentFlag = source.IsCurrentFlag;
    }

    /// <summary>
    /// Copies a block record. IsAnonymous is set to true when the name starts with "*", for example
    /// "*D12"; for other names it keeps whatever value the target already had.
    /// </summary>
    private void ConvertBlock(CadBlockTableObject source, CadBlockTableObject target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.BlockName = source.BlockName;
        target.BitmapPreviewData = source.BitmapPreviewData;
        target.SetPreviewData(source.BlockInsertionUnits);
        target.BlockExplodability = source.BlockExplodability;
        target.BlockScalability = source.BlockScalability;
        if (target.BlockName.StartsWith("*"))
        {
            target.IsAnonymous = true;
        }
        // The layout pointer goes through the cache like other handle fields and may be filled in
        // the deferred pass.
        PerformHandleReference(source.HardPointerToLayout, handle => target.HardPointerToLayout = handle);
    }

    /// <summary>
    /// Merges a source block into the target block of the same name, or creates that block with two
    /// fresh handles (block first, end block second) and registers it under the name. Both source
    /// handles are then mapped to the target pair. A second source block with the same name reuses
    /// the first target and overwrites its fields.
    /// </summary>
    private CadBlockEntity ConvertBlock(CadBlockEntity source, EntityModeKind mode)
    {
        // Header gives 1, Tail gives 2, and every other mode gives 0; the byte becomes the Entmode
        // of both name entities.
        byte extend = (byte)(mode == EntityModeKind.Header ? 1 : (mode == EntityModeKind.Tail ? 2 : 0));
        if (!_dwgImage.GetBlocks().TryGetValue(source.Name, out var cadBlockEntityTable))
        {
            cadBlockEntityTable = new CadBlockEntity { BlockHandle = _dwgImage.NextObjectHandle(), EndBlockHandle = _dwgImage.NextObjectHandle() };
            _dwgImage.GetBlocks().Add(source.Name, cadBlockEntityTable);
        }
        // The two mappings are written before the fields are copied, so any later lookup of either
        // source handle, including entities inside the block, resolves to this target pair.
        _handleCacheDic[source.BlockHandle] = cadBlockEntityTable.BlockHandle;
        _handleCacheDic[source.EndBlockHandle] = cadBlockEntityTable.EndBlockHandle;
        ConvertCadBlockEntity(source, cadBlockEntityTable);
        InitCadBlockNameEntity(cadBlockEntityTable, extend);
        return cadBlockEntityTable;
    }

    /// <summary>
    /// Copies the block's descriptive fields. The soft owner uses the immediate lookup, so an owner
    /// not yet in the cache keeps its source handle and is not revisited later.
    /// </summary>
    private void ConvertCadBlockEntity(CadBlockEntity source, CadBlockEntity target)
    {
        target.Name = source.Name;
        target.LayerName = source.LayerName;
        target.EndBlockLayerName = source.EndBlockLayerName;
        target.BasePoint = source.BasePoint;
        target.Flags = source.Flags;
        target.Description = source.Description;
        target.XRefPathName = source.XRefPathName;
        target.SoftOwner = PerformHandleReference(source.SoftOwner);
    }

    /// <summary>
    /// Reuses existing begin and end name entities or creates them, then sets both the same way
    /// except for their handles. They get the block and end-block handles, a line scale of 1.0, a
    /// line weight of -1 and the given Entmode.
    /// </summary>
    private void InitCadBlockNameEntity(CadBlockEntity target, byte extend)
    {
        target.CadBlockNameEntity = target.CadBlockNameEntity ?? new CadBlockNameEntity();
        target.CadBlockNameEntity.ObjectHandle = target.BlockHandle;
        // Only mode 0 carries the block's soft owner; for header and tail modes the owner is null.
        target.CadBlockNameEntity.SoftOwner = (extend == 0 ? target.SoftOwner : null);
        target.CadBlockNameEntity.XDirMissingFlag = true;
        target.CadBlockNameEntity.IsNoLinks = true;
        target.CadBlockNameEntity.LineScale = 1.0;
        target.CadBlockNameEntity.LineWeight = -1;
        target.CadBlockNameEntity.Entmode = extend;
        target.CadEndBlockNameEntity = target.CadEndBlockNameEntity ?? new CadBlockNameEntity();
        target.CadEndBlockNameEntity.ObjectHandle = target.EndBlockHandle;
        target.CadEndBlockNameEntity.SoftOwner = (extend == 0 ? target.SoftOwner : null);
        target.CadEndBlockNameEntity.XDirMissingFlag = true;
        target.CadEndBlockNameEntity.IsNoLinks = true;
        target.CadEndBlockNameEntity.LineScale = 1.0;
        target.CadEndBlockNameEntity.LineWeight = -1;
        target.CadEndBlockNameEntity.Entmode = extend;
    }

    /// <summary>
    /// Copies a layout's page setup, plot and UCS settings, then remaps its owner, block record,
    /// viewport, plot settings, shade plot and UCS record handles through the cache.
    /// </summary>
    private void MergeLayout(CadLayout source, CadLayout target)
    {
        PerformBaseCadObject(source, target);
        PerformCadOwnedObject(source, target);
        target.XdataContainer = PerformXDataContainer(source.XdataContainer);
        target.StorageFlag = source.StorageFlag;
        target.PageSetupName = source.PageSetupName;
        target.PrinterOrConfigurationFileName = source.PrinterOrConfigurationFileName;
        target.PlotLayoutFlag = source.PlotLayoutFlag;
        target.LeftSideSize = source.LeftSideSize;
        target.BottomSize = source.BottomSize;
        target.RightSideSize = source.RightSideSize;
        target.TopSize = source.TopSize;
        target.PlotPaperSize = source.PlotPaperSize;
        target.PaperSize = source.PaperSize;
        target.PlotOrigin = source.PlotOrigin;
        target.PlotPaperUnits = source.PlotPaperUnits;
        target.PlotRotation = source.PlotRotation;
        target.PlotType = source.PlotType;
        target.PlotWindowArea1 = source.PlotWindowArea1;
        target.PlotWindowArea2 = source.PlotWindowArea2;
        target.PlotViewName = source.PlotViewName;
        target.CustomPrintScaleNumerator = source.CustomPrintScaleNumerator;
        target.CustomPrintScaleDenominator = source.CustomPrintScaleDenominator;
        target.CurrentStyleSheet = source.CurrentStyleSheet;
        target.StandardScaleType = source.StandardScaleType;
        target.StandardScaleTypeFactor = source.StandardScaleTypeFactor;
        target.PaperImageOrigin = source.PaperImageOrigin;
        target.ShadePlotMode = source.ShadePlotMode;
        target.ShadePlotResolutionLevel = source.ShadePlotResolutionLevel;
        target.ShadePlotCustomDpi = source.ShadePlotCustomDpi;
        target.LayoutName = source.LayoutName;
        target.TabOrder = source.TabOrder;
        target.ControlFlag = source.ControlFlag;
        target.UcsOrigin = source.UcsOrigin;
        target.MinLimits = source.MinLimits;
        target.MaxLimits = source.MaxLimits;
        target.InsertionBasePoint = source.InsertionBasePoint;
        target.UcsXAxis = source.UcsXAxis;
        target.UcsYAxis = source.UcsYAxis;
        target.Elevation = source.Elevation;
        target.UcsOrthographicType = source.UcsOrthographicType;
        target.MinExtents = source.MinExtents;
        target.MaxExtents = source.MaxExtents;
        PerformHandleReference(source.HardOwner, handle => target.HardOwner = handle);
        PerformHandleReference(source.BlockTableRecordHandle, handle => target.BlockTableRecordHandle = handle);
        PerformHandleReference(source.LastActiveViewportHandle, handle => target.LastActiveViewportHandle = handle);
        PerformHandleReference(source.GetPlotSettingsHandle(), handle => target.SetPlotSettingsHandle(handle));
        PerformHandleReference(source.ShadePlotHandle, handle => target.ShadePlotHandle = handle);
        PerformHandleReference(source.UcsTableRecordHandleWhenOrthographicUcs, handle => target.UcsTableRecordHandleWhenOrthographicUcs = handle);
        PerformHandleReference(source.UcsTableRecordHandleWhenUcsNamed, handle => target.UcsTableRecordHandleWhenUcsNamed = handle);
    }

    /// <summary>
    /// Init cad obj.
    /// </summary>
    /// <param name="source">
    /// The cad obj.
    /// </param>
    /// <param name="softOwner">
    /// The owner
    /// </param>
    /// <param name="mode">
    /// The dwg extended.
    /// </param>
    private void InitCadObj(CadEntityBase source, string softOwner, byte mode)
    {
        // The entity is changed in place: it gets a new target handle, and its old handle is
        // mapped to the new one first, so later references to the old handle resolve.
        var newHandle = _dwgImage.NextObjectHandle();
        _handleCacheDic[source.ObjectHandle] = newHandle;
        source.ObjectHandle = newHandle;
        // Source and target are the same object here, so these calls rewrite the entity's own base
        // fields and reactors.
        PerformBaseCadObject(source, source);
        PerformCadOwnedObject(source, source);
        // The flag is true exactly when the entity has no hard owner.
        source.XDirMissingFlag = String.IsNullOrEmpty(source.HardOwner);
        source.Entmode = mode;
        source.SoftOwner = softOwner;
        source.XdataContainer = PerformXDataContainer(source.XdataContainer);
        if (source is CadExtrudedEntityBase extrudedEntityBase)
        {
            // Extruded entities always get extrusion (0, 0, 1) and MText always gets direction (1,
            // 0, 0); the source values are discarded.
            extrudedEntityBase.ExtrusionDirection = new Cad3DPoint(.0f, .0f, 1.0);
        }

        if (source is CadMText mTextEntityData)
        {
            mTextEntityData.DirectionVector = new Cad3DPoint(1.0d, .0f, .0f);
        }

        // The linetype name picks LType case-insensitively: Continuous gives 0, ByLayer gives 1,
        // ByBlock gives 2. Any other name gives 3, and so does a null name because String.Equals
        // returns false. For example, "BYLAYER" gives 1 and "DASHED" gives 3.
        if (String.Equals(source.LineTypeName, "Continuous", StringComparison.OrdinalIgnoreCase))
        {
            source.LType = 0;
        }
        else if (String.Equals(source.LineTypeName, "ByLayer", StringComparison.OrdinalIgnoreCase))
        {
            source.LType = 1;
        }
        else if (String.Equals(source.LineTypeName, "ByBlock", StringComparison.OrdinalIgnoreCase))
        {
            source.LType = 2;
        }
        else
        {
            source.LType = 3;
        }

        // Children are processed recursively with this entity's new handle as their soft owner and
        // mode 0, whatever mode the parent had.
        foreach (CadEntityBase child in source.ChildObjects)
        {
            InitCadObj(child, newHandle, 0);
        }
    }

    /// <summary>
    /// Returns null when the name is empty or the image has no root object dictionary. Otherwise it
    /// returns the dictionary GetDictionary finds under the name, or creates an empty one. A new
    /// one is owned by the root dictionary, entered there under the name and added to the image's
    /// objects.
    /// </summary>
    private CadDictionaryBase GetOrCreateDictionary(string headerOrObjName)
    {
        if (string.IsNullOrEmpty(headerOrObjName) || _dwgImage.GetObjectDictionary() == null)
        {
            return null;
        }
        var dic = GetDictionary(_dwgImage, headerOrObjName);
        if (dic != null)
        {
            return dic;
        }

        var newDic = new CadDictionary
        {
            ObjectHandle = _dwgImage.NextObjectHandle(),
            SoftOwner = _dwgImage.GetObjectDictionary().ObjectHandle
        };
        dic = newDic;
        CadDictionaryExtensions.AddEntry(_dwgImage.GetObjectDictionary(), headerOrObjName, dic.ObjectHandle);
        _dwgImage.AddObject(dic);
        return dic;
    }

    /// <summary>
    /// Copies reactors and the hard owner and cloning flags from one dictionary to another.
    /// </summary>
    private void MergeCadDictionaryBaseObject(CadDictionaryBase source, CadDictionaryBase target)
    {
        PerformCadOwnedObject(source, target);
        target.HardOwnerFlag = source.HardOwnerFlag;
        target.CloningFlag = source.CloningFlag;
    }

    /// <summary>
    /// Rebuilds the target's reactor list from the source's reactor application code group, which
    /// is stored under the empty-string key. When that key or group is missing the method returns
    /// early and leaves the target's reactors untouched.
    /// </summary>
    private void PerformCadOwnedObject(CadObjectBase source, CadOwnedObjectBase target)
    {
        if (!source.ApplicationCodesContainer.Codes.TryGetValue(string.Empty, out var applicationCodesList))
        {
            return;
        }

        var cadApplicationCodes = applicationCodesList.Find(_ => string.Equals(_.Name, CadConstants.AppCodeAcadReactors, StringComparison.OrdinalIgnoreCase));
        if (cadApplicationCodes == null)
        {
            return;
        }

        // Clearing happens only once a reactor group exists, so a source without one never empties
        // the target's list.
        target.Reactors.Clear();
        foreach (CadCodeValue codeValue in cadApplicationCodes.CodesList)
        {
            var codeValueHandle = codeValue.Value;
            // Mapped reactors are added at once. Unmapped ones are added in the deferred pass, so
            // they end up after the mapped ones, and any handle still unmapped then is left out.
            // The count is refreshed after every add.
            PerformHandleReference(
                codeValueHandle, handle =>
                {
                    target.Reactors.Add(handle);
                    target.Numreactors = target.Reactors.Count;
                });
        }
    }

    private void MergePlaceholderObject(CadPlaceholderObject source, CadPlaceholderObject target)
    {
        PerformCadOwnedObject(source, target);
    }

    /// <summary>
    /// Builds a new container with one xdata for each source xdata. Each copy keeps the name and
    /// gets a new code value list.
    /// </summary>
    private CadXdataContainer PerformXDataContainer(CadXdataContainer source)
    {
        CadXdata sourceXdata;
        CadXdata xdata;
        var result = new CadXdataContainer();
        foreach (var item in source.Xdatas)
        {
            sourceXdata = item;
            xdata = new CadXdata { Name = sourceXdata.Name };
            // A handle entry is attached only when the name is a target AppId and that AppId's
            // handle parses as hexadecimal. For example, "1A3" parses to 419 and gives code 5,
            // index 2 and handle 419.
            if (!string.IsNullOrEmpty(sourceXdata.Name) &&
                _dwgImage.AppIdTables.ContainsKey(sourceXdata.Name) && // Only allow the predefined AppIds.
                long.TryParse(_dwgImage.AppIdTables[sourceXdata.Name].ObjectHandle, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var handle))
            {
                var numXData = new HandleEntry();
                numXData.SetCode(5);
                numXData.SetIndex(GetNumBytes(handle));
                numXData.SetHandle(handle);
                xdata.NumXData = numXData;
            }

            foreach (var codeValue in sourceXdata.DataList)
            {
                var cadBinaryCodeValue = codeValue as CadBinaryCodeValue;
                // Text values are trimmed of surrounding white space; binary values are rebuilt
                // with their data and its length as the size.
                xdata.DataList.Add(cadBinaryCodeValue == null
                                        ? new CadCodeValue(codeValue.Code, codeValue.Value.Trim())
                                        : new CadBinaryCodeValue(cadBinaryCodeValue.Code, cadBinaryCodeValue.Data, cadBinaryCodeValue.Data.Length));
            }

            result.Xdatas.Add(xdata);
        }

        return result;
    }

    /// <summary>
    /// Counts the bytes up to the highest nonzero one in the BitConverter output. On a
    /// little-endian machine that is the byte length of the value: 0x1A3 gives bytes A3 01 00 and
    /// so on, so the highest nonzero index is 1 and the result is 2. Zero gives 0.
    /// </summary>
    private int GetNumBytes(long val)
    {
        var result = 0;
        var buff = BitConverter.GetBytes(val);
        for (var i = buff.Length - 1; i >= 0; i--)
        {
            if (buff[i] > 0)
            {
                result = i + 1;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Immediate lookup with no deferral: null or empty is returned as is, a cached handle returns
    /// its target, and an unknown handle is returned unchanged.
    /// </summary>
    private string PerformHandleReference(string sourceHandle)
    {
        return String.IsNullOrEmpty(sourceHandle)
            ? sourceHandle
            : _handleCacheDic.TryGetValue(sourceHandle, out var targetHandle) ? targetHandle : sourceHandle;
    }

    /// <summary>
    /// A null or empty handle is ignored, so the callback never runs and the target field keeps its
    /// current value.
    /// </summary>
    private void PerformHandleReference(string sourceHandle, Action<string> callback)
    {
        if (String.IsNullOrEmpty(sourceHandle))
        {
            return;
        }

        if (_handleCacheDic.TryGetValue(sourceHandle, out var targetHandle))
        {
            callback(targetHandle);
            return;
        }

        // Unmapped handles wait here until HandlerReferenceCallback runs at the end of Refresh.
        _waitingListHandlerReferencePairs.Add((sourceHandle, callback));
    }

    /// <summary>
    /// Replays each queued setter whose handle is now in the cache and drops the rest. Clearing the
    /// list afterwards keeps a later Refresh from running these setters again.
    /// </summary>
    private void HandlerReferenceCallback()
    {
        foreach (var (sourceHandle, callback) in _waitingListHandlerReferencePairs)
        {
            if (_handleCacheDic.TryGetValue(sourceHandle, out var targetHandle))
            {
                callback(targetHandle);
            }
        }

        _waitingListHandlerReferencePairs.Clear();
    }
    #endregion
    #endregion
}
