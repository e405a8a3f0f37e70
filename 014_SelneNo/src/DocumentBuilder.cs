/*
 * Builds a drawing object from an array of child containers and paper settings. BuildDocument
 * creates the tables in a fixed order. The block-record table comes first: it draws handles from
 * the instance counter nextHandle and becomes every container's parent. Next, the style table
 * becomes every container's handler, followed by the application table. The counter then moves
 * past the last container's count and flags before it is written into the header, and the layer
 * and viewport tables finish the build.
 */
using SelneNo.ImageOptions;
using System.Collections.Generic;

[TagAttribute]
internal sealed class DocumentBuilder
{
    /// <summary>
    /// Keyed through FloatArrayComparer rather than by default reference equality; BuildDocument
    /// replaces it at the start of each build.
    /// </summary>
    private Dictionary<float[], int> pointIndices;
    /// <summary>
    /// Next object handle to hand out, starting at 1; both AssignHandle and BuildDocument advance
    /// it.
    /// </summary>
    private int nextHandle = 1;

    public DocumentBuilder()
    {
    }

    public EldeTix BuildDocument(IChildContainer[] a, PaperSettings b, DxfOptions c)
    {
        ResetPointIndices();

        EldeTix m_drawing = new EldeTix();
        m_drawing.SetEntities(new ITextStyleNode[] { });

        // Block records must be built before the header, because their AssignHandle calls move
        // nextHandle, which the HANDSEED entry later reads.
        m_drawing.SetLayouts(CreateBlockRecordTable(a));
        m_drawing.SetPlot(CreateStyleTable(a));
        m_drawing.Viewports2 = a;
        m_drawing.SetMaterials(CreateApplicationTable());

        IChildContainer l = null;
        // An empty array leaves l null, so the counter is not advanced here.
        if (a.Length > 0) l = a[a.Length - 1];
        if (l != null)
        {
            // On a fresh builder the two block-record handles leave nextHandle at 3; a count of 10
            // and flags of 2 then make it 15.
            nextHandle += l.GetCount() +
                    l.GetFlags();
        }

        // Runs after the counter is advanced, so HANDSEED records the advanced value.
        AddHeaderVariables(m_drawing.GetHeaderVariables().bota());

        m_drawing.SetHeader(CreateLayerTable());
        m_drawing.SetCadOptions(CreateViewportTable(b));

        return m_drawing;
    }

    protected void AssignHandle(DatabaseObject dxfObject)
    {
        // Formats the current counter, then increments it, so each call gets the next value.
        dxfObject.ObjectHandle = nextHandle.ToString(StringDecoder.DecodeString(312476029));
        nextHandle++;
    }

    private void AddHeaderVariables(Dictionary<DwgHeaderVariable, List<ValueDescriptorBase>> headerVariables)
    {
        var version = AutoCadVersion.VERSION_ACAD2000;
        var values = new List<ValueDescriptorBase>();
        // The version is stored as the enum's ToString name under group code Cad001.
        var value = ColumnFactory.CreateColumnWithDefault(CadGroupCode.Cad001, version.ToString(), string.Empty);
        values.Add(value);
        // Dictionary.Add throws if the key already exists, so the header dictionary must arrive
        // without ACADVER or HANDSEED.
        headerVariables.Add(DwgHeaderVariable.ACADVER, values);

        values = new List<ValueDescriptorBase>();
        // Uses the same format string as AssignHandle, so the seed is formatted like the handles.
        value = ColumnFactory.CreateColumnWithDefault(CadGroupCode.Cad005, nextHandle.ToString(StringDecoder.DecodeString(312476029)), string.Empty);
        values.Add(value);
        headerVariables.Add(DwgHeaderVariable.HANDSEED, values);
    }

    private EntryDictionary CreateApplicationTable()
    {
        var tableAppId = new EntryDictionary();
        var appId = new ConfigurationOptions();

        appId.SetText(StringDecoder.DecodeString(312959498));
        // The same decoded string serves as both the entry's text and its key.
        tableAppId.Add2(StringDecoder.DecodeString(312959498), appId);

        return tableAppId;
    }

    private NamedItemList CreateLayerTable()
    {
        var tableLayer = new NamedItemList();
        var dxfLayer = new LayerEntity();

        dxfLayer.Name = StringDecoder.DecodeString(312690894);
        dxfLayer.ColorId = 7;
        dxfLayer.LineTypeName = StringDecoder.DecodeString(312959489);

        tableLayer.Add(dxfLayer);
        return tableLayer;
    }

    private SymbolTableCollection CreateViewportTable(PaperSettings a)
    {
        var tableViewport = new SymbolTableCollection();
        var viewport = new ViewRecord();

        // The centre is half the paper width and height: for 200 by 100 this gives (100, 50), a
        // view height of 100 and an aspect ratio of 2.
        viewport.CenterPoint = new BindablePoint((double)(a.GetWidth() / 2f), (double)(a.GetHeight() / 2f));
        viewport.ViewHeight.Value = a.GetHeight();
        // The division is done in double, so a zero height gives an infinite or NaN ratio rather
        // than an exception.
        viewport.ViewAspectRatio.Value = (double)a.GetWidth() / a.GetHeight();
        viewport.CircleSides.Value = 100;
        viewport.LensLength.Value = 50.0;
        viewport.Name.Value = StringDecoder.DecodeString(312959534);
        // This handle is a fixed decoded string and is not drawn from nextHandle.
        viewport.ObjectHandle = StringDecoder.DecodeString(312694656);
        viewport.LowerLeft.GetXBinding().Value = 0.0; // X coordinate
        viewport.LowerLeft.GetYBinding().Value = 0.0; // Y coordinate
        viewport.UpperRight.GetXBinding().Value = 1.0;
        viewport.UpperRight.GetYBinding().Value = 1.0;
        viewport.SnapPoint.GetXBinding().Value = 0.0;
        viewport.SnapPoint.GetYBinding().Value = 0.0;
        viewport.SnapSpacing.GetXBinding().Value = 1.0;
        viewport.SnapSpacing.GetYBinding().Value = 1.0;
        viewport.GridSpacing.GetXBinding().Value = 0.0;
        viewport.GridSpacing.GetYBinding().Value = 0.0;
        viewport.ViewDirection.GetXBinding().Value = 0.0;
        viewport.ViewDirection.GetYBinding().Value = 0.0;
        viewport.ViewDirection.cgcb().Value = 1.0;
        viewport.ViewTargetPoint.GetXBinding().Value = 0.0;
        viewport.ViewTargetPoint.GetYBinding().Value = 0.0;
        viewport.ViewTargetPoint.cgcb().Value = 1.0;
        viewport.FrontClipping.Value = 0.0;
        viewport.BackClipping.Value = 0.0;
        viewport.ViewMode.Value = 0;
        viewport.FastZoom.Value = 1;
        viewport.UcsIcon.Value = 0;
        viewport.SnapOnOff.Value = 1;
        viewport.GridOnOff.Value = 0;
        viewport.SnapStyle.Value = 0;
        viewport.SnapIsopair.Value = 0;
        viewport.SnapRotationAngle.Value = 0.0;
        viewport.ViewTwistAngle.Value = 0.0;

        tableViewport.Add(viewport);
        return tableViewport;
    }

    private DxfCodeList CreateStyleTable(IChildContainer[] a)
    {
        var tableStyle = new DxfCodeList();
        tableStyle.Add(new DxfCode
        {
            PrimaryFontName = StringDecoder.DecodeString(312959520),
            StyleName = StringDecoder.DecodeString(312959542)
        });

        var tableStyle1 = tableStyle;
        // Every container receives this same table instance.
        foreach (var dxfTable in a)
        {
            dxfTable.SetHandler(tableStyle1);
        }

        return tableStyle1;
    }

    private PropertyDictionary2 CreateBlockRecordTable(IChildContainer[] a)
    {
        var tableBlockRecord = new PropertyDictionary2();

        // The handle is assigned before the model-space record is built, because that record
        // copies it as its soft owner.
        tableBlockRecord.GetExtraData().SoftOwner = StringDecoder.DecodeString(312690894);
        AssignHandle(tableBlockRecord.GetExtraData());

        var modelSpaceBlockRecord = new ChannelState();
        modelSpaceBlockRecord.SetCaption(StringDecoder.DecodeString(312959489));
        modelSpaceBlockRecord.SetSummary(StringDecoder.DecodeString(312960457));
        modelSpaceBlockRecord.SetLevel(65);
        modelSpaceBlockRecord.SetMode(0);
        modelSpaceBlockRecord.SetRatio(0d);
        modelSpaceBlockRecord.SoftOwner = tableBlockRecord.GetExtraData().ObjectHandle;
        AssignHandle(modelSpaceBlockRecord);

        tableBlockRecord.AddEntry(
            modelSpaceBlockRecord.GetCaption(),
            modelSpaceBlockRecord);

        foreach (var dxfTable in a)
        {
            dxfTable.SetParent(tableBlockRecord);
        }

        return tableBlockRecord;
    }

    private void ResetPointIndices()
    {
        pointIndices = new Dictionary<float[], int>(new FloatArrayComparer());
    }
}
