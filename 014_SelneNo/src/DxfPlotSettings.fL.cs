[Label]
internal partial class CadEntity9 : CadEntity8
{
	/// <summary>
	/// plotStyleInfo is a Point2D2 rather than a CadPoint2D and is attached with BindEntity instead
	/// of SaveTo; the other four point fields use SaveTo.
	/// </summary>
	private Point2D2 plotStyleInfo;

	private CadPoint2D paperMargins;

	private CadPoint2D plotWindowUpperRight;

	private CadPoint2D plotWindowLowerLeft;

	private CadPoint2D plotViewport;

	/// <summary>
	/// Fixes the object type to PLOTSETTINGS. Layout's constructor runs this first, so every plot
	/// attribute exists before Layout switches the type to LAYOUT and adds its own attributes.
	/// </summary>
	public CadEntity9()
		: this(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.PLOTSETTINGS)
	{
	}

	/// <summary>
	/// Sets the type first, then creates each attribute through CadAttributeFactory with this
	/// entity as owner and one shared string-table index, which differs from the index Layout
	/// passes.
	/// </summary>
	private CadEntity9(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName objectType)
	{
		SetObjectType(objectType);
		pageSetupName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad001, (CadDocumentBase)this, StringTable.GetString(1522676866));
		canonicalMediaName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002, (CadDocumentBase)this, StringTable.GetString(1522676866));
		plotDeviceName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad004, (CadDocumentBase)this, StringTable.GetString(1522676866));
		printerName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad006, (CadDocumentBase)this, StringTable.GetString(1522676866));
		// The margins use codes Cad040 to Cad043, in the order left, bottom, right, top.
		marginLeft = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522676866));
		marginBottom = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, (CadDocumentBase)this, StringTable.GetString(1522676866));
		marginRight = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, (CadDocumentBase)this, StringTable.GetString(1522676866));
		marginTop = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad043, (CadDocumentBase)this, StringTable.GetString(1522676866));
		// Built from Cad044 and Cad045 and attached at once with BindEntity, before the CadPoint2D
		// fields are created.
		plotStyleInfo = new Point2D2(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad044, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad045);
		plotStyleInfo.BindEntity(StringTable.GetString(1522676866), this);
		paperMargins = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad046, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad047);
		// The window corners are created lower-left first, from Cad048/Cad049, then upper-right
		// from Cad140/Cad141, the opposite of the field declaration order.
		plotWindowLowerLeft = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad048, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad049);
		plotWindowUpperRight = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad140, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad141);
		// The three points are registered with SaveTo only after all of them are built;
		// plotViewport gets the same step after its own creation below.
		paperMargins.SaveTo(StringTable.GetString(1522676866), this);
		plotWindowLowerLeft.SaveTo(StringTable.GetString(1522676866), this);
		plotWindowUpperRight.SaveTo(StringTable.GetString(1522676866), this);
		// The custom scale is kept as a separate numerator and denominator; no ratio is computed
		// here, so a zero denominator is stored as is.
		customScaleNumerator = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad142, (CadDocumentBase)this, StringTable.GetString(1522676866));
		customScaleDenominator = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad143, (CadDocumentBase)this, StringTable.GetString(1522676866));
		// Enumerated settings are stored as short entries, from Cad070 and from Cad072 to Cad078;
		// styleSheet, a string from Cad007, is created among them.
		paperSize = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522676866));
		plotOrientation = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad072, (CadDocumentBase)this, StringTable.GetString(1522676866));
		paperUnits = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073, (CadDocumentBase)this, StringTable.GetString(1522676866));
		shadePlot = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad074, (CadDocumentBase)this, StringTable.GetString(1522676866));
		styleSheet = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad007, (CadDocumentBase)this, StringTable.GetString(1522676866));
		unitsType = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad075, (CadDocumentBase)this, StringTable.GetString(1522676866));
		scaleType = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad076, (CadDocumentBase)this, StringTable.GetString(1522676866));
		plotType = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad077, (CadDocumentBase)this, StringTable.GetString(1522676866));
		plotRotation = (CadShortEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad078, (CadDocumentBase)this, StringTable.GetString(1522676866));
		scaleFactor = (CadDoubleProperty)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad147, (CadDocumentBase)this, StringTable.GetString(1522676866));
		plotViewport = new CadPoint2D(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad148, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad149);
		plotViewport.SaveTo(StringTable.GetString(1522676866), this);
		plotSettingsName = (CadStringEntry)(object)CadAttributeFactory.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad333, (CadDocumentBase)this, StringTable.GetString(1522676866));
	}

	/// <summary>
	/// Scalar getters and setters delegate to the attribute objects, GetValue52 to read and
	/// SetValue to write, with no validation here.
	/// </summary>
	public string GetPlotSettingsName()
	{
		return plotSettingsName.GetValue52();
	}

	public void SetPlotSettingsName(string value)
	{
		plotSettingsName.SetValue(value);
	}

	public CadPoint2D GetPlotViewport()
	{
		return plotViewport;
	}

	public void SetPlotViewport(CadPoint2D value)
	{
		// Point setters replace the field through Assign, by reference, with the constructor's
		// string index instead of plain assignment.
		Assign(ref plotViewport, value, StringTable.GetString(1522676866));
	}

	public double GetScaleFactor()
	{
		return scaleFactor.GetValue52();
	}

	public void SetScaleFactor(double value)
	{
		scaleFactor.SetValue(value);
	}

	/// <summary>
	/// Rotation is returned as the raw short, not as an enum.
	/// </summary>
	public short GetPlotRotation()
	{
		return plotRotation.GetValue52();
	}

	public void SetPlotRotation(short value)
	{
		plotRotation.SetValue(value);
	}

	public PlotType GetPlotType()
	{
		// Enum getters cast the stored short without checking that it is defined, so an unknown
		// code yields an unnamed enum value instead of an error.
		return (PlotType)plotType.GetValue52();
	}

	public void SetPlotType(PlotType value)
	{
		plotType.SetValue((short)value);
	}

	public ScaleType GetScaleType()
	{
		return (ScaleType)scaleType.GetValue52();
	}

	public void SetScaleType(ScaleType value)
	{
		scaleType.SetValue((short)value);
	}

	public UnitsType GetUnitsType()
	{
		return (UnitsType)unitsType.GetValue52();
	}

	public void SetUnitsType(UnitsType value)
	{
		unitsType.SetValue((short)value);
	}

	public string GetStyleSheet()
	{
		return styleSheet.GetValue52();
	}

	public void SetStyleSheet(string value)
	{
		styleSheet.SetValue(value);
	}

	public ShadePlotType GetShadePlot()
	{
		return (ShadePlotType)shadePlot.GetValue52();
	}

	public void SetShadePlot(ShadePlotType value)
	{
		shadePlot.SetValue((short)value);
	}

	public PaperUnitsType GetPaperUnits()
	{
		return (PaperUnitsType)paperUnits.GetValue52();
	}

	public void SetPaperUnits(PaperUnitsType value)
	{
		paperUnits.SetValue((short)value);
	}

	public PlotOrientationType GetPlotOrientation()
	{
		return (PlotOrientationType)plotOrientation.GetValue52();
	}

	public void SetPlotOrientation(PlotOrientationType value)
	{
		plotOrientation.SetValue((short)value);
	}

	public PaperSizeType GetPaperSize()
	{
		return (PaperSizeType)paperSize.GetValue52();
	}

	public void SetPaperSize(PaperSizeType value)
	{
		paperSize.SetValue((short)value);
	}

	/// <summary>
	/// The numerator and denominator are returned separately, so callers form the ratio and must
	/// handle a zero denominator.
	/// </summary>
	public double GetCustomScaleNumerator()
	{
		return customScaleNumerator.GetValue52();
	}

	public void SetCustomScaleNumerator(double value)
	{
		customScaleNumerator.SetValue(value);
	}

	public double GetCustomScaleDenominator()
	{
		return customScaleDenominator.GetValue52();
	}

	public void SetCustomScaleDenominator(double value)
	{
		customScaleDenominator.SetValue(value);
	}

	public CadPoint2D GetPlotWindowLowerLeft()
	{
		return plotWindowLowerLeft;
	}

	public void SetPlotWindowLowerLeft(CadPoint2D value)
	{
		Assign(ref plotWindowLowerLeft, value, StringTable.GetString(1522676866));
	}

	public CadPoint2D GetPlotWindowUpperRight()
	{
		return plotWindowUpperRight;
	}

	public void SetPlotWindowUpperRight(CadPoint2D value)
	{
		Assign(ref plotWindowUpperRight, value, StringTable.GetString(1522676866));
	}

	public CadPoint2D GetPaperMargins()
	{
		return paperMargins;
	}

	public void SetPaperMargins(CadPoint2D value)
	{
		Assign(ref paperMargins, value, StringTable.GetString(1522676866));
	}

	public Point2D2 GetPlotStyleInfo()
	{
		return plotStyleInfo;
	}

	public void SetPlotStyleInfo(Point2D2 value)
	{
		// Takes the same Assign path as the CadPoint2D setters, but for the Point2D2 field.
		Assign(ref plotStyleInfo, value, StringTable.GetString(1522676866));
	}

	public double GetMarginTop()
	{
		return marginTop.GetValue52();
	}

	public void SetMarginTop(double value)
	{
		marginTop.SetValue(value);
	}

	public double GetMarginRight()
	{
		return marginRight.GetValue52();
	}

	public void SetMarginRight(double value)
	{
		marginRight.SetValue(value);
	}

	public double GetMarginBottom()
	{
		return marginBottom.GetValue52();
	}

	public void SetMarginBottom(double value)
	{
		marginBottom.SetValue(value);
	}

	public double GetMarginLeft()
	{
		return marginLeft.GetValue52();
	}

	public void SetMarginLeft(double value)
	{
		marginLeft.SetValue(value);
	}

	public string GetPrinterName()
	{
		return printerName.GetValue52();
	}

	public void SetPrinterName(string value)
	{
		printerName.SetValue(value);
	}

	public string GetPlotDeviceName()
	{
		return plotDeviceName.GetValue52();
	}

	public void SetPlotDeviceName(string value)
	{
		plotDeviceName.SetValue(value);
	}

	public string GetCanonicalMediaName()
	{
		return canonicalMediaName.GetValue52();
	}

	public void SetCanonicalMediaName(string value)
	{
		canonicalMediaName.SetValue(value);
	}

	public string GetPageSetupName()
	{
		return pageSetupName.GetValue52();
	}

	public void SetPageSetupName(string value)
	{
		pageSetupName.SetValue(value);
	}

	/// <summary>
	/// The base copy runs first; then, only for a CadEntity9 source, all twenty-six fields created
	/// in the constructor are assigned. A Layout source passes this test too, and Layout's own
	/// override calls this one before copying its fields.
	/// </summary>
	internal override void CopyFrom(CadDocumentBase document)
	{
		base.CopyFrom(document);
		// A source that is not a CadEntity9 gives null from the as-cast, so only the base state is
		// copied.
		CadEntity9 source = document as CadEntity9;
		if (source != null)
		{
			// Any attribute added to the constructor must be added to this list too, or copies
			// keep the value built by their own constructor.
			pageSetupName = source.pageSetupName;
			canonicalMediaName = source.canonicalMediaName;
			plotDeviceName = source.plotDeviceName;
			printerName = source.printerName;
			marginLeft = source.marginLeft;
			marginBottom = source.marginBottom;
			marginRight = source.marginRight;
			marginTop = source.marginTop;
			plotStyleInfo = source.plotStyleInfo;
			paperMargins = source.paperMargins;
			plotWindowUpperRight = source.plotWindowUpperRight;
			plotWindowLowerLeft = source.plotWindowLowerLeft;
			customScaleDenominator = source.customScaleDenominator;
			customScaleNumerator = source.customScaleNumerator;
			paperSize = source.paperSize;
			plotOrientation = source.plotOrientation;
			paperUnits = source.paperUnits;
			shadePlot = source.shadePlot;
			styleSheet = source.styleSheet;
			unitsType = source.unitsType;
			scaleType = source.scaleType;
			plotType = source.plotType;
			plotRotation = source.plotRotation;
			scaleFactor = source.scaleFactor;
			plotViewport = source.plotViewport;
			plotSettingsName = source.plotSettingsName;
		}
	}

	/// <summary>
	/// Reaches the private constructor, so code in this assembly can build this attribute set under
	/// any object type, not only PLOTSETTINGS.
	/// </summary>
	internal static CadEntity9 Create(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName objectType)
	{
		return new CadEntity9(objectType);
	}
}
