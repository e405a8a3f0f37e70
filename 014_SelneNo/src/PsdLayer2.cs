/*
 * Builds, measures and writes one layer-style record of a PSD layer, and composites image regions
 * into a 32-bit pixel buffer owned by the layer. CreateDefaultLayer fills the child list with a
 * fixed tree of descriptor records made by small static builders. GetFlags then sizes that tree
 * and ReadFields writes it: a signature, a zero placeholder, the GetFixedSize value, the name, the
 * key, a child count and each child, then padding. AttachImage must run before RenderPixels,
 * because it binds the container whose PsdImage2 sets the buffer width and allocates the noise and
 * pixel arrays. RenderPixels then passes each visible source pixel to BlendPixel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using aas = global::SelneNo;
using Color = global::SelneNo.Color;

[ConfigurationAttribute(FormatKind.Psd)]
[LabelAttribute]
internal sealed class PsdLayer2 : ImageHeaderBase
{
	[SerializedAttribute]
	private byte[] rawData;

	[SerializedAttribute]
	private BlendMode bounds;

	[SerializedAttribute]
	private Color color;

	[SerializedAttribute]
	private double opacity;

	[SerializedAttribute]
	private string name = StringTable.GetString(1523033245);

	[SerializedAttribute]
	private PrefixedValue key = new PrefixedValue(StringTable.GetString(1522930163));

	[SerializedAttribute]
	private List<IBitmapRenderer> effects = new List<IBitmapRenderer>();

	/// <summary>
	/// Each per-channel array starts with ten slots. Its setter replaces the whole array, so after
	/// a set the length is whatever the caller passed.
	/// </summary>
	[SerializedAttribute]
	private bool[] enabledFlags = new bool[10];

	[SerializedAttribute]
	private bool[] lockFlags = new bool[10];

	[SerializedAttribute]
	private BlendMode[] channelBounds = new BlendMode[10];

	[SerializedAttribute]
	private byte[] channelAlphas = new byte[10];

	[SerializedAttribute]
	private int[] channelOffsetsX = new int[10];

	[SerializedAttribute]
	private int[] channelOffsetsY = new int[10];

	[SerializedAttribute]
	private int[] channelWidths = new int[10];

	[SerializedAttribute]
	private int[] channelHeights = new int[10];

	[SerializedAttribute]
	private int[] channelDepths = new int[10];

	[SerializedAttribute]
	private int[] channelCompression = new int[10];

	/// <summary>
	/// Starts as ten null rows; nothing in this class fills them.
	/// </summary>
	[SerializedAttribute]
	private int[][] channelRowLengths = new int[10][];

	[SerializedAttribute]
	private byte[] noise;

	[SerializedAttribute]
	private PsdLayer imageContainer;

	[SerializedAttribute]
	private uint[] pixels;

	[SerializedAttribute]
	private List<WmfObjectBase> children = new List<WmfObjectBase>();

	/// <summary>
	/// The backing field carries no serialization attribute; the IsVisible property below carries
	/// it.
	/// </summary>
	private bool isVisible;

	[SerializedAttribute]
	internal bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			isVisible = value;
		}
	}

	[SpecialName]
	public override int GetSignature()
	{
		return 943868237;
	}

	[SpecialName]
	public override int GetVersion()
	{
		return 1818654770;
	}

	public int GetFixedSize()
	{
		return 16;
	}

	[SpecialName]
	public override int GetFlags()
	{
		// Adds the name's size, the key's size, 8 and 4 fixed bytes, and the minimum payload of
		// every non-null child, then rounds up with Alignment.AlignUp. For example, a name and key
		// of 20 bytes together with no children give 8+20+4 = 32 before alignment.
		int size = 8 + PsdStrings.GetUnicodeStringSize(name) + key.GetSize() + 4;
		if (children != null)
		{
			foreach (WmfObjectBase child in children)
			{
				if (child != null)
				{
					size += child.GetMinPayloadSize();
				}
			}
		}
		return Alignment.AlignUp(size);
	}

	[SpecialName]
	public override int GetReserved()
	{
		return 6;
	}

	public byte[] GetRawData()
	{
		return rawData;
	}

	public void SetRawData(byte[] value)
	{
		rawData = value;
	}

	public BlendMode GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(BlendMode value)
	{
		bounds = value;
	}

	public Color GetColor()
	{
		return color;
	}

	internal void SetColor(Color value)
	{
		color = value;
	}

	public double GetOpacity()
	{
		return opacity;
	}

	internal void SetOpacity(double value)
	{
		opacity = value;
	}

	internal List<IBitmapRenderer> GetEffects()
	{
		return effects;
	}

	internal void SetEffects(List<IBitmapRenderer> value)
	{
		effects = value;
	}

	internal bool[] GetEnabledFlags()
	{
		return enabledFlags;
	}

	internal void SetEnabledFlags(bool[] value)
	{
		enabledFlags = value;
	}

	internal bool[] GetLockFlags()
	{
		return lockFlags;
	}

	internal void SetLockFlags(bool[] value)
	{
		lockFlags = value;
	}

	internal BlendMode[] GetChannelBounds()
	{
		return channelBounds;
	}

	internal void SetChannelBounds(BlendMode[] value)
	{
		channelBounds = value;
	}

	internal byte[] GetChannelAlphas()
	{
		return channelAlphas;
	}

	internal void SetChannelAlphas(byte[] value)
	{
		channelAlphas = value;
	}

	internal int[] GetChannelOffsetsX()
	{
		return channelOffsetsX;
	}

	internal void SetChannelOffsetsX(int[] value)
	{
		channelOffsetsX = value;
	}

	internal int[] GetChannelOffsetsY()
	{
		return channelOffsetsY;
	}

	internal void SetChannelOffsetsY(int[] value)
	{
		channelOffsetsY = value;
	}

	internal int[] GetChannelWidths()
	{
		return channelWidths;
	}

	internal void SetChannelWidths(int[] value)
	{
		channelWidths = value;
	}

	internal int[] GetChannelHeights()
	{
		return channelHeights;
	}

	internal void SetChannelHeights(int[] value)
	{
		channelHeights = value;
	}

	internal int[] GetChannelDepths()
	{
		return channelDepths;
	}

	internal void SetChannelDepths(int[] value)
	{
		channelDepths = value;
	}

	internal int[] GetChannelCompression()
	{
		return channelCompression;
	}

	internal void SetChannelCompression(int[] value)
	{
		channelCompression = value;
	}

	internal PsdLayer GetImageContainer()
	{
		return imageContainer;
	}

	internal void SetImageContainer(PsdLayer value)
	{
		imageContainer = value;
	}

	internal byte[] GetNoise()
	{
		return noise;
	}

	internal void SetNoise(byte[] value)
	{
		noise = value;
	}

	internal int[][] GetChannelRowLengths()
	{
		return channelRowLengths;
	}

	internal void SetChannelRowLengths(int[][] value)
	{
		channelRowLengths = value;
	}

	internal uint[] GetPixels()
	{
		return pixels;
	}

	internal void SetPixels(uint[] value)
	{
		pixels = value;
	}

	/// <summary>
	/// Despite its name, this serializes the record. Every effect is flushed before anything is
	/// written.
	/// </summary>
	public override void ReadFields(aas.StreamContainer stream, int mode)
	{
		foreach (IBitmapRenderer effect in effects)
		{
			effect.Flush();
		}
		WriteSignature(stream);
		// The position is taken after the signature, right before the zero placeholder, and
		// PadToAlignment pads relative to it. Writing before this point would shift the padding.
		long position = stream.Position;
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetFixedSize()));
		PsdStrings.WriteUnicodeString(stream, name);
		key.WriteTo(stream);
		// The count comes from the same list the loop below writes, so the two always agree.
		// Children are written in list order.
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(children.Count));
		foreach (WmfObjectBase child in children)
		{
			child.WriteRecord(stream);
		}
		Alignment.PadToAlignment(stream, position);
	}

	/// <summary>
	/// Every key in the builders below is made here from a StringTable id, so each call yields a
	/// new PrefixedValue.
	/// </summary>
	private static PrefixedValue CreateKey(int keyId)
	{
		return new PrefixedValue(StringTable.GetString(keyId));
	}

	private static FillStyleRecord CreateFlag(int keyId, bool value)
	{
		FillStyleRecord flag = new FillStyleRecord(CreateKey(keyId));
		flag.SetFlag(value);
		return flag;
	}

	private static NumberProperty CreateNumber(int keyId, LengthUnit unit, double value)
	{
		NumberProperty number = new NumberProperty(CreateKey(keyId));
		number.SetUnit(unit);
		number.SetValue(value);
		return number;
	}

	/// <summary>
	/// A colour stop holds four items: a black RGB record, a paired-key record, and the location
	/// and midpoint, both stored through SetHeaderFlags.
	/// </summary>
	private static NamedGroupRecord BuildColorStop(int location, int midpoint)
	{
		PrefixedValue stopKey = CreateKey(1522722267);
		PrefixedValue classKey = CreateKey(1522722252);
		string groupName = StringTable.GetString(1523033245);
		WmfObjectBase[] items = new WmfObjectBase[4];
		items[0] = PsdDescriptorWriter.CreateRgbRecord(0, 0, 0);
		items[1] = new DualChildRecord(CreateKey(1522727392), CreateKey(1522722225), CreateKey(1522722234));
		HeaderRecord2 locationRecord = new HeaderRecord2(CreateKey(1522722223));
		locationRecord.SetHeaderFlags(location);
		items[2] = locationRecord;
		HeaderRecord2 midpointRecord = new HeaderRecord2(CreateKey(1522722192));
		midpointRecord.SetHeaderFlags(midpoint);
		items[3] = midpointRecord;
		return new NamedGroupRecord(stopKey, classKey, groupName, items);
	}

	/// <summary>
	/// A transparency stop holds three items: a 100 percent number followed by the location and
	/// midpoint. It has no colour record.
	/// </summary>
	private static NamedGroupRecord BuildTransparencyStop(int location, int midpoint)
	{
		PrefixedValue stopKey = CreateKey(1522722267);
		PrefixedValue classKey = CreateKey(1522722181);
		string groupName = StringTable.GetString(1523033245);
		WmfObjectBase[] items = new WmfObjectBase[3];
		items[0] = CreateNumber(1522722190, LengthUnit.Percent, 100.0);
		HeaderRecord2 locationRecord = new HeaderRecord2(CreateKey(1522722223));
		locationRecord.SetHeaderFlags(location);
		items[1] = locationRecord;
		HeaderRecord2 midpointRecord = new HeaderRecord2(CreateKey(1522722192));
		midpointRecord.SetHeaderFlags(midpoint);
		items[2] = midpointRecord;
		return new NamedGroupRecord(stopKey, classKey, groupName, items);
	}

	/// <summary>
	/// The five slots are filled by index, and their order is the write order. The stop locations
	/// 0, 2048 and 4096 share the 0 to 4096 scale of the weight set on the smoothness record, so
	/// the middle colour stop sits halfway.
	/// </summary>
	private static WmfObjectBase BuildGradientDefinition()
	{
		PrefixedValue gradientKey = CreateKey(1522727353);
		PrefixedValue classKey = CreateKey(1522721907);
		string groupName = StringTable.GetString(1522728637);
		WmfObjectBase[] result = new WmfObjectBase[5];
		StringRecordObject title = new StringRecordObject(CreateKey(1522727023));
		title.SetText(StringTable.GetString(1522721892));
		result[0] = title;
		result[1] = new DualChildRecord(CreateKey(1522721849), CreateKey(1522721849), CreateKey(1522727178));
		EmfPlusDoubleRecord smoothness = new EmfPlusDoubleRecord(CreateKey(1522721826));
		smoothness.SetWeight(4096.0);
		result[2] = smoothness;
		ChildContainerRecord container = new ChildContainerRecord(CreateKey(1522721815))
		{
			Children = new WmfObjectBase[3]
			{
				BuildColorStop(0, 50),
				BuildColorStop(2048, 50),
				BuildColorStop(4096, 50)
			}
		};
		result[3] = container;
		container = new ChildContainerRecord(CreateKey(1522721816))
		{
			Children = new WmfObjectBase[2]
			{
				BuildTransparencyStop(0, 50),
				BuildTransparencyStop(4096, 50)
			}
		};
		result[4] = container;
		return new NamedGroupRecord(gradientKey, classKey, groupName, result);
	}

	/// <summary>
	/// Begins with the five shared entries from CreateStandardEntries, then appends the gradient
	/// definition and a 41-unit angle. It also adds flags, a 100 percent number and a nested group
	/// of 129 and 156 percent, and wraps everything in one named group.
	/// </summary>
	private static WmfObjectBase BuildGradientBlock()
	{
		List<WmfObjectBase> list = CreateStandardEntries();
		list.Add(BuildGradientDefinition());
		list.Add(CreateNumber(1522727423, LengthUnit.Angle, 41.0));
		list.Add(new DualChildRecord(CreateKey(1522727392), CreateKey(1522727381), CreateKey(1522726981)));
		list.Add(CreateFlag(1522727390, false));
		list.Add(CreateFlag(1522727363, false));
		list.Add(CreateFlag(1522727348, true));
		list.Add(CreateNumber(1522727319, LengthUnit.Percent, 100.0));
		list.Add(new NamedGroupRecord(CreateKey(1522727330), CreateKey(1522721805), StringTable.GetString(1523033245), new WmfObjectBase[2]
		{
			CreateNumber(1522714677, LengthUnit.Percent, 129.0),
			CreateNumber(1522722038, LengthUnit.Percent, 156.0)
		}));
		return new NamedGroupRecord(CreateKey(1522722267), CreateKey(1522722043), StringTable.GetString(1523033245), list.ToArray());
	}

	/// <summary>
	/// Returns a new list on each call, so callers such as BuildGradientBlock and
	/// BuildAdjustmentEntry can append to it without affecting each other. The list holds three
	/// flags (false, false, true), a paired-key record and a 100 percent number.
	/// </summary>
	internal static List<WmfObjectBase> CreateStandardEntries()
	{
		List<WmfObjectBase> list = new List<WmfObjectBase>();
		list.Add(CreateFlag(1522722028, false));
		list.Add(CreateFlag(1522722001, false));
		list.Add(CreateFlag(1522721991, true));
		list.Add(new DualChildRecord(CreateKey(1522721968), CreateKey(1522721957), CreateKey(1522727791)));
		list.Add(CreateNumber(1522722190, LengthUnit.Percent, 100.0));
		return list;
	}

	/// <summary>
	/// Shares its first four entries with CreateStandardEntries but puts a black RGB record before
	/// the percent number. Only two names are accepted. StringTable entry 1522722664 gets one extra
	/// true flag and entry 1522722653 gets none. Any other name, null included, throws
	/// PsdImageException with the name appended to the message.
	/// </summary>
	internal static NamedGroupRecord BuildBlendBlock(string blockName)
	{
		List<WmfObjectBase> list = new List<WmfObjectBase>();
		list.Add(CreateFlag(1522722028, false));
		list.Add(CreateFlag(1522722001, false));
		list.Add(CreateFlag(1522721991, true));
		list.Add(new DualChildRecord(CreateKey(1522721968), CreateKey(1522721957), CreateKey(1522727791)));
		list.Add(PsdDescriptorWriter.CreateRgbRecord(0, 0, 0));
		list.Add(CreateNumber(1522722190, LengthUnit.Percent, 100.0));
		list.Add(CreateFlag(1522721966, true));
		list.Add(CreateNumber(1522721939, LengthUnit.Angle, 90.0));
		list.Add(CreateNumber(1522721924, LengthUnit.Pixels, 3.0));
		list.Add(CreateNumber(1522721929, LengthUnit.Pixels, 0.0));
		list.Add(CreateNumber(1522722674, LengthUnit.Pixels, 7.0));
		list.Add(CreateNumber(1522722663, LengthUnit.Percent, 0.0));
		list.Add(CreateFlag(1522714686, false));
		list.Add(PsdEntryFactory.CreateEntry(StringTable.GetString(1522722181)));
		// A null blockName fails this equality test and then passes the inequality test below, so
		// it reaches the throw.
		if (!(blockName == StringTable.GetString(1522722664)))
		{
			if (blockName != StringTable.GetString(1522722653))
			{
				throw new aas.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522722610) + blockName);
			}
		}
		else
		{
			list.Add(CreateFlag(1522722630, true));
		}
		return new NamedGroupRecord(new PrefixedValue(blockName), new PrefixedValue(blockName), StringTable.GetString(1523033245), list.ToArray());
	}

	/// <summary>
	/// Has the same shared head as BuildBlendBlock, followed by stroke-specific numbers.
	/// StringTable entry 1522722769 adds one extra paired-key record and entry 1522722778 adds
	/// nothing. Any other name, null included, throws PsdImageException. The blend block's rule is
	/// mirrored here: in that method the first name gets the addition, in this one the first name
	/// matches the plain form.
	/// </summary>
	internal static NamedGroupRecord BuildStrokeBlock(string blockName)
	{
		List<WmfObjectBase> list = new List<WmfObjectBase>();
		list.Add(CreateFlag(1522722028, false));
		list.Add(CreateFlag(1522722001, false));
		list.Add(CreateFlag(1522721991, true));
		list.Add(new DualChildRecord(CreateKey(1522721968), CreateKey(1522721957), CreateKey(1522727791)));
		list.Add(PsdDescriptorWriter.CreateRgbRecord(0, 0, 0));
		list.Add(CreateNumber(1522722190, LengthUnit.Percent, 100.0));
		list.Add(new DualChildRecord(CreateKey(1522722584), CreateKey(1522722573), CreateKey(1522722806)));
		list.Add(CreateNumber(1522721929, LengthUnit.Pixels, 0.0));
		list.Add(CreateNumber(1522722674, LengthUnit.Pixels, 7.0));
		list.Add(CreateNumber(1522722663, LengthUnit.Percent, 0.0));
		list.Add(CreateNumber(1522722811, LengthUnit.Percent, 0.0));
		list.Add(CreateFlag(1522714686, false));
		list.Add(PsdEntryFactory.CreateEntry(StringTable.GetString(1522722181)));
		list.Add(CreateNumber(1522722796, LengthUnit.Percent, 50.0));
		if (blockName == StringTable.GetString(1522722769))
		{
			list.Add(new DualChildRecord(CreateKey(1522722767), CreateKey(1522722736), CreateKey(1522722725)));
		}
		else
		{
			if (!(blockName == StringTable.GetString(1522722778)))
			{
				throw new aas.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522722734) + blockName);
			}
		}
		return new NamedGroupRecord(new PrefixedValue(blockName), new PrefixedValue(blockName), StringTable.GetString(1523033245), list.ToArray());
	}

	/// <summary>
	/// Wraps the blend block that carries the extra flag in a one-child container.
	/// </summary>
	internal static ChildContainerRecord BuildMaskEntry()
	{
		return new ChildContainerRecord(CreateKey(1522725485))
		{
			Children = new WmfObjectBase[1] { BuildBlendBlock(StringTable.GetString(1522722664)) }
		};
	}

	/// <summary>
	/// Returns the stroke block without the extra paired-key record; GetAlternateStrokeEntry
	/// returns the one with it.
	/// </summary>
	internal static WmfObjectBase GetStrokeEntry()
	{
		return BuildStrokeBlock(StringTable.GetString(1522722778));
	}

	/// <summary>
	/// Same container shape as BuildMaskEntry, but it uses the blend block without the extra flag.
	/// </summary>
	internal static ChildContainerRecord BuildTextureEntry()
	{
		return new ChildContainerRecord(CreateKey(1522725467))
		{
			Children = new WmfObjectBase[1] { BuildBlendBlock(StringTable.GetString(1522722653)) }
		};
	}

	internal static ChildContainerRecord BuildGradientEntry()
	{
		return new ChildContainerRecord(CreateKey(1522725493))
		{
			Children = new WmfObjectBase[1] { BuildGradientBlock() }
		};
	}

	/// <summary>
	/// The ten children are a 100 percent number, a true flag and eight effect entries, and this
	/// list order becomes the write order in ReadFields. The new layer has no effects, noise or
	/// pixels until AttachImage and the setters supply them.
	/// </summary>
	internal static PsdLayer2 CreateDefaultLayer()
	{
		PsdLayer2 layer = new PsdLayer2();
		NumberProperty layerOpacity = new NumberProperty(CreateKey(1522727319));
		layerOpacity.SetValue(100.0);
		layerOpacity.SetUnit(LengthUnit.Percent);
		FillStyleRecord visibleFlag = new FillStyleRecord(CreateKey(1522905295));
		visibleFlag.SetFlag(true);
		List<WmfObjectBase> list = new List<WmfObjectBase>
		{
			layerOpacity,
			visibleFlag,
			BuildMaskEntry(),
			BuildTextureEntry(),
			GetStrokeEntry(),
			BuildGradientEntry(),
			BuildAdjustmentEntry(),
			GetAlternateStrokeEntry(),
			BuildBevelEntry(),
			BuildPatternEntry()
		};
		layer.children = list;
		return layer;
	}

	/// <summary>
	/// Holds only the three shared flags, and uses the same key for both the record key and the
	/// class key.
	/// </summary>
	private static WmfObjectBase BuildPatternEntry()
	{
		PrefixedValue patternKey = CreateKey(1522722400);
		PrefixedValue classKey = CreateKey(1522722400);
		string groupName = StringTable.GetString(1523033245);
		WmfObjectBase[] array = new WmfObjectBase[3];
		array[0] = CreateFlag(1522722028, false);
		array[1] = CreateFlag(1522722001, false);
		array[2] = CreateFlag(1522721991, true);
		return new NamedGroupRecord(patternKey, classKey, groupName, array);
	}

	/// <summary>
	/// All three components get the same level. BuildBevelEntry uses 255 for one group and 0 for
	/// the other.
	/// </summary>
	private static NamedGroupRecord BuildColorGroup(int keyId, double level)
	{
		PrefixedValue colorKey = CreateKey(keyId);
		PrefixedValue classKey = CreateKey(1522727802);
		string groupName = StringTable.GetString(1523033245);
		WmfObjectBase[] components = new WmfObjectBase[3];
		EmfPlusDoubleRecord red = new EmfPlusDoubleRecord(CreateKey(1522726936));
		red.SetWeight(level);
		components[0] = red;
		EmfPlusDoubleRecord green = new EmfPlusDoubleRecord(CreateKey(1522726925));
		green.SetWeight(level);
		components[1] = green;
		EmfPlusDoubleRecord blue = new EmfPlusDoubleRecord(CreateKey(1522727158));
		blue.SetWeight(level);
		components[2] = blue;
		return new NamedGroupRecord(colorKey, classKey, groupName, components);
	}

	/// <summary>
	/// Every one of the 22 slots is assigned by index; the array order is the write order of the
	/// bevel group.
	/// </summary>
	private static NamedGroupRecord BuildBevelEntry()
	{
		PrefixedValue bevelKey = CreateKey(1522722389);
		PrefixedValue classKey = CreateKey(1522722389);
		string groupName = StringTable.GetString(1523033245);
		WmfObjectBase[] array = new WmfObjectBase[22];
		array[0] = CreateFlag(1522722028, false);
		array[1] = CreateFlag(1522722001, false);
		array[2] = CreateFlag(1522721991, true);
		array[3] = new DualChildRecord(CreateKey(1522722398), CreateKey(1522721957), CreateKey(1522727690));
		array[4] = BuildColorGroup(1522722371, 255.0);
		array[5] = CreateNumber(1522722356, LengthUnit.Percent, 50.0);
		array[6] = new DualChildRecord(CreateKey(1522722361), CreateKey(1522721957), CreateKey(1522727758));
		array[7] = BuildColorGroup(1522722338, 0.0);
		array[8] = CreateNumber(1522722327, LengthUnit.Percent, 50.0);
		array[9] = new DualChildRecord(CreateKey(1522722328), CreateKey(1522722328), CreateKey(1522722806));
		array[10] = new DualChildRecord(CreateKey(1522722317), CreateKey(1522722550), CreateKey(1522722555));
		array[11] = CreateFlag(1522721966, true);
		array[12] = CreateNumber(1522721939, LengthUnit.Angle, 90.0);
		array[13] = CreateNumber(1522722540, LengthUnit.Angle, 30.0);
		array[14] = CreateNumber(1522722513, LengthUnit.Percent, 100.0);
		array[15] = CreateNumber(1522722674, LengthUnit.Pixels, 7.0);
		array[16] = new DualChildRecord(CreateKey(1522722522), CreateKey(1522722511), CreateKey(1522722480));
		array[17] = PsdEntryFactory.CreateEntry(StringTable.GetString(1522722181));
		array[18] = CreateFlag(1522722469, false);
		array[19] = CreateNumber(1522722448, LengthUnit.Pixels, 0.0);
		array[20] = CreateFlag(1522722437, false);
		array[21] = CreateFlag(1522722442, false);
		return new NamedGroupRecord(bevelKey, classKey, groupName, array);
	}

	private static WmfObjectBase GetAlternateStrokeEntry()
	{
		return BuildStrokeBlock(StringTable.GetString(1522722769));
	}

	/// <summary>
	/// Extends the shared entries with two paired-key records, a 1-pixel number, a black RGB record
	/// and a false flag. The result is wrapped first in a named group and then in a one-child
	/// container.
	/// </summary>
	internal static ChildContainerRecord BuildAdjustmentEntry()
	{
		List<WmfObjectBase> list = CreateStandardEntries();
		list.Add(new DualChildRecord(CreateKey(1522721125), CreateKey(1522721134), CreateKey(1522721107)));
		list.Add(new DualChildRecord(CreateKey(1522727320), CreateKey(1522726017), CreateKey(1522721092)));
		list.Add(CreateNumber(1522721097, LengthUnit.Pixels, 1.0));
		list.Add(PsdDescriptorWriter.CreateRgbRecord(0, 0, 0));
		list.Add(CreateFlag(1522721074, false));
		NamedGroupRecord group = new NamedGroupRecord(CreateKey(1522722267), CreateKey(1522721058), StringTable.GetString(1523033245), list.ToArray());
		return new ChildContainerRecord(CreateKey(1522725424))
		{
			Children = new WmfObjectBase[1] { group }
		};
	}

	/// <summary>
	/// Runs the same flush loop that ReadFields runs before writing.
	/// </summary>
	internal void ApplyEffects()
	{
		foreach (IBitmapRenderer effect in effects)
		{
			effect.Flush();
		}
	}

	/// <summary>
	/// Needs AttachImage to have run first, since the buffer width comes from the attached
	/// container's PsdImage2 and the pixel array must exist.
	/// </summary>
	internal void RenderPixels(ImageRegionInfo region)
	{
		PsdImage2 image = (PsdImage2)GetImageContainer().Container;
		int width = region.GetWidth();
		int height = region.GetHeight();
		// This is a region-wide scale from 0 to 255 applied to every source alpha. Only the value
		// 255 allows direct copies.
		int layerOpacity = region.GetBitDepth();
		// Negative offsets are treated as 0. Target indices are row-major in the image width,
		// while source indices are row-major in the region width.
		int offsetY = ((region.GetBitsPerSample() >= 0) ? region.GetBitsPerSample() : 0);
		int offsetX = ((region.GetStartX() >= 0) ? region.GetStartX() : 0);
		for (int i = 0; i < height; i++)
		{
			int target = (i + offsetY) * image.Width + offsetX;
			int source = i * region.GetWidth();
			for (int j = 0; j < width; j++, target++, source++)
			{
				uint srcColor = (uint)region.GetIndices()[source];
				// Colours are packed with alpha in the top byte, so a source alpha of 0 skips the
				// pixel entirely.
				int srcAlpha = (int)(srcColor >> 24);
				if (srcAlpha == 0)
				{
					continue;
				}
				if (layerOpacity == 255)
				{
					if (srcAlpha == 255)
					{
						GetPixels()[target] = srcColor;
						continue;
					}
				}
				else
				{
					// Scales the source alpha by the region value. For example, an alpha of 200 at
					// 128 gives 200*128>>8 = 100, and a full alpha of 255 at 254 gives 253, so a
					// full alpha is scaled down too.
					srcAlpha = srcAlpha * layerOpacity >> 8;
				}
				BlendPixel(target, srcColor, srcAlpha);
			}
		}
	}

	/// <summary>
	/// When the destination alpha is 0, the source colour is stored with the new alpha and nothing
	/// is mixed. When the destination is opaque, the mix weight is the source alpha and the
	/// destination alpha stays 255.
	/// </summary>
	private void BlendPixel(int index, uint srcColor, int srcAlpha)
	{
		uint dstColor = GetPixels()[index];
		int dstAlpha = (int)(dstColor >> 24);
		if (dstAlpha == 0)
		{
			GetPixels()[index] = ((uint)srcAlpha << 24) | (srcColor & 0xFFFFFFu);
			return;
		}
		int mix = srcAlpha;
		if (dstAlpha != 255)
		{
			// The mix weight is the source's share of the combined coverage, on a 0 to 256 scale.
			// It must use the old destination alpha, so it is computed before the next line
			// updates that alpha. For example, source 128 over destination 128 gives
			// 32768/(128+64) = 170, and the alpha rises to 128+64 = 192.
			mix = (srcAlpha << 8) / (srcAlpha + ((256 - srcAlpha) * dstAlpha >> 8));
			dstAlpha += (256 - dstAlpha) * srcAlpha >> 8;
		}
		int red = (int)((dstColor & 0xFF0000) >> 16);
		int green = (int)((dstColor & 0xFF00) >> 8);
		int blue = (int)(dstColor & 0xFF);
		// Each channel moves from the destination toward the source by mix/256. For example, red 0
		// toward 255 with a mix of 170 gives (255*170)>>8 = 169.
		red = ((red << 8) + ((int)((srcColor & 0xFF0000) >> 16) - red) * mix) >> 8;
		green = ((green << 8) + ((int)((srcColor & 0xFF00) >> 8) - green) * mix) >> 8;
		blue = ((blue << 8) + ((int)(srcColor & 0xFF) - blue) * mix) >> 8;
		GetPixels()[index] = (uint)((dstAlpha << 24) | (red << 16) | (green << 8) | blue);
	}

	/// <summary>
	/// Noise gets one random byte per image pixel, keeping the low 8 bits of Next. Noise and pixels
	/// are each allocated only when null, so arrays that already exist are kept as they are.
	/// </summary>
	internal void AttachImage(PsdLayer container)
	{
		SetImageContainer(container);
		PsdImage2 image = (PsdImage2)GetImageContainer().Container;
		int count = image.Width * image.Height;
		if (GetNoise() == null)
		{
			SetNoise(new byte[count]);
			for (int i = 0; i < count; i++)
			{
				GetNoise()[i] = (byte)NativeHelpers.GetRandom().Next();
			}
		}
		if (GetPixels() != null)
		{
			return;
		}
		SetPixels(new uint[image.Width * image.Height]);
		for (int j = 0; j < count; j++)
		{
			// 0x00FFFFFF has an alpha of 0, so BlendPixel treats these pixels as empty and the
			// first blend overwrites them.
			GetPixels()[j] = 16777215u;
		}
	}

	/// <summary>
	/// Children added here are written after the existing ones, since ReadFields follows list
	/// order.
	/// </summary>
	internal void AddChild(WmfObjectBase child)
	{
		children.Add(child);
	}

	internal void InsertChild(WmfObjectBase child, int index)
	{
		// Uses List.Insert, which throws ArgumentOutOfRangeException when the index is below 0 or
		// above the count.
		children.Insert(index, child);
	}

	/// <summary>
	/// Matches on handler text and removes only the first match. The call does nothing when no
	/// child matches.
	/// </summary>
	internal void RemoveChild(string childName)
	{
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i].GetHandler().GetText() == childName)
			{
				children.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first child whose handler text equals the name, or null when none does.
	/// </summary>
	internal WmfObjectBase FindChild(string childName)
	{
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i].GetHandler().GetText() == childName)
			{
				return children[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Compares each renderer's tag with == and returns the first match, or null when none matches.
	/// </summary>
	internal IBitmapRenderer FindEffect(LayerEffect effect)
	{
		int count = effects.Count;
		for (int i = 0; i < count; i++)
		{
			if (effects[i].GetTag() == effect)
			{
				return effects[i];
			}
		}
		return null;
	}
}
