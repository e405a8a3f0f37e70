/*
 * Builds, holds and writes a layer-effects resource for a PSD layer: a class name, a class
 * identifier and an ordered list of keyed descriptor blocks. Static builders assemble default
 * descriptor trees from flags, enumerations, unit values and nested class definitions, and
 * CreateDefaultLayer stacks ten of these blocks into a new instance. GetThirdCode predicts the
 * byte size that WriteBody emits, so the two must change together. For compositing,
 * InitializeBuffers must run first to bind the layer and allocate the shared blending buffer,
 * which BlendPixels then alpha-blends header pixels into. Ten-entry arrays and an
 * effect-descriptor list hold further settings, reached through accessors.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
#nullable disable
#pragma warning disable

/// <summary>
/// Serialization is opt-in, so only members marked with JsonProperty reach JSON. The hasValidFields
/// field is therefore serialized through the HasValidFields property, not directly.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class PsdLayerEffects : ResourceBase
{
	/// <summary>
	/// Written as a swapped Unicode string by WriteBody and counted in GetThirdCode. The same
	/// decoded string is reused as the name text of most definitions built below.
	/// </summary>
	[JsonProperty]
	private string className = StringDecoder.DecodeString(312671224);

	/// <summary>
	/// Written right after className. Its GetTotalLength is part of the size in GetThirdCode.
	/// </summary>
	[JsonProperty]
	private ClassIdentifier classId = new ClassIdentifier(StringDecoder.DecodeString(312692139));

	/// <summary>
	/// Not read or written by the body code here. It is reached only through GetData and SetData.
	/// </summary>
	[JsonProperty]
	private byte[] data = null;

	/// <summary>
	/// The list of effect descriptors. WriteBody and ReleaseResources call the same method on each
	/// entry, and FindEffectResource searches it by Type. A null list would make all three throw.
	/// </summary>
	[JsonProperty]
	private List<EffectDescriptor> effectsResources = new List<EffectDescriptor>();

	[JsonProperty]
	private BlendModeKind blendMode;

	[JsonProperty]
	private SelneNo.Color effectColor;

	[JsonProperty]
	private double opacity;

	/// <summary>
	/// Has no JsonProperty of its own; the HasValidFields property carries that attribute instead.
	/// </summary>
	private bool hasValidFields;

	/// <summary>
	/// This and the following effects* arrays start with ten entries each. No method in this class
	/// indexes them, and the setters can replace them with arrays of any length.
	/// </summary>
	[JsonProperty]
	private bool[] effectsFill = new bool[10];

	[JsonProperty]
	private bool[] effectsValid = new bool[10];

	[JsonProperty]
	private BlendModeKind[] effectsBlendModes = new BlendModeKind[10];

	[JsonProperty]
	private byte[] effectsOpacities = new byte[10];

	[JsonProperty]
	private int[] effectsLeftCoordinates = new int[10];

	[JsonProperty]
	private int[] effectsRightCoordinates = new int[10];

	[JsonProperty]
	private int[] effectsTopCoordinates = new int[10];

	[JsonProperty]
	private int[] effectsBottomCoordinates = new int[10];

	[JsonProperty]
	private int[] effectsWidth = new int[10];

	[JsonProperty]
	private int[] effectsHeight = new int[10];

	/// <summary>
	/// Ten slots whose inner arrays start as null until something assigns them through SetImageData
	/// or the returned array.
	/// </summary>
	[JsonProperty]
	private int[][] imageData = new int[10][];

	/// <summary>
	/// Set by InitializeBuffers. BlendPixels casts its Container to PsdImage to get the canvas
	/// width, so it must be set first.
	/// </summary>
	[JsonProperty]
	private PsdLayer layer;

	/// <summary>
	/// One random byte per canvas pixel, created lazily by InitializeBuffers only when still null.
	/// </summary>
	[JsonProperty]
	private byte[] randData;

	/// <summary>
	/// The ordered blocks that make up the body. WriteBody emits them in list order, and
	/// GetThirdCode sums their alignment sizes. CreateDefaultLayer replaces the whole list.
	/// </summary>
	[JsonProperty]
	private List<KeyedStreamBlock> structures = new List<KeyedStreamBlock>();

	/// <summary>
	/// A canvas-sized buffer of packed pixels, with alpha in the top byte and then red, green and
	/// blue. InitializeBuffers allocates it and BlendPixels composites into it in place.
	/// </summary>
	[JsonProperty]
	private uint[] blendingImageData;

	public PsdLayerEffects()
	{
	}

	[SpecialName]
	public override int GetFirstCode() => 943868237;

	[SpecialName]
	public override int GetSecondCode() => 1818654770;

	/// <summary>
	/// Constant 16, written as the second big-endian int of the body in WriteBody.
	/// </summary>
	public int GetHeaderLength()
	{
		return 16;
	}

	/// <summary>
	/// Mirrors the layout that WriteBody writes. The 8 covers the two leading int32 values (0 and
	/// the header length), then the Unicode class name and the class identifier, and the 4 covers
	/// the structure count.
	/// </summary>
	[SpecialName]
	public override int GetThirdCode()
	{
		KeyedStreamBlock value = null;
		int size;
		size = 8 + PsdIoHelpers.GetUnicodeStringSize(className) + classId.GetTotalLength() + 4;
		if (structures != null)
		{
			foreach (KeyedStreamBlock item in structures)
			{
				value = item;
				// Null entries add nothing to the size.
				if (value == null) continue;
				size += value.GetAlignment();
			}
		}
		// The total is aligned to four bytes, matching the PadStream call at the end of WriteBody.
		size = PaddingHelper.AlignTo4(size);
		return size;
	}

	[SpecialName]
	public override int GetFourthCode() => 6;

	public byte[] GetData() => this.data;
	public void SetData(byte[] value) => this.data = value;
	public BlendModeKind GetBlendMode() => this.blendMode;
	internal void SetBlendMode(BlendModeKind value) => this.blendMode = value;
	public SelneNo.Color GetEffectColor() => this.effectColor;
	internal void SetEffectColor(SelneNo.Color value) => this.effectColor = value;
	public double GetOpacity() => this.opacity;
	internal void SetOpacity(double value) => this.opacity = value;
	internal List<EffectDescriptor> GetEffectsResources() => this.effectsResources;
	internal void SetEffectsResources(List<EffectDescriptor> value) => this.effectsResources = value;

	[JsonProperty]
	internal bool HasValidFields
	{
		get => this.hasValidFields;
		set => hasValidFields = value;
	}
	internal bool[] GetEffectsFill() => this.effectsFill;
	internal void SetEffectsFill(bool[] value) => this.effectsFill = value;
	internal bool[] GetEffectsValid() => this.effectsValid;
	internal void SetEffectsValid(bool[] value) => this.effectsValid = value;
	internal BlendModeKind[] GetEffectsBlendModes() => this.effectsBlendModes;
	internal void SetEffectsBlendModes(BlendModeKind[] value) => this.effectsBlendModes = value;
	internal byte[] GetEffectsOpacities() => this.effectsOpacities;
	internal void SetEffectsOpacities(byte[] value) => this.effectsOpacities = value;
	internal int[] GetEffectsLeftCoordinates() => this.effectsLeftCoordinates;
	internal void SetEffectsLeftCoordinates(int[] value) => this.effectsLeftCoordinates = value;
	internal int[] GetEffectsRightCoordinates() => this.effectsRightCoordinates;
	internal void SetEffectsRightCoordinates(int[] value) => this.effectsRightCoordinates = value;
	internal int[] GetEffectsTopCoordinates() => this.effectsTopCoordinates;
	internal void SetEffectsTopCoordinates(int[] value) => this.effectsTopCoordinates = value;
	internal int[] GetEffectsBottomCoordinates() => this.effectsBottomCoordinates;
	internal void SetEffectsBottomCoordinates(int[] value) => this.effectsBottomCoordinates = value;
	internal int[] GetEffectsWidth() => this.effectsWidth;
	internal void SetEffectsWidth(int[] value) => this.effectsWidth = value;
	internal int[] GetEffectsHeight() => this.effectsHeight;
	internal void SetEffectsHeight(int[] value) => this.effectsHeight = value;
	internal PsdLayer GetLayer() => this.layer;
	internal void SetLayer(PsdLayer value) => this.layer = value;
	internal byte[] GetRandData() => this.randData;
	internal void SetRandData(byte[] value) => this.randData = value;
	internal int[][] GetImageData() => this.imageData;
	internal void SetImageData(int[][] value) => this.imageData = value;
	internal uint[] GetBlendingImageData() => this.blendingImageData;
	internal void SetBlendingImageData(uint[] value) => this.blendingImageData = value;

	/// <summary>
	/// The order of writes here must match the size sum in GetThirdCode: zero and header length,
	/// class name, class identifier, count, then each structure.
	/// </summary>
	public override void WriteBody(StreamContainer stream, int mode)
	{
		// Each effect descriptor gets the same call as in ReleaseResources before anything is
		// written.
		foreach (EffectDescriptor resource in this.effectsResources)
		{
			resource.__nc03e56e8ee3a6db296b16074();
		}
		WriteDefaultHeader(stream);
		// Taken after the default header, so the padding at the end is measured from the start of
		// the body.
		long position = stream.Position;
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(0));
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetHeaderLength()));
		PsdIoHelpers.WriteSwappedUnicodeString(stream, className);
		classId.WriteTo(stream);
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.structures.Count));
		foreach (KeyedStreamBlock structure in this.structures)
		{
			// Each block writes itself to the stream through Load, in list order.
			structure.Load(stream);
		}
		PaddingHelper.PadStream(stream, position);
	}

	/// <summary>
	/// Builds one stop with four items: a black RGB descriptor, an enumeration record, the location
	/// and the midpoint. The array starts with two nulls that are filled at indices 2 and 3 before
	/// the definition is built.
	/// </summary>
	private static ClassDefinition CreateColorStop(int location, int midpoint)
	{
		ClassIdentifier value = new ClassIdentifier(StringDecoder.DecodeString(312980310));
		ClassIdentifier klassID = new ClassIdentifier(StringDecoder.DecodeString(312980333));
		string text = StringDecoder.DecodeString(312671224);
		KeyedStreamBlock[] items = new KeyedStreamBlock[4]
		{
			PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0),
			new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(StringDecoder.DecodeString(312980320)), new ClassIdentifier(StringDecoder.DecodeString(312980343))),
			null,
			null
		};
		IntegerBlock locationItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980234)));
		locationItem.SetValue(location);
		items[2] = locationItem;
		IntegerBlock midpointItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980225)));
		midpointItem.SetValue(midpoint);
		items[3] = midpointItem;
		return new ClassDefinition(value, klassID, text, items);
	}

	/// <summary>
	/// Builds one stop with an opacity fixed at 100 percent, then the location and the midpoint,
	/// filling a three-slot array in that order.
	/// </summary>
	private static ClassDefinition CreateTransparencyStop(int location, int midpoint)
	{
		ClassIdentifier value = new ClassIdentifier(StringDecoder.DecodeString(312980310));
		ClassIdentifier klassID = new ClassIdentifier(StringDecoder.DecodeString(312980244));
		string text = StringDecoder.DecodeString(312671224);
		KeyedStreamBlock[] items = new KeyedStreamBlock[3]
		{
			null, null, null
		};
		UnitValue2 stopOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
		stopOpacity.SetUnitType(MeasureUnit.Percent);
		stopOpacity.SetValue(100.0);
		items[0] = stopOpacity;
		IntegerBlock locationItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980234)));
		locationItem.SetValue(location);
		items[1] = locationItem;
		IntegerBlock midpointItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980225)));
		midpointItem.SetValue(midpoint);
		items[2] = midpointItem;
		return new ClassDefinition(value, klassID, text, items);
	}

	/// <summary>
	/// The five items are a string item with preset text, an enumeration, a numeric value of 4096,
	/// a container of three colour stops and a container of two transparency stops. The stop
	/// locations run from 0 to 4096, the same value as the numeric item, with 2048 as the middle
	/// colour stop. Every midpoint is 50.
	/// </summary>
	private static KeyedStreamBlock CreateGradient()
	{
		ClassIdentifier value = new ClassIdentifier(StringDecoder.DecodeString(312975224));
		ClassIdentifier klassID = new ClassIdentifier(StringDecoder.DecodeString(312980286));
		string text = StringDecoder.DecodeString(312974460);
		KeyedStreamBlock[] items = new KeyedStreamBlock[5]
		{
			new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050))),
			new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312980216)), new ClassIdentifier(StringDecoder.DecodeString(312975271))),
			new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980111))),
			null,
			null
		};
		((StringValueItem)items[0]).SetText(StringDecoder.DecodeString(312980277));
		((NumericAttribute)items[2]).SetValue(4096.0);
		// Three colour stops at 0, 2048 and 4096; slot 3 of items is filled only after this
		// container is built.
		ContainerRecord colors = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980098)));
		colors.Types = new KeyedStreamBlock[3]
		{
			CreateColorStop(0, 50),
			CreateColorStop(2048, 50),
			CreateColorStop(4096, 50)
		};
		items[3] = colors;
		// Two transparency stops at both ends of the 0 to 4096 range, placed in slot 4.
		ContainerRecord transparency = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312980121)));
		transparency.Types = new KeyedStreamBlock[2]
		{
			CreateTransparencyStop(0, 50),
			CreateTransparencyStop(4096, 50)
		};
		items[4] = transparency;
		return new ClassDefinition(value, klassID, text, items);
	}

	/// <summary>
	/// Starts from the five shared base items, then appends the gradient, a 41 angle, an
	/// enumeration, three flags (false, false, true), a 100 percent scale and a nested definition
	/// holding two percent values. All of this is wrapped in one class definition.
	/// </summary>
	private static KeyedStreamBlock CreateGradientOverlay()
	{
		List<KeyedStreamBlock> collection = CreateBaseEffectItems();
		List<KeyedStreamBlock> extra = new List<KeyedStreamBlock>();
		extra.Add(CreateGradient());
		UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975290)));
		angle.SetUnitType(MeasureUnit.Angle);
		angle.SetValue(41.0);

		extra.Add(angle);
		extra.Add(
		new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(StringDecoder.DecodeString(312975172)), new ClassIdentifier(StringDecoder.DecodeString(312975060)))
		);
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975195)));
		firstFlag.SetFlag(false);
		extra.Add(firstFlag);
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975214)));
		secondFlag.SetFlag(false);
		extra.Add(secondFlag);
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312975205)));
		thirdFlag.SetFlag(true);
		extra.Add(thirdFlag);
		UnitValue2 scale = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975106)));
		scale.SetUnitType(MeasureUnit.Percent);
		scale.SetValue(100.0);

		extra.Add(scale);
		// The 129 and 156 percent values are not added to the list directly. They become the two
		// items of the nested definition added just below.
		UnitValue2 horizontal = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312971065)));
		horizontal.SetUnitType(MeasureUnit.Percent);
		horizontal.SetValue(129.0);

		UnitValue2 vertical = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980131)));
		vertical.SetUnitType(MeasureUnit.Percent);
		vertical.SetValue(156.0);

		extra.Add(
		new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312975119)), new ClassIdentifier(StringDecoder.DecodeString(312980140)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[2]
		{
			horizontal,
			vertical
		})
		);

		collection.AddRange(extra);
		ClassDefinition result = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980310)), new ClassIdentifier(StringDecoder.DecodeString(312980150)), StringDecoder.DecodeString(312671224), collection.ToArray());
		return result;
	}

	/// <summary>
	/// The shared five-item prefix: flags false, false, true, one enumeration record and a 100
	/// percent opacity. It returns a new list on each call, so callers may append to it freely.
	/// </summary>
	internal static List<KeyedStreamBlock> CreateBaseEffectItems()
	{
		List<KeyedStreamBlock> list = new List<KeyedStreamBlock>();
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		firstFlag.SetFlag(false);
		list.Add(firstFlag);
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		secondFlag.SetFlag(false);
		list.Add(secondFlag);
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		thirdFlag.SetFlag(true);

		list.Add(thirdFlag);
		list.Add(
		new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(StringDecoder.DecodeString(312975818)))
		);
		UnitValue2 effectOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
		effectOpacity.SetUnitType(MeasureUnit.Percent);
		effectOpacity.SetValue(100.0);

		list.Add(effectOpacity);
		return list;
	}

	/// <summary>
	/// Accepts exactly two kind strings and uses the kind as both class identifiers of the result.
	/// Both kinds get the same 15 items: the shared flags and enumeration, black RGB, 100 percent
	/// opacity, a true flag, angle 90, distance 3 px, spread 0 px, size 7 px, noise 0 percent, a
	/// false flag and a gradient fill. Only the first kind then gets one more true flag, making 16
	/// items.
	/// </summary>
	internal static ClassDefinition BuildStrokeStructure(string kind)
	{
		List<KeyedStreamBlock> list = new List<KeyedStreamBlock>();
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		firstFlag.SetFlag(false);
		list.Add(firstFlag);
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		secondFlag.SetFlag(false);
		list.Add(secondFlag);
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		thirdFlag.SetFlag(true);

		list.Add(thirdFlag);
		list.Add(
		new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(StringDecoder.DecodeString(312975818)))
		);

		// Unlike CreateBaseEffectItems, the colour descriptor goes before the opacity, which is
		// why the prefix is built inline here.
		list.Add(PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0));
		UnitValue2 effectOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
		effectOpacity.SetUnitType(MeasureUnit.Percent);
		effectOpacity.SetValue(100.0);

		list.Add(effectOpacity);
		BoolRecord angleFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312979979)));
		angleFlag.SetFlag(true);

		list.Add(angleFlag);
		UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979998)));
		angle.SetUnitType(MeasureUnit.Angle);
		angle.SetValue(90.0);

		list.Add(angle);
		UnitValue2 distance = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979989)));
		distance.SetUnitType(MeasureUnit.Pixels);
		distance.SetValue(3.0);

		list.Add(distance);
		UnitValue2 spread = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980008)));
		spread.SetUnitType(MeasureUnit.Pixels);
		spread.SetValue(0.0);

		list.Add(spread);
		UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
		size.SetUnitType(MeasureUnit.Pixels);
		size.SetValue(7.0);

		list.Add(size);
		UnitValue2 noise = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980018)));
		noise.SetUnitType(MeasureUnit.Percent);
		noise.SetValue(0.0);

		list.Add(noise);
		BoolRecord antiAliasFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312970956)));
		antiAliasFlag.SetFlag(false);

		list.Add(antiAliasFlag);
		list.Add(PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980244)));
		// Any kind other than these two throws PsdImageException, with the kind appended to the
		// message.
		if (kind == StringDecoder.DecodeString(312980937))
		{
			BoolRecord extraFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980947)));
			extraFlag.SetFlag(true);

			list.Add(extraFlag);
		}
		else if (kind != StringDecoder.DecodeString(312980956))
		{
			throw new PsdImageException(StringDecoder.DecodeString(312980991) + kind);
		}
		return new ClassDefinition(new ClassIdentifier(kind), new ClassIdentifier(kind), StringDecoder.DecodeString(312671224), list.ToArray());
	}

	/// <summary>
	/// Works like BuildStrokeStructure but with a different body: the shared flags and enumeration,
	/// black RGB, 100 percent opacity, a second enumeration, spread 0 px, size 7 px, noise and
	/// jitter at 0 percent, a false flag, a gradient fill and a 50 percent range. Only the first
	/// accepted kind adds one more enumeration record, and any other kind throws PsdImageException.
	/// </summary>
	internal static ClassDefinition BuildShadowStructure(string kind)
	{
		List<KeyedStreamBlock> list = new List<KeyedStreamBlock>();
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		firstFlag.SetFlag(false);
		list.Add(firstFlag);
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		secondFlag.SetFlag(false);
		list.Add(secondFlag);
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		thirdFlag.SetFlag(true);

		list.Add(thirdFlag);
		list.Add(
		new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(StringDecoder.DecodeString(312975818)))
		);

		list.Add(PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0));
		UnitValue2 effectOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
		effectOpacity.SetUnitType(MeasureUnit.Percent);
		effectOpacity.SetValue(100.0);

		list.Add(effectOpacity);
		list.Add(
		new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980889)), new ClassIdentifier(StringDecoder.DecodeString(312980908)), new ClassIdentifier(StringDecoder.DecodeString(312980899)))
		);
		UnitValue2 spread = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980008)));
		spread.SetUnitType(MeasureUnit.Pixels);
		spread.SetValue(0.0);

		list.Add(spread);
		UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
		size.SetUnitType(MeasureUnit.Pixels);
		size.SetValue(7.0);

		list.Add(size);
		UnitValue2 noise = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980018)));
		noise.SetUnitType(MeasureUnit.Percent);
		noise.SetValue(0.0);

		list.Add(noise);
		UnitValue2 jitter = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980918)));
		jitter.SetUnitType(MeasureUnit.Percent);
		jitter.SetValue(0.0);

		list.Add(jitter);
		BoolRecord antiAliasFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312970956)));
		antiAliasFlag.SetFlag(false);

		list.Add(antiAliasFlag);
		list.Add(PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980244)));
		UnitValue2 range = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980813)));
		range.SetUnitType(MeasureUnit.Percent);
		range.SetValue(50.0);

		list.Add(range);
		// The kind passed by CreateOuterShadow takes this branch. The kind passed by
		// BuildInnerShadowStructure passes the check below with no extra item.
		if (kind == StringDecoder.DecodeString(312980800))
		{
			list.Add(
			new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980842)), new ClassIdentifier(StringDecoder.DecodeString(312980833)), new ClassIdentifier(StringDecoder.DecodeString(312980852)))
			);
		}
		else if (kind != StringDecoder.DecodeString(312980823))
		{
			throw new PsdImageException(StringDecoder.DecodeString(312980747) + kind);
		}
		return new ClassDefinition(new ClassIdentifier(kind), new ClassIdentifier(kind), StringDecoder.DecodeString(312671224), list.ToArray());
	}

	/// <summary>
	/// Wraps the stroke kind that carries the extra true flag in a one-element container.
	/// </summary>
	internal static ContainerRecord BuildInsideFrameEffect()
	{
		ContainerRecord record = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312977612)));
		record.Types = new KeyedStreamBlock[1]
		{
			BuildStrokeStructure(StringDecoder.DecodeString(312980937))
		};
		return record;
	}

	/// <summary>
	/// Returns the bare class definition without a container, unlike the frame and gradient
	/// builders.
	/// </summary>
	internal static KeyedStreamBlock BuildInnerShadowStructure()
	{
		return BuildShadowStructure(StringDecoder.DecodeString(312980823));
	}

	/// <summary>
	/// Wraps the stroke kind without the extra flag in a one-element container.
	/// </summary>
	internal static ContainerRecord BuildOutsideFrameEffect()
	{
		ContainerRecord record = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312977622)));
		record.Types = new KeyedStreamBlock[1]
		{
			BuildStrokeStructure(StringDecoder.DecodeString(312980956))
		};
		return record;
	}

	/// <summary>
	/// Same one-element container pattern as the frame effects, holding the gradient overlay
	/// definition.
	/// </summary>
	internal static ContainerRecord BuildGradientOverlayEffect()
	{
		ContainerRecord record = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312977700)));
		record.Types = new KeyedStreamBlock[1]
		{
			CreateGradientOverlay()
		};
		return record;
	}

	/// <summary>
	/// Returns a new instance whose structure list holds ten blocks: a 100 percent scale, a true
	/// flag, then eight effect blocks in a fixed order. WriteBody writes them in that order and
	/// writes a count of 10.
	/// </summary>
	internal static PsdLayerEffects CreateDefaultLayer()
	{
		PsdLayerEffects effects = new PsdLayerEffects();
		// The value is set before the unit type here, the reverse of the other builders. Each
		// setter assigns its own property, so the order has no effect on the result.
		UnitValue2 scale = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312975106)));
		scale.SetValue(100.0);
		scale.SetUnitType(MeasureUnit.Percent);
		BoolRecord item = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312536193)));
		item.SetFlag(true);

		List<KeyedStreamBlock> list = new List<KeyedStreamBlock>();
		list.Add(scale);
		list.Add(item);
		list.Add(BuildInsideFrameEffect());
		list.Add(BuildOutsideFrameEffect());
		list.Add(BuildInnerShadowStructure());
		list.Add(BuildGradientOverlayEffect());
		list.Add(BuildShadowListEffect());
		list.Add(CreateOuterShadow());
		list.Add(CreateBevelEmboss());
		list.Add(CreateSatin());
		effects.structures = list;
		return effects;
	}

	private static KeyedStreamBlock CreateSatin()
	{
		List<KeyedStreamBlock> list = CreateBaseEffectItems();
		KeyedStreamBlock[] collection = new KeyedStreamBlock[7]
		{
			PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0),
			new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312970956))),
			new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980775))),
			new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979998))),
			new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979989))),
			new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031))),
			PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980794))
		};
		((UnitValue2)collection[4]).SetUnitType(MeasureUnit.Pixels);
		((UnitValue2)collection[4]).SetValue(50.0);

		UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
		size.SetUnitType(MeasureUnit.Pixels);
		size.SetValue(80.0);

		collection[5] = size;
		((BoolRecord)collection[1]).SetFlag(true);
		((BoolRecord)collection[2]).SetFlag(true);
		((UnitValue2)collection[3]).SetUnitType(MeasureUnit.Angle);
		((UnitValue2)collection[3]).SetValue(90.0);

		list.AddRange(collection);
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		firstFlag.SetFlag(false);
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		secondFlag.SetFlag(false);
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		thirdFlag.SetFlag(true);
		return new ClassDefinition(
		new ClassIdentifier(StringDecoder.DecodeString(312980785)),
		new ClassIdentifier(StringDecoder.DecodeString(312980785)),
		StringDecoder.DecodeString(312671224),
		new KeyedStreamBlock[3]
		{
			firstFlag,
			secondFlag,
			thirdFlag
		}
		);
	}

	/// <summary>
	/// Fills all 22 slots in order. The slots hold the shared flags, then a highlight group
	/// (enumeration, colour with components 255, 50 percent opacity) and a shadow group
	/// (enumeration, colour with components 0, 50 percent opacity). After these come two
	/// enumerations, a true flag, angle 90, altitude 30, depth 100 percent, size 7 px, an
	/// enumeration, a gradient fill, a false flag, softness 0 px and two false flags.
	/// </summary>
	private static ClassDefinition CreateBevelEmboss()
	{
		KeyedStreamBlock[] items = new KeyedStreamBlock[22];
		BoolRecord firstFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
		firstFlag.SetFlag(false);
		items[0] = firstFlag;
		BoolRecord secondFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
		secondFlag.SetFlag(false);
		items[1] = secondFlag;
		BoolRecord thirdFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
		thirdFlag.SetFlag(true);
		items[2] = thirdFlag;
		items[3] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980699)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(StringDecoder.DecodeString(312975783)));

		NumericAttribute highlightRed = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975001)));
		highlightRed.SetValue(255.0);
		NumericAttribute highlightGreen = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975020)));
		highlightGreen.SetValue(255.0);
		NumericAttribute highlightBlue = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975011)));
		highlightBlue.SetValue(255.0);
		// Both nested colour definitions reuse the same three component identifiers and class
		// identifier, and differ only in their key and values.
		items[4] = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980718)), new ClassIdentifier(StringDecoder.DecodeString(312974903)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[3]
		{
			highlightRed,
			highlightGreen,
			highlightBlue
		});

		UnitValue2 highlightOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980709)));
		highlightOpacity.SetUnitType(MeasureUnit.Percent);
		highlightOpacity.SetValue(50.0);
		items[5] = highlightOpacity;
		items[6] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980728)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(StringDecoder.DecodeString(312975851)));

		NumericAttribute shadowRed = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975001)));
		shadowRed.SetValue(0.0);
		NumericAttribute shadowGreen = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975020)));
		shadowGreen.SetValue(0.0);
		NumericAttribute shadowBlue = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312975011)));
		shadowBlue.SetValue(0.0);
		items[7] = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980623)), new ClassIdentifier(StringDecoder.DecodeString(312974903)), StringDecoder.DecodeString(312671224), new KeyedStreamBlock[3]
		{
			shadowRed,
			shadowGreen,
			shadowBlue
		});

		UnitValue2 shadowOpacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980610)));
		shadowOpacity.SetUnitType(MeasureUnit.Percent);
		shadowOpacity.SetValue(50.0);
		items[8] = shadowOpacity;
		items[9] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980633)), new ClassIdentifier(StringDecoder.DecodeString(312980633)), new ClassIdentifier(StringDecoder.DecodeString(312980899)));
		items[10] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980652)), new ClassIdentifier(StringDecoder.DecodeString(312980643)), new ClassIdentifier(StringDecoder.DecodeString(312980662)));
		BoolRecord angleFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312979979)));
		angleFlag.SetFlag(true);
		items[11] = angleFlag;
		UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979998)));
		angle.SetUnitType(MeasureUnit.Angle);
		angle.SetValue(90.0);
		items[12] = angle;
		UnitValue2 altitude = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980557)));
		altitude.SetUnitType(MeasureUnit.Angle);
		altitude.SetValue(30.0);
		items[13] = altitude;
		UnitValue2 depth = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980544)));
		depth.SetUnitType(MeasureUnit.Percent);
		depth.SetValue(100.0);
		items[14] = depth;
		UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
		size.SetUnitType(MeasureUnit.Pixels);
		size.SetValue(7.0);
		items[15] = size;
		items[16] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980567)), new ClassIdentifier(StringDecoder.DecodeString(312980586)), new ClassIdentifier(StringDecoder.DecodeString(312980577)));
		items[17] = PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980244));
		BoolRecord fourthFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980596)));
		fourthFlag.SetFlag(false);
		items[18] = fourthFlag;
		UnitValue2 softness = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980481)));
		softness.SetUnitType(MeasureUnit.Pixels);
		softness.SetValue(0.0);
		items[19] = softness;
		BoolRecord fifthFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980500)));
		fifthFlag.SetFlag(false);
		items[20] = fifthFlag;
		BoolRecord sixthFlag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980519)));
		sixthFlag.SetFlag(false);
		items[21] = sixthFlag;
		return new ClassDefinition(
		new ClassIdentifier(StringDecoder.DecodeString(312980676)),
		new ClassIdentifier(StringDecoder.DecodeString(312980676)),
		StringDecoder.DecodeString(312671224),
		items
		);
	}

	/// <summary>
	/// Uses the shadow kind that receives the extra enumeration record.
	/// </summary>
	private static KeyedStreamBlock CreateOuterShadow()
	{
		return BuildShadowStructure(StringDecoder.DecodeString(312980800));
	}

	/// <summary>
	/// Appends to the five base items two enumeration records, a 1 px size, a black RGB descriptor
	/// and a false flag. The ten items are wrapped in a class definition, and that definition in a
	/// one-element container.
	/// </summary>
	internal static ContainerRecord BuildShadowListEffect()
	{
		List<KeyedStreamBlock> list = CreateBaseEffectItems();
		List<KeyedStreamBlock> extra = new List<KeyedStreamBlock>
		{
			new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980532)), new ClassIdentifier(StringDecoder.DecodeString(312981451)), new ClassIdentifier(StringDecoder.DecodeString(312981470))),
			new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975129)), new ClassIdentifier(StringDecoder.DecodeString(312975888)), new ClassIdentifier(StringDecoder.DecodeString(312981461)))
		};
		UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312981480)));
		size.SetUnitType(MeasureUnit.Pixels);
		size.SetValue(1.0);
		extra.Add(size);
		extra.Add(PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0));
		BoolRecord flag = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312981503)));
		flag.SetFlag(false);
		extra.Add(flag);
		list.AddRange(extra);
		ClassDefinition definition = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980310)), new ClassIdentifier(StringDecoder.DecodeString(312981391)), StringDecoder.DecodeString(312671224), list.ToArray());
		ContainerRecord record = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312977633)));
		record.Types = new KeyedStreamBlock[1]
		{
			definition
		};
		return record;
	}

	/// <summary>
	/// Makes the same per-descriptor call that WriteBody makes before writing. A null entry in
	/// effectsResources makes it throw.
	/// </summary>
	internal void ReleaseResources()
	{
		foreach (EffectDescriptor resource in this.effectsResources)
		{
			resource.__nc03e56e8ee3a6db296b16074();
		}
	}

	/// <summary>
	/// Composites the header's pixel array into blendingImageData, starting at the header's offsets
	/// (negative ones clamp to 0) and stepping rows by the canvas width. GetBitsPerPixel is read as
	/// the layer opacity. When it is 255 the pixel alpha is used unscaled; otherwise each pixel's
	/// alpha is scaled by it first.
	/// </summary>
	internal void BlendPixels(ImageHeaderInfo2 header)
	{
		PsdImage image = (PsdImage)this.GetLayer().Container;
		int width = header.GetWidth();
		int height = header.GetHeight();
		int layerOpacity = header.GetBitsPerPixel();
		int top = (header.GetDepth() < 0) ? 0 : header.GetDepth();
		int left = (header.GetXOffset() < 0) ? 0 : header.GetXOffset();
		if (layerOpacity == 255)
		{
			for (int i = 0; i < height; i++)
			{
				// Row-major index into the canvas buffer. For example, row 2 with top 3, left 5
				// and canvas width 100 starts at (2 + 3) * 100 + 5 = 505.
				int target = (i + top) * image.Width + left;
				int source = i * header.GetWidth();
				for (int j = 0; j < width; j++, target++, source++)
				{
					uint color = (uint)header.GetIndices()[source];
					int alpha = (int)(color >> 24);
					// Fully transparent source pixels leave the background untouched.
					if (alpha == 0)
					{
						continue;
					}
					// Fully opaque source pixels overwrite the background, colour and alpha alike.
					if (alpha == 255)
					{
						this.GetBlendingImageData()[target] = color;
						continue;
					}
					uint background = this.GetBlendingImageData()[target];
					int backAlpha = (int)(background >> 24);
					int red = (int)((background & 16711680u) >> 16);
					int green = (int)((background & 65280u) >> 8);
					int blue = (int)(background & 255u);
					// A transparent background takes the source as is. An opaque background keeps
					// alpha 255 and moves each channel toward the source by alpha/256: red 100
					// toward 200 at alpha 128 gives (25600 + 100 * 128) >> 8 = 150. The addition
					// binds before the shift.
					switch (backAlpha)
					{
						case 0:
							this.GetBlendingImageData()[target] = color;
							continue;
						case 255:
							red = (red << 8) + ((int)((color & 16711680u) >> 16) - red) * alpha >> 8;
							green = (green << 8) + ((int)((color & 65280u) >> 8) - green) * alpha >> 8;
							blue = (blue << 8) + ((int)(color & 255u) - blue) * alpha >> 8;
							this.GetBlendingImageData()[target] = (uint)(-16777216 | red << 16 | green << 8 | blue);
							continue;
					}
					// For partly transparent backgrounds, the weight is the source's share of the
					// combined alpha, and backAlpha grows by the covered remainder. With both
					// alphas at 128, factor is 32768 / (128 + 64) = 170 and backAlpha becomes 128
					// + 64 = 192.
					int factor = (alpha << 8) / (alpha + ((256 - alpha) * backAlpha >> 8));
					backAlpha += (256 - backAlpha) * alpha >> 8;
					red = (red << 8) + ((int)((color & 16711680u) >> 16) - red) * factor >> 8;
					green = (green << 8) + ((int)((color & 65280u) >> 8) - green) * factor >> 8;
					blue = (blue << 8) + ((int)(color & 255u) - blue) * factor >> 8;
					this.GetBlendingImageData()[target] = (uint)(backAlpha << 24 | red << 16 | green << 8 | blue);
				}
			}
			return;
		}
		for (int k = 0; k < height; k++)
		{
			int target = (k + top) * image.Width + left;
			int source = k * header.GetWidth();
			for (int l = 0; l < width; l++, target++, source++)
			{
				uint color = (uint)header.GetIndices()[source];
				int alpha = (int)(color >> 24);
				if (alpha == 0)
				{
					continue;
				}
				// Applies layer opacity: alpha 200 at opacity 128 becomes 200 * 128 >> 8 = 100.
				// Scaled alphas are no longer 255, so this loop has no opaque shortcut.
				alpha = alpha * layerOpacity >> 8;
				uint background = this.GetBlendingImageData()[target];
				int backAlpha = (int)(background >> 24);
				int red = (int)((background & 16711680u) >> 16);
				int green = (int)((background & 65280u) >> 8);
				int blue = (int)(background & 255u);
				switch (backAlpha)
				{
					case 0:
						// With a transparent background, the scaled alpha replaces the source
						// alpha while the source colour bits are kept.
						this.GetBlendingImageData()[target] = (uint)(alpha << 24) | (color & 16777215u);
						continue;
					case 255:
						red = (red << 8) + ((int)((color & 16711680u) >> 16) - red) * alpha >> 8;
						green = (green << 8) + ((int)((color & 65280u) >> 8) - green) * alpha >> 8;
						blue = (blue << 8) + ((int)(color & 255u) - blue) * alpha >> 8;
						this.GetBlendingImageData()[target] = (uint)(-16777216 | red << 16 | green << 8 | blue);
						continue;
				}
				int factor = (alpha << 8) / (alpha + ((256 - alpha) * backAlpha >> 8));
				backAlpha += (256 - backAlpha) * alpha >> 8;
				red = (red << 8) + ((int)((color & 16711680u) >> 16) - red) * factor >> 8;
				green = (green << 8) + ((int)((color & 65280u) >> 8) - green) * factor >> 8;
				blue = (blue << 8) + ((int)(color & 255u) - blue) * factor >> 8;
				this.GetBlendingImageData()[target] = (uint)(backAlpha << 24 | red << 16 | green << 8 | blue);
			}
		}
	}

	/// <summary>
	/// Binds the layer and sizes both buffers to the canvas of its PsdImage container. Each buffer
	/// is only created when null, so later calls keep existing contents even if the canvas size has
	/// changed.
	/// </summary>
	internal void InitializeBuffers(PsdLayer psdLayer)
	{
		this.SetLayer(psdLayer);
		PsdImage image = (PsdImage)this.GetLayer().Container;
		int pixelCount = image.Width * image.Height;
		if (this.GetRandData() == null)
		{
			this.SetRandData(new byte[pixelCount]);
			for (int i = 0; i < pixelCount; i++)
			{
				this.GetRandData()[i] = (byte)ByteUtilities.GetRandom().Next();
			}
		}
		if (this.GetBlendingImageData() == null)
		{
			this.SetBlendingImageData(new uint[image.Width * image.Height]);
			for (int j = 0; j < pixelCount; j++)
			{
				// Each pixel starts with all colour bits set and a zero top byte. BlendPixels
				// treats that as a transparent background, so the first pixel blended onto it is
				// copied in.
				this.GetBlendingImageData()[j] = 16777215u;
			}
		}
	}

	internal void AddStructure(KeyedStreamBlock structure)
	{
		this.structures.Add(structure);
	}

	/// <summary>
	/// List.Insert rules apply: index must lie from 0 to Count, otherwise
	/// ArgumentOutOfRangeException is thrown.
	/// </summary>
	internal void InsertStructure(KeyedStreamBlock structure, int index)
	{
		this.structures.Insert(index, structure);
	}

	/// <summary>
	/// Removes only the first block whose key class name equals name; when none match, the list is
	/// left unchanged.
	/// </summary>
	internal void RemoveStructure(string name)
	{
		for (int i = 0; i < this.structures.Count; i++)
		{
			if (this.structures[i].GetKeyName().GetClassName() == name)
			{
				this.structures.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the first block whose key class name equals name, or null when none match.
	/// </summary>
	internal KeyedStreamBlock FindStructure(string name)
	{
		int i = 0;
		while (i < this.structures.Count)
		{
			if (this.structures[i].GetKeyName().GetClassName() == name)
			{
				return this.structures[i];
			}
			i++;
		}
		return null;
	}

	/// <summary>
	/// Returns the first descriptor whose Type equals type, or null when none match.
	/// </summary>
	internal EffectDescriptor FindEffectResource(LayerEffectType type)
	{
		int count = this.effectsResources.Count;
		int i = 0;
		while (i < count)
		{
			if (this.effectsResources[i].Type == type)
			{
				return this.effectsResources[i];
			}
			i++;
		}
		return null;
	}
}
