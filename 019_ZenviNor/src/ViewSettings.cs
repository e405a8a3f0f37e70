/*
 * Keeps the settings of one view and serializes them as a list of records. BuildEntities turns the
 * current fields into that list in a fixed order: optional visible and frozen blocks, then the
 * layer, plotted, style-block and rotation records, then optional copies and origin records, then
 * the entities added through AddEntity. GetTotalEntityCount sums the records' counts and caches
 * the result until a setter that marks isDirty runs. WriteContent rebuilds the list and writes it
 * after a short fixed prefix, padding from the recorded start position.
 */
using ZenviNor;
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class ViewSettings : ElementBase5
{
	/// <summary>
	/// Starts true, so the first GetTotalEntityCount call always computes the count.
	/// </summary>
	private bool isDirty = true;

	private double scale = 4096.0;

	/// <summary>
	/// Starts at 100, the value BuildEntities treats as default and leaves out of the records.
	/// </summary>
	private int copies = 100;

	private double rotation;

	/// <summary>
	/// Each instance gets its own arrays, since the factory methods build new ones on every call.
	/// </summary>
	private IPenSettings[] lineStyles = CreateDefaultLineStyles();

	private IScaleSettings[] textStyles = CreateDefaultTextStyles();

	private string title = ResourceStrings2.GetString(-923671485);

	/// <summary>
	/// Holds entities from AddEntity, which are appended after the generated records in the order
	/// they were added.
	/// </summary>
	private List<ContainerSegment> entities = new List<ContainerSegment>();

	private ValuePair5 origin = new ValuePair5();

	private int cachedCount;

	private Color color;

	private GradientKind layer;

	private bool visible;

	private bool frozen;

	private bool plotted;

	public Color GetColor()
	{
		return this.color;
	}

	public void SetColor(Color value)
	{
		this.color = value;
	}

	public override int GetHeaderTag()
	{
		return 943868237;
	}

	public override int GetPayloadTag()
	{
		return 1197753964;
	}

	/// <summary>
	/// Starts from 22 and adds each built entity's record count, then aligns the sum. The cache is
	/// cleared by the setters of the styles, title, origin, copies and the visible and frozen
	/// flags, and by AddEntity.
	/// </summary>
	public override int GetTotalEntityCount()
	{
		if (this.isDirty)
		{
			int num = 22;
			List<ContainerSegment> list = this.BuildEntities();
			List<ContainerSegment>.Enumerator enumerator = list.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ContainerSegment current = enumerator.Current;
					num += current.GetRecordCount();
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
			this.cachedCount = StreamPaddingHelper.Align(num);
			// Until a marking setter or AddEntity runs, later calls return cachedCount without
			// rebuilding the list.
			this.isDirty = false;
		}
		return this.cachedCount;
	}

	public override int GetRecordType()
	{
		return 6;
	}

	public double GetRotation()
	{
		return this.rotation;
	}

	public void SetRotation(double value)
	{
		// The range is inclusive at both ends, and a rejected value leaves the field unchanged.
		// NaN fails both comparisons and is stored.
		if (value < -180.0 || value > 180.0)
		{
			throw new FormatException(ResourceStrings2.GetString(-923666459));
		}
		this.rotation = value;
	}

	public double GetOriginX()
	{
		return this.origin.First();
	}

	public void SetOriginX(double x)
	{
		this.origin.SetFirst(x);
		this.isDirty = true;
	}

	public double GetOriginY()
	{
		return this.origin.Second();
	}

	public void SetOriginY(double y)
	{
		this.origin.SetSecond(y);
		this.isDirty = true;
	}

	public GradientKind GetLayer()
	{
		return this.layer;
	}

	public void SetLayer(GradientKind value)
	{
		this.layer = value;
	}

	public IPenSettings[] GetLineStyles()
	{
		return this.lineStyles;
	}

	public void SetLineStyles(IPenSettings[] value)
	{
		this.lineStyles = value;
		this.isDirty = true;
	}

	public IScaleSettings[] GetTextStyles()
	{
		return this.textStyles;
	}

	public void SetTextStyles(IScaleSettings[] value)
	{
		this.textStyles = value;
		this.isDirty = true;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		this.title = value;
		this.isDirty = true;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		if (value <= 0.0)
		{
			throw new FormatException(ResourceStrings2.GetString(-923666473));
		}
		this.scale = value;
	}

	public int GetCopies()
	{
		return this.copies;
	}

	public void SetCopies(int value)
	{
		// Accepts 1 to 1000 inclusive; a rejected value leaves both the count and the dirty flag
		// as they were.
		if (value < 1 || value > 1000)
		{
			throw new FormatException(ResourceStrings2.GetString(-923671551));
		}
		this.copies = value;
		this.isDirty = true;
	}

	public bool IsVisible()
	{
		return this.visible;
	}

	public void SetVisible(bool value)
	{
		this.visible = value;
		this.isDirty = true;
	}

	public bool IsFrozen()
	{
		return this.frozen;
	}

	public void SetFrozen(bool value)
	{
		this.frozen = value;
		this.isDirty = true;
	}

	public bool IsPlotted()
	{
		return this.plotted;
	}

	public void SetPlotted(bool value)
	{
		this.plotted = value;
	}

	internal ValuePair5 GetOrigin()
	{
		return this.origin;
	}

	/// <summary>
	/// Replacing the whole origin marks the count dirty, as do SetOriginX and SetOriginY.
	/// </summary>
	internal void SetOrigin(ValuePair5 x)
	{
		this.origin = x;
		this.isDirty = true;
	}

	public override void WriteContent(StreamContainer stream, int mode)
	{
		this.ezmm(stream);
		// The position before the prefix is kept so it can be passed to PadStream after the
		// entities are written.
		long num = stream.Position;
		// The constant 16 goes out as four big-endian bytes, 00 00 00 10.
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
		PsdStreamHelper.WriteLengthPrefixedUnicode(stream, ResourceStrings2.GetString(-923292694));
		new CadName(ResourceStrings2.GetString(-923330112)).WriteTo(stream);
		// The list is rebuilt here rather than taken from the count cache. Its Count is written
		// before the entities, so the count and the content come from the same list.
		List<ContainerSegment> list = this.BuildEntities();
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(list.Count));
		int num2 = 0;
		while (true)
		{
			if (num2 >= list.Count)
			{
				break;
			}
			ContainerSegment segment = list[num2];
			// Each segment receives the stream in list order, matching the order BuildEntities
			// produced.
			segment.Load(stream);
			num2++;
		}
		StreamPaddingHelper.PadStream(stream, num);
	}

	internal void AddEntity(ContainerSegment entity)
	{
		this.entities.Add(entity);
		this.isDirty = true;
	}

	internal static IPenSettings[] CreateDefaultLineStyles()
	{
		// Two default pens: white with width 0 and black with width 4096, both with dash style 50.
		IPenSettings[] array = new IPenSettings[2];
		IPenSettings[] array2 = array;
		int num = 0;
		ColorStyle first = new ColorStyle();
		first.SetColor(Color.White);
		first.SetWidth(0);
		first.SetDashStyle(50);
		array2[num] = first;
		IPenSettings[] array3 = array;
		int num2 = 1;
		ColorStyle second = new ColorStyle();
		second.SetColor(Color.Black);
		second.SetWidth(4096);
		second.SetDashStyle(50);
		array3[num2] = second;
		return array;
	}

	internal static IScaleSettings[] CreateDefaultTextStyles()
	{
		// Two default scale entries: scale 100 with dpi 0, and scale 0 with dpi 4096, both with
		// quality 50.
		IScaleSettings[] array = new IScaleSettings[2];
		IScaleSettings[] array2 = array;
		int num = 0;
		ValueAdapter first = new ValueAdapter();
		first.SetScale(100.0);
		first.SetDpi(0);
		first.SetQuality(50);
		array2[num] = first;
		IScaleSettings[] array3 = array;
		int num2 = 1;
		ValueAdapter second = new ValueAdapter();
		second.SetScale(0.0);
		second.SetDpi(4096);
		second.SetQuality(50);
		array3[num2] = second;
		return array;
	}

	private List<ContainerSegment> BuildEntities()
	{
		List<ContainerSegment> list = new List<ContainerSegment>();
		// The block gathers both style arrays, the title, a fixed label and the scale, and becomes
		// slot 2 of the fixed group of four records.
		HatchBlock block = new HatchBlock();
		block.LoadColorEntries(this.GetLineStyles());
		block.LoadNumericEntries(this.GetTextStyles());
		block.SetName(this.GetTitle());
		block.SetLabel(ResourceStrings2.GetString(-923671199));
		block.SetValue(this.scale);
		// The visible and frozen blocks are added only when their flag is true, so SetEnabled here
		// always gets true. With neither flag set, the list starts with the layer record.
		if (this.IsVisible())
		{
			List<ContainerSegment> list2 = list;
			ExtensionBlock visibleBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671232)));
			visibleBlock.SetEnabled(this.IsVisible());
			list2.Add(visibleBlock);
		}
		if (this.IsFrozen())
		{
			List<ContainerSegment> list3 = list;
			ExtensionBlock frozenBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671211)));
			frozenBlock.SetEnabled(this.IsFrozen());
			list3.Add(frozenBlock);
		}
		List<ContainerSegment> list4 = list;
		ContainerSegment[] array = new ContainerSegment[4];
		// The layer enum is turned into a name by PsdDescriptorMapper.
		array[0] = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923390619)), new CadName(ResourceStrings2.GetString(-923671173)), PsdDescriptorMapper.GetGradientTypeName(this.GetLayer()));
		// Unlike visible and frozen, the plotted block is always present and carries the flag's
		// value, false included.
		ExtensionBlock plottedBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923671206)));
		plottedBlock.SetEnabled(this.IsPlotted());
		array[1] = plottedBlock;
		array[2] = block.BuildBlock();
		ParameterRecord rotationRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671178)));
		rotationRecord.SetWidth(this.rotation);
		array[3] = rotationRecord;
		list4.AddRange(array);
		if (this.copies != 100)
		{
			ParameterRecord copiesRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923671239)));
			copiesRecord.SetWidth(this.copies);
			list.Add(copiesRecord);
		}
		// The origin is written when either coordinate exceeds 0.0001 in magnitude, so (5, 0) is
		// kept.
		if (this.GetOrigin() != null && (Math.Abs(this.GetOrigin().First()) > 0.0001 || Math.Abs(this.GetOrigin().Second()) > 0.0001))
		{
			list.Add(this.GetOrigin().ToNode());
		}
		// The items are copied into the new list, so building never changes the entities field
		// itself.
		foreach (ContainerSegment item in this.entities)
		{
			list.Add(item);
		}
		return list;
	}
}
