using System;
using System.Collections.Generic;

using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

/// <summary>
/// Represents the base options block of a layered document.
/// </summary>
[StringValue]
internal abstract class ImageOptionsBase3 : ChunkDescriptor, IDocumentSettings
{
	/// <summary>
	/// The list of the wrapped layers.
	/// </summary>
	private ContainerSegment[] _layers;

	/// <summary>
	/// The optional values block, present only while the settings are visible.
	/// </summary>
	private PsdResourceBlock _extraBlock;

	/// <summary>
	/// The channel count.
	/// </summary>
	private int _channelCount;

	/// <summary>
	/// The bit depth.
	/// </summary>
	private int _bitDepth;

	/// <summary>
	/// The merge mode.
	/// </summary>
	private int _mergeMode;

	/// <summary>
	/// The label.
	/// </summary>
	private string _label;

	/// <summary>
	/// The display name.
	/// </summary>
	private CadName _displayName;

	/// <summary>
	/// The layer map.
	/// </summary>
	private Dictionary<string, ContainerSegment> _layerMap;

	/// <summary>
	/// The top bound record.
	/// </summary>
	private ContainerSegment _top;

	/// <summary>
	/// The left bound record.
	/// </summary>
	private ContainerSegment _left;

	/// <summary>
	/// The bottom bound record.
	/// </summary>
	private ContainerSegment _bottom;

	/// <summary>
	/// The right bound record.
	/// </summary>
	private ContainerSegment _right;

	/// <summary>
	/// The offsets.
	/// </summary>
	private double[] _offsets;

	/// <summary>
	/// The unique identifier.
	/// </summary>
	private Guid _identifier;

	/// <summary>
	/// The order.
	/// </summary>
	private int _order;

	/// <summary>
	/// The width.
	/// </summary>
	private int _width;

	/// <summary>
	/// The height.
	/// </summary>
	private int _height;

	/// <summary>
	/// The layout.
	/// </summary>
	private ColorKind _layout;

	/// <summary>
	/// Whether the settings are visible.
	/// </summary>
	private bool _visible;

	/// <summary>
	/// The measure units.
	/// </summary>
	private MeasureUnit _units;

	/// <summary>
	/// The visibility layer.
	/// </summary>
	private DualStringLayer _visibilityLayer;

	/// <summary>
	/// The mode layer.
	/// </summary>
	private DualStringLayer _modeLayer;

	/// <summary>
	/// The spacing record.
	/// </summary>
	private ScaleRecord _spacing;

	/// <summary>
	/// The ratio record.
	/// </summary>
	private ScaleRecord _ratio;

	/// <summary>
	/// The zoom record.
	/// </summary>
	private ScaleRecord _zoom;

	/// <summary>
	/// The columns record.
	/// </summary>
	private IntegerRecord _columns;

	/// <summary>
	/// The rows record.
	/// </summary>
	private IntegerRecord _rows;

	/// <summary>
	/// The padding values record.
	/// </summary>
	private DoubleArrayRecord _paddingRecord;

	/// <summary>
	/// The angles record.
	/// </summary>
	private DoubleArrayRecord _anglesRecord;

	/// <summary>
	/// Resets the sub blocks.
	/// </summary>
	internal abstract void ResetSubBlocks();

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageOptionsBase3"/> class.
	/// </summary>
	/// <param name="identifier">A unique identifier of the resource.</param>
	/// <param name="visible">If set to <c>true</c> the settings are visible.</param>
	internal ImageOptionsBase3(Guid identifier, bool visible) : this()
	{
		// The parameterless constructor runs first and sets units, depth, channels, names and the
		// offsets; these values then override or extend it.
		this._identifier = identifier;
		this._visible = visible;
		this._width = 1;
		this._order = 1;
		this._height = 16;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ImageOptionsBase3"/> class.
	/// </summary>
	internal ImageOptionsBase3()
	{
		this._units = MeasureUnit.Pixels;
		this._bitDepth = 16;
		this._channelCount = 3;
		this._label = ResourceStrings2.GetString(-923292694);
		this._displayName = new CadName(ResourceStrings2.GetString(-923787413));
		// Eight offsets start at zero.
		this._offsets = new double[8];

		// An empty map exists from construction, so indexer lookups return null until layers are
		// applied.
		this.InitializeLayerMap();
	}
	#endregion

	#region Properties

	/// <summary>
	/// Gets the kind.
	/// </summary>
	public int GetKind()
	{
		return this._channelCount;
	}

	/// <summary>
	/// Sets the channel count.
	/// </summary>
	internal void SetChannelCount(int value)
	{
		this._channelCount = value;
	}

	/// <summary>
	/// Gets the unique identifier.
	/// </summary>
	public virtual Guid GetIdentifier()
	{
		return this._identifier;
	}

	/// <summary>
	/// Sets the unique identifier.
	/// </summary>
	public virtual void SetIdentifier(Guid value)
	{
		this._identifier = value;
	}

	/// <summary>
	/// Determines whether the settings are visible.
	/// </summary>
	public bool IsVisible()
	{
		return this._visible;
	}

	/// <summary>
	/// Sets whether the settings are visible.
	/// </summary>
	public void SetVisible(bool value)
	{
		this._visible = value;
		this.UpdateVisibility();
	}

	/// <summary>
	/// Gets the order.
	/// </summary>
	public virtual int GetOrder()
	{
		return this._order;
	}

	/// <summary>
	/// Sets the order.
	/// </summary>
	public virtual void SetOrder(int value)
	{
		this._order = value;
	}

	/// <summary>
	/// Gets the width.
	/// </summary>
	public virtual int GetWidth()
	{
		return this._width;
	}

	/// <summary>
	/// Sets the width.
	/// </summary>
	public virtual void SetWidth(int value)
	{
		this._width = value;
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	public virtual int GetHeight()
	{
		return this._height;
	}

	/// <summary>
	/// Sets the height.
	/// </summary>
	public virtual void SetHeight(int value)
	{
		this._height = value;
	}

	/// <summary>
	/// Gets the layout.
	/// </summary>
	public virtual ColorKind GetLayout()
	{
		return this._layout;
	}

	/// <summary>
	/// Sets the layout.
	/// </summary>
	public virtual void SetLayout(ColorKind value)
	{
		this._layout = value;
	}

	/// <summary>
	/// Gets the left bound.
	/// </summary>
	public double GetLeft()
	{
		return this.GetMeasure(this._left, ResourceStrings2.GetString(-923674901));
	}

	/// <summary>
	/// Sets the left bound.
	/// </summary>
	public void SetLeft(double value)
	{
		this.SetMeasure(this._left, value);
	}

	/// <summary>
	/// Gets the top bound.
	/// </summary>
	public double GetTop()
	{
		return this.GetMeasure(this._top, ResourceStrings2.GetString(-923787408));
	}

	/// <summary>
	/// Sets the top bound.
	/// </summary>
	public void SetTop(double value)
	{
		this.SetMeasure(this._top, value);
	}

	/// <summary>
	/// Gets the right bound.
	/// </summary>
	public double GetRight()
	{
		return this.GetMeasure(this._right, ResourceStrings2.GetString(-923787450));
	}

	/// <summary>
	/// Sets the right bound.
	/// </summary>
	public void SetRight(double value)
	{
		this.SetMeasure(this._right, value);
	}

	/// <summary>
	/// Gets the bottom bound.
	/// </summary>
	public double GetBottom()
	{
		return this.GetMeasure(this._bottom, ResourceStrings2.GetString(-923787446));
	}

	/// <summary>
	/// Sets the bottom bound.
	/// </summary>
	public void SetBottom(double value)
	{
		this.SetMeasure(this._bottom, value);
	}

	/// <summary>
	/// Gets the bounds.
	/// </summary>
	public Rectangle GetBounds()
	{
		// Each bound is rounded to the nearest integer independently; a left of 2.5 becomes 2
		// under the banker's rounding Math.Round uses by default.
		int left = (int)Math.Round(this.GetLeft());
		int top = (int)Math.Round(this.GetTop());
		return Rectangle.FromLeftTopRightBottom(left, top, (int)Math.Round(this.GetRight()), (int)Math.Round(this.GetBottom()));
	}

	/// <summary>
	/// Sets the bounds.
	/// </summary>
	public void SetBounds(Rectangle value)
	{
		this.SetLeft(value.Left);
		this.SetTop(value.Top);
		this.SetRight(value.Right);
		this.SetBottom(value.Bottom);
	}

	/// <summary>
	/// Gets the offsets.
	/// </summary>
	public virtual double[] GetOffsets()
	{
		return this._offsets;
	}

	/// <summary>
	/// Sets the offsets.
	/// </summary>
	public virtual void SetOffsets(double[] value)
	{
		this._offsets = value;
	}

	/// <summary>
	/// Gets the padding values.
	/// </summary>
	/// <exception cref="PsdImageException">The settings are not visible.</exception>
	public double[] GetPaddingValues()
	{
		// The padding and angles records exist only while visible; the check keeps access away
		// from records that were never built or belong to a removed block.
		if (!this.IsVisible())
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923787427));
		}

		return this._paddingRecord.GetValues();
	}

	/// <summary>
	/// Sets the padding values.
	/// </summary>
	/// <exception cref="System.ArgumentNullException">value</exception>
	/// <exception cref="PsdImageException">The settings are not visible.</exception>
	public void SetPaddingValues(double[] value)
	{
		// The null check comes first, so a null value fails with ArgumentNullException even when
		// the settings are hidden.
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923791122), ResourceStrings2.GetString(-923791117));
		}

		if (!this.IsVisible())
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923791199));
		}

		this._paddingRecord.SetValues(value);
	}

	/// <summary>
	/// Gets the angles.
	/// </summary>
	/// <exception cref="PsdImageException">The settings are not visible.</exception>
	public double[] GetAngles()
	{
		if (!this.IsVisible())
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923791246));
		}

		return this._anglesRecord.GetValues();
	}

	/// <summary>
	/// Sets the angles.
	/// </summary>
	/// <exception cref="System.ArgumentNullException">value</exception>
	/// <exception cref="PsdImageException">The settings are not visible.</exception>
	public void SetAngles(double[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923791355), ResourceStrings2.GetString(-923791350));
		}

		if (!this.IsVisible())
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923790906));
		}

		this._anglesRecord.SetValues(value);
	}

	/// <summary>
	/// Gets the padding unit.
	/// </summary>
	public MeasureUnit GetPadding()
	{
		return this._paddingRecord.GetSourceObject();
	}

	/// <summary>
	/// Sets the padding unit.
	/// </summary>
	public void SetPadding(MeasureUnit value)
	{
		this._paddingRecord.SetSourceObject(value);
	}

	/// <summary>
	/// Gets the margin unit.
	/// </summary>
	public MeasureUnit GetMargin()
	{
		return this._anglesRecord.GetSourceObject();
	}

	/// <summary>
	/// Sets the margin unit.
	/// </summary>
	public void SetMargin(MeasureUnit value)
	{
		this._anglesRecord.SetSourceObject(value);
	}

	/// <summary>
	/// Gets the block identifier.
	/// </summary>
	public override int GetId()
	{
		// A fixed block identifier for this record type.
		return 943868237;
	}

	/// <summary>
	/// Gets the spacing.
	/// </summary>
	public double GetSpacing()
	{
		return this._spacing.GetScale();
	}

	/// <summary>
	/// Sets the spacing.
	/// </summary>
	public void SetSpacing(double value)
	{
		this._spacing.SetScale(value);
	}

	/// <summary>
	/// Gets the ratio.
	/// </summary>
	public double GetRatio()
	{
		return this._ratio.GetScale();
	}

	/// <summary>
	/// Sets the ratio.
	/// </summary>
	public void SetRatio(double value)
	{
		this._ratio.SetScale(value);
	}

	/// <summary>
	/// Gets the zoom.
	/// </summary>
	public double GetZoom()
	{
		return this._zoom.GetScale();
	}

	/// <summary>
	/// Sets the zoom.
	/// </summary>
	public void SetZoom(double value)
	{
		this._zoom.SetScale(value);
	}

	/// <summary>
	/// Gets the columns.
	/// </summary>
	public int GetColumns()
	{
		return this._columns.GetValue();
	}

	/// <summary>
	/// Sets the columns.
	/// </summary>
	public void SetColumns(int value)
	{
		this._columns.SetValue(value);
	}

	/// <summary>
	/// Gets the rows.
	/// </summary>
	public int GetRows()
	{
		return this._rows.GetValue();
	}

	/// <summary>
	/// Sets the rows.
	/// </summary>
	public void SetRows(int value)
	{
		this._rows.SetValue(value);
	}

	/// <summary>
	/// Gets the layers.
	/// </summary>
	public virtual ContainerSegment[] GetItems()
	{
		return this._layers;
	}

	/// <summary>
	/// Sets the layers and maps them to their handlers.
	/// </summary>
	public virtual void SetItems(ContainerSegment[] value)
	{
		// The map is cleared and rebuilt from the new layers, so a stale entry from the previous
		// array cannot survive.
		this._layers = value;
		this.InitializeLayerMap();
		this.RegisterLayerHandlers();
	}

	/// <summary>
	/// Determines whether the mode is set.
	/// </summary>
	internal bool IsModeSet()
	{
		// The mode counts as set only when the caption equals the same text used when enabling it;
		// any other caption reads as not set.
		return this._modeLayer.Caption.GetString2() == ResourceStrings2.GetString(-923675002);
	}

	/// <summary>
	/// Sets whether the mode is enabled.
	/// </summary>
	internal void SetModeEnabled(bool enabled)
	{
		this._modeLayer.Caption = enabled
			? new CadName(ResourceStrings2.GetString(-923675002))
			: new CadName(ResourceStrings2.GetString(-923792783));
	}

	/// <summary>
	/// Gets the label.
	/// </summary>
	internal string GetLabel()
	{
		return this._label;
	}

	/// <summary>
	/// Sets the label.
	/// </summary>
	internal void SetLabel(string value)
	{
		this._label = value;
	}

	/// <summary>
	/// Gets the display name.
	/// </summary>
	internal CadName GetDisplayName()
	{
		return this._displayName;
	}

	/// <summary>
	/// Sets the display name.
	/// </summary>
	internal void SetDisplayName(CadName value)
	{
		// A null display name is rejected, so the field always holds the constructor's default or
		// a caller's value.
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923790967));
		}

		this._displayName = value;
	}

	/// <summary>
	/// Gets the merge mode.
	/// </summary>
	internal int GetMergeMode()
	{
		return this._mergeMode;
	}

	/// <summary>
	/// Sets the merge mode.
	/// </summary>
	internal void SetMergeMode(int value)
	{
		this._mergeMode = value;
	}

	/// <summary>
	/// Gets the bit depth.
	/// </summary>
	internal int GetBitDepth()
	{
		return this._bitDepth;
	}

	/// <summary>
	/// Sets the bit depth.
	/// </summary>
	internal void SetBitDepth(int value)
	{
		this._bitDepth = value;
	}

	/// <summary>
	/// Gets the measure units.
	/// </summary>
	internal MeasureUnit GetUnits()
	{
		return this._units;
	}

	/// <summary>
	/// Sets the measure units.
	/// </summary>
	internal void SetUnits(MeasureUnit value)
	{
		this._units = value;
	}

	/// <summary>
	/// Gets the layers without remapping.
	/// </summary>
	internal virtual ContainerSegment[] GetLayersCore()
	{
		return this._layers;
	}

	/// <summary>
	/// Sets the layers without remapping.
	/// </summary>
	internal virtual void SetLayersCore(ContainerSegment[] value)
	{
		this._layers = value;
	}

	/// <summary>
	/// Determines whether the top bound is stored as a quantity.
	/// </summary>
	internal bool HasTopQuantity()
	{
		return this._top is ParameterRecord;
	}

	/// <summary>
	/// Gets the layer by its key. The map is synced with the layers array.
	/// </summary>
	internal ContainerSegment this[string key]
	{
		get
		{
			// A missing key returns null instead of throwing.
			if (!this._layerMap.ContainsKey(key))
			{
				return null;
			}

			return this._layerMap[key];
		}
	}
	#endregion

	#region Methods

	/// <summary>
	/// Method that checks that two values are the same.
	/// </summary>
	/// <param name="x">Value 1.</param>
	/// <param name="y">Value 2.</param>
	/// <param name="message">A message that will be used in the exception thrown if values doen't match.</param>
	internal static void RequireEqual(object x, object y, string message)
	{
		if (!object.Equals(x, y))
		{
			throw new PsdImageException(message);
		}
	}

	/// <summary>
	/// Inits the layer map.
	/// </summary>
	internal void InitializeLayerMap()
	{
		this._layerMap = new Dictionary<string, ContainerSegment>();
	}

	/// <summary>
	/// Builds the default layers.
	/// </summary>
	internal ContainerSegment[] BuildDefaultLayers()
	{
		// Nine layers are always built; a tenth, the optional block, is appended only when
		// visible, at the end where UpdateVisibility also places it.
		List<ContainerSegment> layers = new List<ContainerSegment>(9);

		ParameterRecord top = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674896)));
		// The four bounds start at zero in the current settings' unit, so they must be built after
		// the unit is set.
		top.SetWidth(0d);
		top.SetCurve(this._units);
		this._top = top;

		ParameterRecord left = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674901)));
		left.SetWidth(0d);
		left.SetCurve(this._units);
		this._left = left;

		ParameterRecord bottom = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674934)));
		bottom.SetWidth(0d);
		bottom.SetCurve(this._units);
		this._bottom = bottom;

		ParameterRecord right = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923674939)));
		right.SetWidth(0d);
		right.SetCurve(this._units);
		this._right = right;

		this._visibilityLayer = new DualStringLayer(
			new CadName(ResourceStrings2.GetString(-923790946)),
			new CadName(ResourceStrings2.GetString(-923790946)),
			new CadName(this.IsVisible() ? ResourceStrings2.GetString(-923790977) : ResourceStrings2.GetString(-923790994)));
		layers.Add(this._visibilityLayer);

		this._modeLayer = new DualStringLayer(
			new CadName(ResourceStrings2.GetString(-923791026)),
			new CadName(ResourceStrings2.GetString(-923674959)),
			new CadName(ResourceStrings2.GetString(-923675002)));
		layers.Add(this._modeLayer);

		ScaleRecord spacing = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923791011)));
		spacing.SetScale(0d);
		this._spacing = spacing;
		layers.Add(spacing);

		// The bounds block holds the four bound records by reference, so setters on them change
		// what is stored in this block.
		layers.Add(new PsdResourceBlock(
			new CadName(ResourceStrings2.GetString(-923675030)),
			new CadName(ResourceStrings2.GetString(-923791059)),
			ResourceStrings2.GetString(-923292694),
			new ContainerSegment[] { this._top, this._left, this._bottom, this._right }));

		ScaleRecord ratio = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923791054)));
		ratio.SetScale(0d);
		this._ratio = ratio;
		layers.Add(ratio);

		ScaleRecord zoom = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923791092)));
		zoom.SetScale(0d);
		this._zoom = zoom;
		layers.Add(zoom);

		IntegerRecord columns = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923790623)));
		columns.SetValue(4);
		this._columns = columns;
		layers.Add(columns);

		IntegerRecord rows = new IntegerRecord(new CadName(ResourceStrings2.GetString(-923790604)));
		rows.SetValue(4);
		this._rows = rows;
		layers.Add(rows);

		// This reads the field directly; the visibility caption above was chosen from the same
		// value.
		if (this._visible)
		{
			layers.Add(this.CreateExtraBlock());
		}

		return layers.ToArray();
	}

	/// <summary>
	/// Maps the layers to their handlers.
	/// </summary>
	/// <param name="name">The name of the block.</param>
	/// <param name="layers">The layers.</param>
	/// <param name="handlers">The handlers by layer key.</param>
	internal void ApplyLayers(string name, ContainerSegment[] layers, Dictionary<string, Action<ContainerSegment>> handlers)
	{
		this.ApplyLayers(name, layers, handlers, null);
	}

	/// <summary>
	/// Maps the layers to their handlers.
	/// </summary>
	/// <param name="name">The name of the block.</param>
	/// <param name="layers">The layers.</param>
	/// <param name="handlers">The handlers by layer key.</param>
	/// <param name="optionalKeys">The keys that may be missing.</param>
	/// <exception cref="PsdImageException">A layer has a wrong type or a required layer is missing.</exception>
	internal void ApplyLayers(string name, ContainerSegment[] layers, Dictionary<string, Action<ContainerSegment>> handlers, string[] optionalKeys)
	{
		// Every handler key starts as missing and is struck off when a layer with that header
		// arrives, so a duplicate layer only overwrites the map entry and runs its handler again.
		List<string> missingKeys = new List<string>(handlers.Keys);
		foreach (ContainerSegment layer in layers)
		{
			string key = layer.GetHeader().GetString2();
			this._layerMap[key] = layer;
			missingKeys.Remove(key);
			try
			{
				// A layer whose key has no handler raises KeyNotFoundException from the dictionary
				// lookup and is kept in the map but otherwise ignored.
				handlers[key](layer);
			}
			catch (KeyNotFoundException)
			{
			}
			catch (InvalidCastException ex)
			{
				// A handler's cast fails when a layer has the expected key but the wrong record
				// type; it is reported with the key and block name.
				throw new PsdImageException(string.Format(ResourceStrings2.GetString(-923790649), key, name), ex);
			}
		}

		// Optional keys are removed only after the loop, so they never cause a failure whether
		// present or absent.
		if (optionalKeys != null)
		{
			foreach (string key in optionalKeys)
			{
				missingKeys.Remove(key);
			}
		}

		if (missingKeys.Count > 0)
		{
			// The block name may carry trailing NUL characters from storage; they are trimmed
			// before it goes into the message.
			throw new PsdImageException(string.Format(
				ResourceStrings2.GetString(-923790729),
				name.TrimEnd('\0'),
				string.Join(ResourceStrings2.GetString(-923330500), missingKeys.ToArray())));
		}
	}

	/// <summary>
	/// Registers the layer handlers and maps the current layers.
	/// </summary>
	internal void RegisterLayerHandlers()
	{
		this.ApplyLayers(
			ResourceStrings2.GetString(-923787413),
			this.GetLayersCore(),
			new Dictionary<string, Action<ContainerSegment>>
			{
				{ ResourceStrings2.GetString(-923675030), layer => this.ReadBoundsBlock((PsdResourceBlock)layer) },
				{ ResourceStrings2.GetString(-923790946), layer => this._visibilityLayer = (DualStringLayer)layer },
				{ ResourceStrings2.GetString(-923791026), layer => this._modeLayer = (DualStringLayer)layer },
				{ ResourceStrings2.GetString(-923791011), layer => this._spacing = (ScaleRecord)layer },
				{ ResourceStrings2.GetString(-923791054), layer => this._ratio = (ScaleRecord)layer },
				{ ResourceStrings2.GetString(-923791092), layer => this._zoom = (ScaleRecord)layer },
				{ ResourceStrings2.GetString(-923790623), layer => this._columns = (IntegerRecord)layer },
				{ ResourceStrings2.GetString(-923790604), layer => this._rows = (IntegerRecord)layer },
				{ ResourceStrings2.GetString(-923790814), layer => this.ReadExtraBlock((PsdResourceBlock)layer) }
			},
			new string[] { ResourceStrings2.GetString(-923790814) });
	}

	/// <summary>
	/// Gets the measure stored in a bound record.
	/// </summary>
	/// <param name="segment">The bound record.</param>
	/// <param name="name">The bound name.</param>
	/// <exception cref="NotSupportedException">The record's unit differs from the settings' unit.</exception>
	private double GetMeasure(ContainerSegment segment, string name)
	{
		// A scale record stores its measure without a unit, so it is returned as it stands.
		ScaleRecord scale = segment as ScaleRecord;
		if (scale != null)
		{
			return scale.GetScale();
		}

		ParameterRecord parameter = (ParameterRecord)segment;
		// A parameter record is returned only when its unit matches the settings' unit; no
		// conversion is attempted.
		if (parameter.GetCurve() == this._units)
		{
			return parameter.GetWidth();
		}

		throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923790791), name, parameter.GetCurve(), this._units));
	}

	/// <summary>
	/// Sets the measure stored in a bound record.
	/// </summary>
	/// <param name="segment">The bound record.</param>
	/// <param name="value">The value.</param>
	private void SetMeasure(ContainerSegment segment, double value)
	{
		ScaleRecord scale = segment as ScaleRecord;
		if (scale != null)
		{
			scale.SetScale(value);
			return;
		}

		ParameterRecord parameter = (ParameterRecord)segment;
		parameter.SetWidth(value);
		// Writing the value also stamps the current settings' unit on the record, so a later read
		// in the same unit succeeds.
		parameter.SetCurve(this._units);
	}

	/// <summary>
	/// Creates the optional values block.
	/// </summary>
	private PsdResourceBlock CreateExtraBlock()
	{
		// Both arrays start as sixteen zeros in the current settings' unit.
		this._paddingRecord = new DoubleArrayRecord(new CadName(ResourceStrings2.GetString(-923675002)), this._units, new double[16]);
		this._anglesRecord = new DoubleArrayRecord(new CadName(ResourceStrings2.GetString(-923792783)), this._units, new double[16]);
		GroupRecord group = new GroupRecord(
			ResourceStrings2.GetString(-923790369),
			ResourceStrings2.GetString(-923790418),
			new ContainerSegment[] { this._paddingRecord, this._anglesRecord });
		this._extraBlock = new PsdResourceBlock(
			new CadName(ResourceStrings2.GetString(-923790814)),
			new CadName(ResourceStrings2.GetString(-923790814)),
			ResourceStrings2.GetString(-923292694),
			new ContainerSegment[] { group });
		return this._extraBlock;
	}

	/// <summary>
	/// Adds or removes the optional values block according to the visibility.
	/// </summary>
	private void UpdateVisibility()
	{
		// Only a change in state does any work: visible without a block adds one, hidden with a
		// block removes it, and every other combination returns early without touching the layers
		// array.
		bool hasBlock = this._extraBlock != null;
		int oldCount = this.GetLayersCore().Length;
		int count = oldCount;
		bool removed = false;

		if (this._visible && !hasBlock)
		{
			this._visibilityLayer.Caption = new CadName(ResourceStrings2.GetString(-923790977));
			// Map.Add throws if the key is already present, so this relies on the block being
			// absent from the map whenever the block field is null.
			this._layerMap.Add(ResourceStrings2.GetString(-923790814), this.CreateExtraBlock());
			count++;
		}
		else if (!this._visible && hasBlock)
		{
			this._visibilityLayer.Caption = new CadName(ResourceStrings2.GetString(-923790994));
			this._layerMap.Remove(ResourceStrings2.GetString(-923790814));
			// Clearing the field is what later lets a visible flag add a fresh block; the padding
			// and angles records are rebuilt by CreateExtraBlock rather than reused.
			this._extraBlock = null;
			count--;
			removed = true;
		}
		else
		{
			return;
		}

		ContainerSegment[] result = new ContainerSegment[count];
		ContainerSegment[] current = this.GetLayersCore();
		int source = 0;
		for (int i = 0; i < count; i++)
		{
			// When shrinking, skip the optional block wherever it sits so every other layer keeps
			// its relative order; the loop runs count times, one fewer than the source holds, so
			// exactly one entry is dropped.
			if (removed && current[source].GetHeader().GetString2() == ResourceStrings2.GetString(-923790814))
			{
				source++;
			}

			// When growing, every slot below oldCount copies the current layers in order and the
			// single new slot at the end gets the optional block; for example 9 layers become 10
			// with the block at index 9.
			result[i] = i >= oldCount ? this._extraBlock : current[source++];
		}

		this.SetLayersCore(result);
	}

	/// <summary>
	/// Reads the optional values block.
	/// </summary>
	/// <param name="block">The block.</param>
	private void ReadExtraBlock(PsdResourceBlock block)
	{
		// Visibility is recomputed from the caption of the visibility layer, so that layer must
		// already have been read; a false caption leaves padding and angles records unset.
		this._visible = this._visibilityLayer.Caption.GetString2() == ResourceStrings2.GetString(-923790977);
		if (this._visible)
		{
			this._extraBlock = block;
			// The first child of the block is expected to be the group that holds the padding and
			// angles records; other records in the group are skipped.
			foreach (ContainerSegment record in ((GroupRecord)block.GetChildren()[0]).GetChildren())
			{
				if (record.GetHeader().GetString2() == ResourceStrings2.GetString(-923675002))
				{
					this._paddingRecord = (DoubleArrayRecord)record;
				}
				else if (record.GetHeader().GetString2() == ResourceStrings2.GetString(-923792783))
				{
					this._anglesRecord = (DoubleArrayRecord)record;
				}
			}
		}
	}

	/// <summary>
	/// Reads the bounds block.
	/// </summary>
	/// <param name="block">The block.</param>
	private void ReadBoundsBlock(PsdResourceBlock block)
	{
		string name = ResourceStrings2.GetString(-923675030);
		ContainerSegment[] children = block.GetChildren();
		Dictionary<string, Action<ContainerSegment>> handlers = new Dictionary<string, Action<ContainerSegment>>();
		handlers.Add(ResourceStrings2.GetString(-923674896), segment => this._top = segment);
		handlers.Add(ResourceStrings2.GetString(-923674901), segment => this._left = segment);
		handlers.Add(ResourceStrings2.GetString(-923674934), segment => this._bottom = segment);
		handlers.Add(ResourceStrings2.GetString(-923674939), segment => this._right = segment);
		// The bound records are read first so the settings' unit can be taken from the top record
		// before the others are checked against it.
		this.ApplyLayers(name, children, handlers);

		ParameterRecord top = this._top as ParameterRecord;
		// If top is not a parameter record the unit falls back to pixels, and ValidateUnits then
		// demands pixels from any other parameter bounds.
		this._units = top != null ? top.GetCurve() : MeasureUnit.Pixels;
		this.ValidateUnits();
	}

	/// <summary>
	/// Checks that all bound records use the settings' unit.
	/// </summary>
	/// <exception cref="NotSupportedException">A record's unit differs from the settings' unit.</exception>
	private void ValidateUnits()
	{
		// Only parameter records carry a unit; scale records pass unchecked. Top is not checked
		// because the unit was just taken from it.
		ParameterRecord right = this._right as ParameterRecord;
		if (right != null && right.GetCurve() != this._units)
		{
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923790791), ResourceStrings2.GetString(-923787450), right.GetCurve(), this._units));
		}

		ParameterRecord bottom = this._bottom as ParameterRecord;
		if (bottom != null && bottom.GetCurve() != this._units)
		{
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923790791), ResourceStrings2.GetString(-923787446), bottom.GetCurve(), this._units));
		}

		ParameterRecord left = this._left as ParameterRecord;
		if (left != null && left.GetCurve() != this._units)
		{
			throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923790791), ResourceStrings2.GetString(-923674901), left.GetCurve(), this._units));
		}
	}
	#endregion
}
