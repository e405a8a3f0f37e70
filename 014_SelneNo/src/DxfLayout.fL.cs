[Label]
internal sealed partial class Layout : CadEntity9
{
	/// <summary>
	/// Each of the eight point fields is created in the constructor from its own attribute codes
	/// and registered through SaveTo; the point setters later replace them through Assign.
	/// </summary>
	private CadPoint2D limitsMin;

	private CadPoint2D limitsMax;

	private CadPoint extentsMin;

	private CadPoint extentsMax;

	private CadPoint viewportCenter;

	private CadPoint insertionPoint;

	private CadPoint viewportPoint;

	private CadPoint originPoint;

	/// <summary>
	/// The base plot-settings constructor runs first; this one then changes the object type to
	/// LAYOUT and creates each attribute through CadAttributeFactory. Every attribute gets this
	/// entity as owner and the same string-table key.
	/// </summary>
	public Layout()
	{
		SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYOUT);
		// The factory's result is cast through object to the concrete entry type; if an attribute
		// code maps to a different type, the cast fails at run time.
		layoutName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001, (CadDocumentBase)this, StringTable.GetString(1522677627));
		layoutType = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522677627));
		tabOrder = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, (CadDocumentBase)this, StringTable.GetString(1522677627));
		// Points take one attribute code per coordinate, e.g. limitsMin from Cad010 and Cad020;
		// the three-coordinate points add a third code such as Cad032.
		limitsMin = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020);
		limitsMax = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021);
		extentsMin = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad012, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad022, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad032);
		extentsMax = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034);
		viewportCenter = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad015, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad025, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad035);
		// Each point is registered with this entity through SaveTo after it is built;
		// insertionPoint, viewportPoint and originPoint get the same step further down.
		limitsMin.SaveTo(StringTable.GetString(1522677627), this);
		limitsMax.SaveTo(StringTable.GetString(1522677627), this);
		extentsMin.SaveTo(StringTable.GetString(1522677627), this);
		extentsMax.SaveTo(StringTable.GetString(1522677627), this);
		viewportCenter.SaveTo(StringTable.GetString(1522677627), this);
		// zoomScale, from Cad146, is created between the two groups of points and holds a double.
		zoomScale = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad146, (CadDocumentBase)this, StringTable.GetString(1522677627));
		insertionPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033);
		viewportPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad016, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad026, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad036);
		originPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad017, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad027, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad037);
		insertionPoint.SaveTo(StringTable.GetString(1522677627), this);
		viewportPoint.SaveTo(StringTable.GetString(1522677627), this);
		originPoint.SaveTo(StringTable.GetString(1522677627), this);
		printStyleMode = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad076, (CadDocumentBase)this, StringTable.GetString(1522677627));
		blockName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad330, (CadDocumentBase)this, StringTable.GetString(1522677627));
		printerConfig = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad331, (CadDocumentBase)this, StringTable.GetString(1522677627));
		mediaName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad345, (CadDocumentBase)this, StringTable.GetString(1522677627));
		plotStyleTable = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad346, (CadDocumentBase)this, StringTable.GetString(1522677627));
		viewName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad333, (CadDocumentBase)this, StringTable.GetString(1522677627));
	}

	/// <summary>
	/// Scalar getters read the attribute through GetValue52 and setters write through SetValue on
	/// the same object, with no checks or caching here.
	/// </summary>
	public string GetLayoutName()
	{
		return layoutName.GetValue52();
	}

	public void SetLayoutName(string value)
	{
		layoutName.SetValue(value);
	}

	public LayoutType GetLayoutType()
	{
		// The stored short is cast to LayoutType without a range check, so an undefined number
		// comes back as an unnamed enum value.
		return (LayoutType)layoutType.GetValue52();
	}

	public void SetLayoutType(LayoutType value)
	{
		// Narrowed to short to match the short entry created for Cad070.
		layoutType.SetValue((short)value);
	}

	public short GetTabOrder()
	{
		return tabOrder.GetValue52();
	}

	public void SetTabOrder(short value)
	{
		tabOrder.SetValue(value);
	}

	public CadPoint2D GetLimitsMin()
	{
		return limitsMin;
	}

	public void SetLimitsMin(CadPoint2D value)
	{
		// Point setters go through Assign, with the field passed by reference and the
		// constructor's string key, instead of plain assignment.
		Assign(ref limitsMin, value, StringTable.GetString(1522677627));
	}

	public CadPoint2D GetLimitsMax()
	{
		return limitsMax;
	}

	public void SetLimitsMax(CadPoint2D value)
	{
		Assign(ref limitsMax, value, StringTable.GetString(1522677627));
	}

	public CadPoint GetExtentsMin()
	{
		return extentsMin;
	}

	public void SetExtentsMin(CadPoint value)
	{
		Assign(ref extentsMin, value, StringTable.GetString(1522677627));
	}

	public CadPoint GetExtentsMax()
	{
		return extentsMax;
	}

	public void SetExtentsMax(CadPoint value)
	{
		Assign(ref extentsMax, value, StringTable.GetString(1522677627));
	}

	public CadPoint GetViewportCenter()
	{
		return viewportCenter;
	}

	public void SetViewportCenter(CadPoint value)
	{
		Assign(ref viewportCenter, value, StringTable.GetString(1522677627));
	}

	public double GetZoomScale()
	{
		return zoomScale.GetValue52();
	}

	public void SetZoomScale(double value)
	{
		zoomScale.SetValue(value);
	}

	public CadPoint GetInsertionPoint()
	{
		return insertionPoint;
	}

	public void SetInsertionPoint(CadPoint value)
	{
		Assign(ref insertionPoint, value, StringTable.GetString(1522677627));
	}

	public CadPoint GetViewportPoint()
	{
		return viewportPoint;
	}

	public void SetViewportPoint(CadPoint value)
	{
		Assign(ref viewportPoint, value, StringTable.GetString(1522677627));
	}

	public CadPoint GetOriginPoint()
	{
		return originPoint;
	}

	public void SetOriginPoint(CadPoint value)
	{
		Assign(ref originPoint, value, StringTable.GetString(1522677627));
	}

	public PrintStyleMode GetPrintStyleMode()
	{
		// Like the layout type, the print style mode is a short cast to the enum without
		// validation.
		return (PrintStyleMode)printStyleMode.GetValue52();
	}

	public void SetPrintStyleMode(PrintStyleMode value)
	{
		printStyleMode.SetValue((short)value);
	}

	public string GetBlockName()
	{
		return blockName.GetValue52();
	}

	public void SetBlockName(string value)
	{
		blockName.SetValue(value);
	}

	public string GetPrinterConfig()
	{
		return printerConfig.GetValue52();
	}

	public void SetPrinterConfig(string value)
	{
		printerConfig.SetValue(value);
	}

	public string GetMediaName()
	{
		return mediaName.GetValue52();
	}

	public void SetMediaName(string value)
	{
		mediaName.SetValue(value);
	}

	public string GetPlotStyleTable()
	{
		return plotStyleTable.GetValue52();
	}

	public void SetPlotStyleTable(string value)
	{
		plotStyleTable.SetValue(value);
	}

	public string GetViewName()
	{
		return viewName.GetValue52();
	}

	public void SetViewName(string value)
	{
		viewName.SetValue(value);
	}

	/// <summary>
	/// Reports Layout as this entity's kind for code that dispatches on GetRule.
	/// </summary>
	public override EntityKind GetRule()
	{
		return EntityKind.Layout;
	}

	/// <summary>
	/// The base copy runs first and copies the plot-settings fields. Only when the source is also a
	/// Layout are the layout fields below assigned from it; for any other document, only the base
	/// copy happens.
	/// </summary>
	internal override void CopyFrom(CadDocumentBase document)
	{
		base.CopyFrom(document);
		// The as-cast yields null for a source that is not a Layout, so the field copy is skipped
		// instead of throwing.
		Layout source = document as Layout;
		if (source != null)
		{
			// Covers all eighteen fields created in the constructor; any attribute added there
			// must be added here too, or copies keep the value built by their own constructor.
			layoutName = source.layoutName;
			layoutType = source.layoutType;
			tabOrder = source.tabOrder;
			limitsMin = source.limitsMin;
			limitsMax = source.limitsMax;
			extentsMin = source.extentsMin;
			extentsMax = source.extentsMax;
			viewportCenter = source.viewportCenter;
			zoomScale = source.zoomScale;
			insertionPoint = source.insertionPoint;
			viewportPoint = source.viewportPoint;
			originPoint = source.originPoint;
			printStyleMode = source.printStyleMode;
			blockName = source.blockName;
			printerConfig = source.printerConfig;
			mediaName = source.mediaName;
			plotStyleTable = source.plotStyleTable;
			viewName = source.viewName;
		}
	}
}
