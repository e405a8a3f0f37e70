/*
 * Models a viewport record as a set of typed property columns, each bound to a numeric group code,
 * and writes them back out as a sequential group-code stream. The constructor creates each column
 * and point object and attaches it to this element, through ColumnFactory.CreateAndRegisterColumn
 * for scalars or SaveTo for points. The Get/Set pairs then read or write those objects.
 * WriteContent is the output path: inherited fields first, then the viewport properties in a fixed
 * order, the frozen-layer list as repeated 331 entries, and the extended data last. Accept and
 * DwgObjectType let callers dispatch on the record kind without a type test.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class DwgViewport : StyledElement
{
	/// <summary>
	/// Scalar column fields are created once in the constructor, and no member reassigns them
	/// afterwards, so the getters and setters can dereference them without null checks once
	/// construction has finished.
	/// </summary>
	private ShortProperty colorIndex;
	private IntProperty trueColor;
	private StringProperty colorName;
	/// <summary>
	/// Vector3D and BindablePoint fields hold whole objects rather than columns, so their public
	/// setters swap the field's object instead of writing a Value on an existing column.
	/// </summary>
	private Vector3D ucsXAxis;
	private Vector3D ucsYAxis;
	private DoubleProperty backClipDistance;
	private StringProperty layerName;
	private Vector3D center;
	private ShortProperty shadeMode;
	private BoolProperty isSnapEnabled;
	private ShortProperty gridStyle;
	private ShortProperty snapStyle;
	private DoubleProperty elevation;
	private DoubleProperty frontClipDistance;
	/// <summary>
	/// Starts empty and gets no group code or column registration; WriteContent writes one 331
	/// field per element in list order, so an empty list contributes nothing for that code.
	/// </summary>
	private List<StringProperty> frozenLayers;
	private ShortProperty lineWeightScale;
	private BindablePoint primaryCorner;
	private DoubleProperty aspectRatio;
	private Vector3D ucsOrigin;
	private ShortProperty mode;
	private DoubleProperty lensLength;
	private StringProperty primaryText;
	private StringProperty defaultPlotStyleName;
	private StringProperty plotStyleNameHandle;
	private ShortProperty renderingMode;
	private StringProperty visualStyleName;
	private ShortProperty shadeLevel;
	private DoubleProperty snapRotation;
	private BindablePoint snapBase;
	private BindablePoint snapSpacing;
	private ShortProperty viewportStatus;
	private StringProperty backgroundName;
	private DoubleProperty gridAngle;
	private ShortProperty gridMode;
	private DoubleProperty viewTwist;
	private DoubleProperty lensLengthScale;
	private BindablePoint viewCenter;
	private DoubleProperty viewCenterShift;
	private Vector3D viewDirection;
	private StringProperty sunName;
	private StringProperty visualStyleHandle;
	private StringProperty materialName;
	private IntProperty selectedCount;
	private ShortProperty status;
	private IntProperty objectCount;
	/// <summary>
	/// Plain bool with no column and no group code: the constructor does not register it and
	/// WriteContent does not write it, so it lives only in memory.
	/// </summary>
	private bool isCurrent;
	private Vector3D viewTarget;
	private StringProperty auxiliaryText;
	private StringProperty shadeName;
	private DoubleProperty viewHeight;

	/// <summary>
	/// Each scalar column is created with its group code and this element as owner, which registers
	/// it. Each point is built from one code per axis and then attached with SaveTo. The order of
	/// registration here is not the order of output; WriteContent fixes that order on its own.
	/// </summary>
	public DwgViewport()
	{
		this.SetMode(DxfEntityType.VIEWPORT);
		// Axis codes step by ten: X at 10, Y at 20, Z at 30. The same pattern gives view direction
		// 16/26/36 and view target 17/27/37, and WriteContent writes the matching string codes per
		// axis.
		this.center = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
		this.center.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.viewHeight = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312964258));
		// The aspect-ratio column is stored through the private setter rather than by direct
		// assignment; GetAspectRatio and SetAspectRatio reach it only through
		// GetAspectRatioColumn.
		this.SetAspectRatioColumn(ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964258)));
		this.viewportStatus = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad068, this, StringDecoder.DecodeString(312964258));
		this.status = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad069, this, StringDecoder.DecodeString(312964258));
		// Two-axis points get only X and Y codes, here 12 and 22, so WriteContent writes no Z
		// value for them.
		this.viewCenter = new BindablePoint(CadGroupCode.Cad012, CadGroupCode.Cad022);
		this.viewCenter.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.snapBase = new BindablePoint(CadGroupCode.Cad013, CadGroupCode.Cad023);
		this.snapBase.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.snapSpacing = new BindablePoint(CadGroupCode.Cad014, CadGroupCode.Cad024);
		this.snapSpacing.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.primaryCorner = new BindablePoint(CadGroupCode.Cad015, CadGroupCode.Cad025);
		this.primaryCorner.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.viewDirection = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);
		this.viewDirection.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.viewTarget = new Vector3D(CadGroupCode.Cad017, CadGroupCode.Cad027, CadGroupCode.Cad037);
		this.viewTarget.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.lensLength = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312964258));
		this.frontClipDistance = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312964258));
		this.backClipDistance = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312964258));
		this.viewTwist = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312964258));
		this.snapRotation = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312964258));
		this.gridAngle = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad051, this, StringDecoder.DecodeString(312964258));
		this.shadeMode = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312964258));
		// The frozen-layer list is the only collection here and is not registered; its entries
		// reach the output only through the 331 loop in WriteContent.
		this.frozenLayers = new List<StringProperty>();
		this.objectCount = ColumnFactory.CreateAndRegisterColumn<IntProperty>(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964258));
		// Group 340 is registered like the other columns, but WriteContent writes it with
		// WriteProperty and EntriesByHandle instead of WriteField.
		this.auxiliaryText = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312964258));
		this.primaryText = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312964258));
		this.renderingMode = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312964258));
		this.gridMode = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964258));
		this.snapStyle = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad074, this, StringDecoder.DecodeString(312964258));
		// UCS origin and axes follow the same stride of ten starting at 110, 111 and 112, giving
		// 110/120/130, 111/121/131 and 112/122/132.
		this.ucsOrigin = new Vector3D(CadGroupCode.Cad110, CadGroupCode.Cad120, CadGroupCode.Cad130);
		this.ucsOrigin.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.ucsXAxis = new Vector3D(CadGroupCode.Cad111, CadGroupCode.Cad121, CadGroupCode.Cad131);
		this.ucsXAxis.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.ucsYAxis = new Vector3D(CadGroupCode.Cad112, CadGroupCode.Cad122, CadGroupCode.Cad132);
		this.ucsYAxis.SaveTo(StringDecoder.DecodeString(312964258), this);
		this.defaultPlotStyleName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad345, this, StringDecoder.DecodeString(312964258));
		this.plotStyleNameHandle = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad346, this, StringDecoder.DecodeString(312964258));
		this.mode = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad079, this, StringDecoder.DecodeString(312964258));
		this.elevation = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad146, this, StringDecoder.DecodeString(312964258));
		this.shadeLevel = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad170, this, StringDecoder.DecodeString(312964258));
		this.lineWeightScale = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad061, this, StringDecoder.DecodeString(312964258));
		this.layerName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad332, this, StringDecoder.DecodeString(312964258));
		this.visualStyleName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad333, this, StringDecoder.DecodeString(312964258));
		this.shadeName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad348, this, StringDecoder.DecodeString(312964258));
		this.isSnapEnabled = ColumnFactory.CreateAndRegisterColumn<BoolProperty>(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312964258));
		this.gridStyle = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad282, this, StringDecoder.DecodeString(312964258));
		this.lensLengthScale = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad141, this, StringDecoder.DecodeString(312964258));
		this.viewCenterShift = ColumnFactory.CreateAndRegisterColumn<DoubleProperty>(CadGroupCode.Cad142, this, StringDecoder.DecodeString(312964258));
		this.colorIndex = ColumnFactory.CreateAndRegisterColumn<ShortProperty>(CadGroupCode.Cad063, this, StringDecoder.DecodeString(312964258));
		this.trueColor = ColumnFactory.CreateAndRegisterColumn<IntProperty>(CadGroupCode.Cad421, this, StringDecoder.DecodeString(312964258));
		this.colorName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad431, this, StringDecoder.DecodeString(312964258));
		this.backgroundName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad361, this, StringDecoder.DecodeString(312964258));
		this.sunName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad335, this, StringDecoder.DecodeString(312964258));
		this.visualStyleHandle = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad343, this, StringDecoder.DecodeString(312964258));
		this.materialName = ColumnFactory.CreateAndRegisterColumn<StringProperty>(CadGroupCode.Cad344, this, StringDecoder.DecodeString(312964258));
		this.selectedCount = ColumnFactory.CreateAndRegisterColumn<IntProperty>(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312964258));
	}

	/// <summary>
	/// Private accessor pair over the aspect-ratio column; the public aspect-ratio methods go
	/// through it, so a change to how that column is stored only touches these two methods.
	/// </summary>
	private DoubleProperty GetAspectRatioColumn()
	{
		return this.aspectRatio;
	}

	private void SetAspectRatioColumn(DoubleProperty value)
	{
		this.aspectRatio = value;
	}

	/// <summary>
	/// Scalar accessors read or write the Value of the column created in the constructor, so a
	/// value set here is the one WriteContent later writes under that column's group code.
	/// </summary>
	public short GetColorIndex()
	{
		return this.colorIndex.Value;
	}

	public void SetColorIndex(short value)
	{
		this.colorIndex.Value = value;
	}

	public int GetTrueColor()
	{
		return this.trueColor.Value;
	}

	public void SetTrueColor(int value)
	{
		this.trueColor.Value = value;
	}

	public string GetColorName()
	{
		return this.colorName.Value;
	}

	public void SetColorName(string value)
	{
		this.colorName.Value = value;
	}

	public Vector3D GetUcsXAxis()
	{
		return this.ucsXAxis;
	}

	/// <summary>
	/// Replaces the stored vector and does not call SaveTo on the new one; WriteContent reads X, Y
	/// and Z from whatever object the field holds at write time.
	/// </summary>
	public void SetUcsXAxis(Vector3D value)
	{
		this.ucsXAxis = value;
	}

	public Vector3D GetUcsYAxis()
	{
		return this.ucsYAxis;
	}

	public void SetUcsYAxis(Vector3D value)
	{
		this.ucsYAxis = value;
	}

	public double GetBackClipDistance()
	{
		return this.backClipDistance.Value;
	}

	public void SetBackClipDistance(double value)
	{
		this.backClipDistance.Value = value;
	}

	public string GetLayerName()
	{
		return this.layerName.Value;
	}

	public void SetLayerName(string value)
	{
		this.layerName.Value = value;
	}

	/// <summary>
	/// WriteContent reads this vector's X, Y and Z through this getter for group codes 10, 20 and
	/// 30.
	/// </summary>
	public Vector3D GetCenter()
	{
		return this.center;
	}

	public void SetCenter(Vector3D value)
	{
		this.center = value;
	}

	public short GetShadeMode()
	{
		return this.shadeMode.Value;
	}

	public void SetShadeMode(short value)
	{
		this.shadeMode.Value = value;
	}

	public bool GetIsSnapEnabled()
	{
		return this.isSnapEnabled.Value;
	}

	public void SetIsSnapEnabled(bool value)
	{
		this.isSnapEnabled.Value = value;
	}

	public short GetGridStyle()
	{
		return this.gridStyle.Value;
	}

	public void SetGridStyle(short value)
	{
		this.gridStyle.Value = value;
	}

	public short GetSnapStyle()
	{
		return this.snapStyle.Value;
	}

	public void SetSnapStyle(short value)
	{
		this.snapStyle.Value = value;
	}

	public double GetElevation()
	{
		return this.elevation.Value;
	}

	public void SetElevation(double value)
	{
		this.elevation.Value = value;
	}

	public double GetFrontClipDistance()
	{
		return this.frontClipDistance.Value;
	}

	public void SetFrontClipDistance(double value)
	{
		this.frontClipDistance.Value = value;
	}

	/// <summary>
	/// Returns the List instance that WriteContent enumerates, so entries a caller adds to it are
	/// written as extra 331 fields.
	/// </summary>
	public List<StringProperty> GetFrozenLayers()
	{
		return this.frozenLayers;
	}

	/// <summary>
	/// Replaces the whole list; the value must not be null, because WriteContent enumerates it with
	/// foreach, which throws NullReferenceException on a null list.
	/// </summary>
	public void SetFrozenLayers(List<StringProperty> value)
	{
		this.frozenLayers = value;
	}

	public short GetLineWeightScale()
	{
		return this.lineWeightScale.Value;
	}

	public void SetLineWeightScale(short value)
	{
		this.lineWeightScale.Value = value;
	}

	public BindablePoint GetPrimaryCorner()
	{
		return this.primaryCorner;
	}

	/// <summary>
	/// Swaps the point object only; WriteContent writes its X and Y under 15 and 25.
	/// </summary>
	public void SetPrimaryCorner(BindablePoint value)
	{
		this.primaryCorner = value;
	}

	/// <summary>
	/// Reads through GetAspectRatioColumn, the only access path to the aspectRatio field;
	/// WriteContent writes this value under group 41.
	/// </summary>
	public double GetAspectRatio()
	{
		return (double)this.GetAspectRatioColumn().Value;
	}

	public void SetAspectRatio(double value)
	{
		this.GetAspectRatioColumn().Value = value;
	}

	public Vector3D GetUcsOrigin()
	{
		return this.ucsOrigin;
	}

	public void SetUcsOrigin(Vector3D value)
	{
		this.ucsOrigin = value;
	}

	public short GetMode()
	{
		return this.mode.Value;
	}

	/// <summary>
	/// Writes the Value of the column registered at Cad079; WriteContent writes it under "79",
	/// after the two plot-style properties.
	/// </summary>
	public void SetMode(short value)
	{
		this.mode.Value = value;
	}

	public double GetLensLength()
	{
		return this.lensLength.Value;
	}

	public void SetLensLength(double value)
	{
		this.lensLength.Value = value;
	}

	public string GetPrimaryText()
	{
		return this.primaryText.Value;
	}

	public void SetPrimaryText(string value)
	{
		this.primaryText.Value = value;
	}

	public string GetDefaultPlotStyleName()
	{
		return this.defaultPlotStyleName.Value;
	}

	public void SetDefaultPlotStyleName(string value)
	{
		this.defaultPlotStyleName.Value = value;
	}

	public string GetPlotStyleNameHandle()
	{
		return this.plotStyleNameHandle.Value;
	}

	public void SetPlotStyleNameHandle(string value)
	{
		this.plotStyleNameHandle.Value = value;
	}

	public short GetRenderingMode()
	{
		return this.renderingMode.Value;
	}

	public void SetRenderingMode(short value)
	{
		this.renderingMode.Value = value;
	}

	public string GetVisualStyleName()
	{
		return this.visualStyleName.Value;
	}

	public void SetVisualStyleName(string value)
	{
		this.visualStyleName.Value = value;
	}

	public short GetShadeLevel()
	{
		return this.shadeLevel.Value;
	}

	public void SetShadeLevel(short value)
	{
		this.shadeLevel.Value = value;
	}

	public double GetSnapRotation()
	{
		return this.snapRotation.Value;
	}

	public void SetSnapRotation(double value)
	{
		this.snapRotation.Value = value;
	}

	public BindablePoint GetSnapBase()
	{
		return this.snapBase;
	}

	/// <summary>
	/// Like the other point setters, this swaps the object without SaveTo; WriteContent writes snap
	/// base X and Y under 13 and 23.
	/// </summary>
	public void SetSnapBase(BindablePoint value)
	{
		this.snapBase = value;
	}

	public BindablePoint GetSnapSpacing()
	{
		return this.snapSpacing;
	}

	public void SetSnapSpacing(BindablePoint value)
	{
		this.snapSpacing = value;
	}

	public short GetViewportStatus()
	{
		return this.viewportStatus.Value;
	}

	public void SetViewportStatus(short value)
	{
		this.viewportStatus.Value = value;
	}

	public string GetBackgroundName()
	{
		return this.backgroundName.Value;
	}

	public void SetBackgroundName(string value)
	{
		this.backgroundName.Value = value;
	}

	public double GetGridAngle()
	{
		return this.gridAngle.Value;
	}

	public void SetGridAngle(double value)
	{
		this.gridAngle.Value = value;
	}

	public short GetGridMode()
	{
		return this.gridMode.Value;
	}

	public void SetGridMode(short value)
	{
		this.gridMode.Value = value;
	}

	public double GetViewTwist()
	{
		return this.viewTwist.Value;
	}

	public void SetViewTwist(double value)
	{
		this.viewTwist.Value = value;
	}

	public double GetLensLengthScale()
	{
		return this.lensLengthScale.Value;
	}

	public void SetLensLengthScale(double value)
	{
		this.lensLengthScale.Value = value;
	}

	public BindablePoint GetViewCenter()
	{
		return this.viewCenter;
	}

	/// <summary>
	/// WriteContent writes the view center's X and Y under 12 and 22, right after the two short
	/// values at 68 and 69.
	/// </summary>
	public void SetViewCenter(BindablePoint value)
	{
		this.viewCenter = value;
	}

	public double GetViewCenterShift()
	{
		return this.viewCenterShift.Value;
	}

	public void SetViewCenterShift(double value)
	{
		this.viewCenterShift.Value = value;
	}

	public Vector3D GetViewDirection()
	{
		return this.viewDirection;
	}

	public void SetViewDirection(Vector3D value)
	{
		this.viewDirection = value;
	}

	public string GetSunName()
	{
		return this.sunName.Value;
	}

	public void SetSunName(string value)
	{
		this.sunName.Value = value;
	}

	public string GetVisualStyleHandle()
	{
		return this.visualStyleHandle.Value;
	}

	public void SetVisualStyleHandle(string value)
	{
		this.visualStyleHandle.Value = value;
	}

	public string GetMaterialName()
	{
		return this.materialName.Value;
	}

	public void SetMaterialName(string value)
	{
		this.materialName.Value = value;
	}

	/// <summary>
	/// Group 91 is the last viewport property WriteContent writes before the extended data.
	/// </summary>
	public int GetSelectedCount()
	{
		return this.selectedCount.Value;
	}

	public void SetSelectedCount(int value)
	{
		this.selectedCount.Value = value;
	}

	public short GetStatus()
	{
		return this.status.Value;
	}

	public void SetStatus(short value)
	{
		this.status.Value = value;
	}

	public int GetObjectCount()
	{
		return this.objectCount.Value;
	}

	public void SetObjectCount(int value)
	{
		this.objectCount.Value = value;
	}

	/// <summary>
	/// Reads the plain field, not a column, so no group code carries this value into the output.
	/// </summary>
	public bool GetIsCurrent()
	{
		return this.isCurrent;
	}

	public void SetIsCurrent(bool value)
	{
		this.isCurrent = value;
	}

	public Vector3D GetViewTarget()
	{
		return this.viewTarget;
	}

	public void SetViewTarget(Vector3D value)
	{
		this.viewTarget = value;
	}

	public string GetAuxiliaryText()
	{
		return this.auxiliaryText.Value;
	}

	public void SetAuxiliaryText(string value)
	{
		this.auxiliaryText.Value = value;
	}

	public string GetShadeName()
	{
		return this.shadeName.Value;
	}

	public void SetShadeName(string value)
	{
		this.shadeName.Value = value;
	}

	public double GetViewHeight()
	{
		return this.viewHeight.Value;
	}

	public void SetViewHeight(double value)
	{
		this.viewHeight.Value = value;
	}

	/// <summary>
	/// Fixed for every instance; it does not depend on the mode column or on any value set through
	/// the accessors.
	/// </summary>
	public override DwgObjectKind2 DwgObjectType
	{
		get
		{
			return DwgObjectKind2.VIEWPORT;
		}
	}

	/// <summary>
	/// Hands this instance to the visitor's VisitRecord45, so the handler is chosen by this
	/// override rather than by a type test at the call site.
	/// </summary>
	internal override void Accept(RecordVisitor visitor)
	{
		visitor.VisitRecord45(this);
	}

	/// <summary>
	/// Output is order-sensitive: each call appends to the stream, so the sequence of calls here is
	/// the sequence of group codes in the output, and moving a call moves its code.
	/// </summary>
	internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
	{
		// Inherited fields go out before any viewport group code.
		base.SaveFields(writer, stream, string.Empty, false);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964258), AutoCadVersion.NONE, 3, 1);
		// Each point is split into one field per axis; for the center, X, Y and Z go out under 10,
		// 20 and 30, matching the codes given to the Vector3D in the constructor.
		writer.WriteField(stream, "10", this.GetCenter().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "20", this.GetCenter().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "30", this.GetCenter().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "40", this.GetViewHeight(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "41", this.GetAspectRatio(), AutoCadVersion.NONE, 3, 1);
		// The string codes passed to WriteField repeat the CadGroupCode numbers used in the
		// constructor, such as Cad068 and "68"; changing one without the other makes the written
		// code differ from the registered column's code.
		writer.WriteField(stream, "68", this.GetViewportStatus(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "69", this.GetStatus(), AutoCadVersion.NONE, 3, 1);
		// Two-axis points write only X and Y: view center 12/22, snap base 13/23, snap spacing
		// 14/24 and primary corner 15/25.
		writer.WriteField(stream, "12", this.GetViewCenter().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "22", this.GetViewCenter().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "13", this.GetSnapBase().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "23", this.GetSnapBase().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "14", this.GetSnapSpacing().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "24", this.GetSnapSpacing().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "15", this.GetPrimaryCorner().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "25", this.GetPrimaryCorner().Y, AutoCadVersion.NONE, 3, 1);
		// Three-axis vectors write X, Y and Z in that order, view direction under 16/26/36 and
		// view target under 17/27/37.
		writer.WriteField(stream, "16", this.GetViewDirection().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "26", this.GetViewDirection().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "36", this.GetViewDirection().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "17", this.GetViewTarget().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "27", this.GetViewTarget().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "37", this.GetViewTarget().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "42", this.GetLensLength(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "43", this.GetFrontClipDistance(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "44", this.GetBackClipDistance(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "45", this.GetViewTwist(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "50", this.GetSnapRotation(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "51", this.GetGridAngle(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "72", this.GetShadeMode(), AutoCadVersion.NONE, 3, 1);
		// Writes one 331 field per list element using its Value; with an empty list no 331 field
		// appears and group 90 follows group 72 directly.
		foreach (StringProperty current in this.GetFrozenLayers())
		{
			writer.WriteField(stream, "331", current.Value, AutoCadVersion.NONE, 3, 1);
		}
		writer.WriteField(stream, "90", this.GetObjectCount(), AutoCadVersion.NONE, 3, 1);
		// From here two write calls are mixed: WriteField takes a string code and
		// AutoCadVersion.NONE, while WriteProperty takes a CadGroupCode, EntriesByHandle and the
		// same name argument the constructor passed when creating the columns.
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad340, this.GetAuxiliaryText(), StringDecoder.DecodeString(312964258));
		writer.WriteField(stream, "1", this.GetPrimaryText(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "281", this.GetRenderingMode(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "71", this.GetGridMode(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "74", this.GetSnapStyle(), AutoCadVersion.NONE, 3, 1);
		// UCS vectors use a stride of ten per axis: origin 110/120/130, X axis 111/121/131 and Y
		// axis 112/122/132.
		writer.WriteField(stream, "110", this.GetUcsOrigin().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "120", this.GetUcsOrigin().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "130", this.GetUcsOrigin().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "111", this.GetUcsXAxis().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "121", this.GetUcsXAxis().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "131", this.GetUcsXAxis().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "112", this.GetUcsYAxis().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "122", this.GetUcsYAxis().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "132", this.GetUcsYAxis().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad345, this.GetDefaultPlotStyleName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad346, this.GetPlotStyleNameHandle(), StringDecoder.DecodeString(312964258));
		writer.WriteField(stream, "79", this.GetMode(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "146", this.GetElevation(), AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, "170", this.GetShadeLevel(), AutoCadVersion.NONE, 3, 1);
		// From group 61 through group 91, every property goes through WriteProperty instead of
		// WriteField, whether it is a short, bool, double, int or string column.
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad061, this.GetLineWeightScale(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad332, this.GetLayerName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad333, this.GetVisualStyleName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad348, this.GetShadeName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad292, this.GetIsSnapEnabled(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad282, this.GetGridStyle(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad141, this.GetLensLengthScale(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad142, this.GetViewCenterShift(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad063, this.GetColorIndex(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad421, this.GetTrueColor(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad431, this.GetColorName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad361, this.GetBackgroundName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad335, this.GetSunName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad343, this.GetVisualStyleHandle(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad344, this.GetMaterialName(), StringDecoder.DecodeString(312964258));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad091, this.GetSelectedCount(), StringDecoder.DecodeString(312964258));
		// Extended data comes last, after every viewport group code.
		writer.WriteXdata(stream, XdataContainer);
	}
}
