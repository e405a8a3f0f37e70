/*
 * Holds the settings of a gradient overlay and writes them as a tagged block of descriptor
 * records. Angle, frame size and intensity are range-checked when set, and many setters raise
 * lengthChanged so the next GetFlags recomputes the block length. GetFlags and ReadFields both
 * build the same record list through BuildItems, so the computed length and the written bytes
 * follow one record order. The default constructor fills in a white-to-black gradient whose
 * opacity falls from 100 to 0 across 0 to 4096.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Resource)]
[Label]
internal sealed class GradientOverlayOptions : AbstractTagBlock
{
	[Serialized]
	private double frameSize;

	[Serialized]
	private int intensity;

	[Serialized]
	private double angle;

	[Serialized]
	private IColorStop[] colorStops;

	[Serialized]
	private IMetrics[] opacityStops;

	/// <summary>
	/// Starts true in the constructor; GetFlags recomputes cachedLength only while it is true and
	/// then clears it.
	/// </summary>
	[Serialized]
	private bool lengthChanged;

	[Serialized]
	private string label;

	[Serialized]
	private ValuePairSettings offsetSettings;

	[Serialized]
	private int cachedLength;

	private SelneNo.Color fillColor;

	private GradientShape fillSettings;

	[Serialized]
	private List<WmfObjectBase> items = new List<WmfObjectBase>();

	private bool reversed;

	private bool dithered;

	private bool aligned;

	[Serialized]
	public SelneNo.Color FillColor
	{
		get
		{
			return fillColor;
		}
		set
		{
			fillColor = value;
		}
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	public override int GetVersion()
	{
		return 1197753964;
	}

	/// <summary>
	/// Byte length of the written block: 22 bytes of header plus each item's minimum payload,
	/// rounded up; cached until a written setting or item changes.
	/// </summary>
	public override int GetFlags()
	{
		// The sum comes from a fresh BuildItems list; for example, two records with minimum
		// payloads of 10 and 13 give 22 + 23 = 45 before Alignment.AlignUp rounds it.
		if (lengthChanged)
		{
			List<WmfObjectBase> list = BuildItems();
			int num = 22;
			foreach (WmfObjectBase item in list)
			{
				num += item.GetMinPayloadSize();
			}
			cachedLength = Alignment.AlignUp(num);
			lengthChanged = false;
		}
		return cachedLength;
	}

	public override int GetReserved()
	{
		return 6;
	}

	public double GetAngle()
	{
		return angle;
	}

	public void SetAngle(double value)
	{
		// Both bounds are inclusive: -180 and 180 are kept, and 180.5 throws.
		if (value < -180.0 || value > 180.0)
		{
			throw new PsdFormatException2(StringTable.GetString(1522722970));
		}
		angle = value;
	}

	public double GetOffsetX()
	{
		return offsetSettings.FirstValue;
	}

	public void SetOffsetX(double value)
	{
		offsetSettings.FirstValue = value;
		lengthChanged = true;
	}

	public double GetOffsetY()
	{
		return offsetSettings.SecondValue;
	}

	public void SetOffsetY(double value)
	{
		offsetSettings.SecondValue = value;
		lengthChanged = true;
	}

	[Serialized]
	public GradientShape FillSettings
	{
		get
		{
			return fillSettings;
		}
		set
		{
			fillSettings = value;
		}
	}

	public IColorStop[] GetColorStops()
	{
		return colorStops;
	}

	public void SetColorStops(IColorStop[] value)
	{
		colorStops = value;
		lengthChanged = true;
	}

	public IMetrics[] GetOpacityStops()
	{
		return opacityStops;
	}

	public void SetOpacityStops(IMetrics[] value)
	{
		opacityStops = value;
		lengthChanged = true;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
		lengthChanged = true;
	}

	public double GetFrameSize()
	{
		return frameSize;
	}

	public void SetFrameSize(double value)
	{
		// Zero and negative sizes throw; any positive value, fractions included, is kept.
		if (value <= 0.0)
		{
			throw new PsdFormatException2(StringTable.GetString(1522723688));
		}
		frameSize = value;
	}

	public int GetIntensity()
	{
		return intensity;
	}

	public void SetIntensity(int value)
	{
		// Accepts 1 through 1000; BuildItems leaves the default of 100 out of the written records.
		if (value < 1 || value > 1000)
		{
			throw new PsdFormatException2(StringTable.GetString(1522727295));
		}
		intensity = value;
		lengthChanged = true;
	}

	[Serialized]
	public bool Reversed
	{
		get
		{
			return reversed;
		}
		set
		{
			reversed = value;
			lengthChanged = true;
		}
	}

	[Serialized]
	public bool Dithered
	{
		get
		{
			return dithered;
		}
		set
		{
			dithered = value;
			lengthChanged = true;
		}
	}

	[Serialized]
	public bool Aligned
	{
		get
		{
			return aligned;
		}
		set
		{
			aligned = value;
		}
	}

	internal ValuePairSettings GetOffsetSettings()
	{
		return offsetSettings;
	}

	internal void SetOffsetSettings(ValuePairSettings value)
	{
		offsetSettings = value;
		lengthChanged = true;
	}

	[DefaultConstructor]
	public GradientOverlayOptions()
	{
		// Starting with lengthChanged set makes the first GetFlags call compute the length.
		lengthChanged = true;
		// Matches the last offset and depth used by the default color and opacity stops.
		frameSize = 4096.0;
		intensity = 100;
		label = StringTable.GetString(1522728637);
		offsetSettings = new ValuePairSettings();
		colorStops = CreateDefaultColorStops();
		opacityStops = CreateDefaultOpacityStops();
	}

	public override void ReadFields(SelneNo.StreamContainer stream, int offset)
	{
		WriteSignature(stream);
		// Padding at the end is measured from this position, which comes just after the signature.
		long position = stream.Position;
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(16));
		PsdStrings.WriteUnicodeString(stream, StringTable.GetString(1523033245));
		PrefixedValue classId = new PrefixedValue(StringTable.GetString(1522930163));
		classId.WriteTo(stream);
		// Same list that GetFlags sums, so the count and records written here agree with the
		// cached length as long as nothing has changed since.
		List<WmfObjectBase> list = BuildItems();
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(list.Count));
		for (int i = 0; i < list.Count; i++)
		{
			list[i].WriteRecord(stream);
		}
		Alignment.PadToAlignment(stream, position);
	}

	internal void AddItem(WmfObjectBase box)
	{
		items.Add(box);
		lengthChanged = true;
	}

	private List<WmfObjectBase> BuildItems()
	{
		// Color and opacity stops, label and frameSize are gathered into one document, and its
		// BuildContainer result becomes the third fixed record.
		WebpDocument document = new WebpDocument();
		document.SetColorsFrom(GetColorStops());
		document.SetAlphasFrom(GetOpacityStops());
		document.SetCaption(GetLabel());
		document.SetCreator(StringTable.GetString(1522727178));
		document.SetDuration(frameSize);
		List<WmfObjectBase> list = new List<WmfObjectBase>();
		// Reversed and Dithered records are written only when true and come ahead of the fixed
		// records, whereas the Aligned record below is always written, even when false.
		if (Reversed)
		{
			FillStyleRecord reversedRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727390)));
			reversedRecord.SetFlag(Reversed);
			list.Add(reversedRecord);
		}
		if (Dithered)
		{
			FillStyleRecord ditheredRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727363)));
			ditheredRecord.SetFlag(Dithered);
			list.Add(ditheredRecord);
		}
		// The four fixed records always appear in this order: gradient type, aligned flag, stop
		// container, angle.
		WmfObjectBase[] obj = new WmfObjectBase[4]
		{
			new DualChildRecord(new PrefixedValue(StringTable.GetString(1522727392)), new PrefixedValue(StringTable.GetString(1522727381)), PsdDescriptorWriter.GetGradientTypeName(FillSettings)),
			null,
			null,
			null
		};
		FillStyleRecord alignedRecord = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522727348)));
		alignedRecord.SetFlag(Aligned);
		obj[1] = alignedRecord;
		obj[2] = document.BuildContainer();
		NumberProperty angleProperty = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727423)));
		angleProperty.aykb(angle);
		obj[3] = angleProperty;
		list.AddRange(obj);
		// Intensity is left out at its default of 100; a value of 150, for example, adds a number
		// record after the angle.
		if (intensity != 100)
		{
			NumberProperty intensityProperty = new NumberProperty(new PrefixedValue(StringTable.GetString(1522727319)));
			intensityProperty.aykb(intensity);
			list.Add(intensityProperty);
		}
		// Offset is written when either coordinate is nonzero beyond 0.0001; an offset on one
		// axis alone is kept.
		if (GetOffsetSettings() != null && (Math.Abs(GetOffsetSettings().FirstValue) > 0.0001 || Math.Abs(GetOffsetSettings().SecondValue) > 0.0001))
		{
			list.Add(GetOffsetSettings().CreateItem());
		}
		// Records added through AddItem always come last, after every generated record.
		foreach (WmfObjectBase item in items)
		{
			list.Add(item);
		}
		return list;
	}

	internal static IColorStop[] CreateDefaultColorStops()
	{
		// Default color stops run from white at offset 0 to black at 4096, each with index 50.
		PaintOptions first = new PaintOptions();
		first.SetColor(SelneNo.Color.White);
		first.SetOffset(0);
		first.SetIndex(50);
		PaintOptions second = new PaintOptions();
		second.SetColor(SelneNo.Color.Black);
		second.SetOffset(4096);
		second.SetIndex(50);
		return new IColorStop[2] { first, second };
	}

	internal static IMetrics[] CreateDefaultOpacityStops()
	{
		// Default opacity goes from 100 at depth 0 to 0 at depth 4096, each stop with priority 50.
		ScalarSettingsAdapter first = new ScalarSettingsAdapter();
		first.SetScale(100.0);
		first.SetDepth(0);
		first.SetPriority(50);
		ScalarSettingsAdapter second = new ScalarSettingsAdapter();
		second.SetScale(0.0);
		second.SetDepth(4096);
		second.SetPriority(50);
		return new IMetrics[2] { first, second };
	}
}
