/*
 * Holds paragraph formatting values: integer measures, enums, a packed int of boolean flags and
 * five sub-objects created on demand. Static defaults are read once from
 * ParagraphFormat3.GetDefault in the static constructor, and field initializers copy them into
 * each new instance. Each setter calls ThrowIfHashed before writing. Equals and AppendHashFields
 * cover the same set of values. Clone builds a new instance with the source's owner, copies the
 * scalar values and flags, and stores the same sub-object references.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ParagraphFormat2 : StructuralHashBase
{
	/// <summary>
	/// Has no default entry, so it stays at default(FrameKind) until SetFrame is called.
	/// </summary>
	private FrameKind frame;

	/// <summary>
	/// Each Default* value is assigned once in the static constructor and then copied into every
	/// new instance by the instance field initializers below.
	/// </summary>
	private static readonly int DefaultLeftIndent;

	private static readonly int DefaultRightIndent;

	private static readonly int DefaultFirstLineIndent;

	private static readonly int DefaultLeftIndentChars;

	private static readonly int DefaultRightIndentChars;

	private static readonly int DefaultLineSpacing;

	private static readonly LineSpacingRule DefaultLineSpacingRule;

	private static readonly int DefaultSpaceBefore;

	private static readonly int DefaultSpaceBeforeLines;

	private static readonly int DefaultSpaceAfter;

	private static readonly int DefaultSpaceAfterLines;

	private static readonly bool DefaultFlag2;

	private static readonly bool DefaultFlag4;

	private static readonly bool DefaultFlag8;

	private static readonly bool DefaultFlag10;

	private static readonly bool DefaultFlag20;

	private static readonly bool DefaultFlag40;

	private static readonly bool DefaultFlag80;

	private static readonly bool DefaultFlag100;

	private static readonly bool DefaultFlag200;

	private static readonly bool DefaultFlag400;

	private static readonly bool DefaultFlag800;

	private static readonly bool DefaultFlag1000;

	/// <summary>
	/// Stays false unless the first left-indent default entry is nonzero. When true, it sets bit
	/// 0x10000 in the default flags.
	/// </summary>
	private static readonly bool DefaultKeepTogether;

	private static readonly bool DefaultFlag200000;

	private static readonly int DefaultStyleIndex;

	private static readonly ParagraphAlignment DefaultAlignment;

	private static readonly BaselineAlignment DefaultBaselineAlignment;

	private static readonly OutlineLevel DefaultOutlineLevel;

	/// <summary>
	/// These collection templates are created with a null owner, and each new instance points at
	/// the same shared object until a setter replaces it.
	/// </summary>
	private static readonly BorderCollection2 DefaultTabStops;

	private static readonly BorderCollection3 DefaultBorders;

	private static readonly TabStopList DefaultFrameProperties;

	private static readonly ListFormatData DefaultListFormat;

	/// <summary>
	/// Template for shading objects that are created on demand. It is the only default that is
	/// internal, and the static constructor computes its hash after filling it.
	/// </summary>
	internal static readonly ShapeLayout3 DefaultShading;

	private int leftIndent = DefaultLeftIndent;

	private int rightIndent = DefaultRightIndent;

	private int firstLineIndent = DefaultFirstLineIndent;

	private int leftIndentChars = DefaultLeftIndentChars;

	private int rightIndentChars = DefaultRightIndentChars;

	private int lineSpacing = DefaultLineSpacing;

	private LineSpacingRule lineSpacingRule = DefaultLineSpacingRule;

	private int spaceBefore = DefaultSpaceBefore;

	private int spaceBeforeLines = DefaultSpaceBeforeLines;

	private int spaceAfter = DefaultSpaceAfter;

	private int spaceAfterLines = DefaultSpaceAfterLines;

	private int styleIndex = DefaultStyleIndex;

	/// <summary>
	/// -1 means "same as styleIndex". GetOriginalStyleIndex then returns styleIndex instead.
	/// </summary>
	private int originalStyleIndex = -1;

	/// <summary>
	/// -1 marks an unset value for this field and listLevelNumber. HasListId and HasListLevelNumber
	/// test for it.
	/// </summary>
	private int listId = -1;

	private int listLevelNumber = -1;

	private ParagraphAlignment alignment = DefaultAlignment;

	private BaselineAlignment baselineAlignment = DefaultBaselineAlignment;

	private OutlineLevel outlineLevel = DefaultOutlineLevel;

	/// <summary>
	/// If one of these five marked sub-objects has been set to null, its getter creates a new
	/// instance owned by this format on the next read instead of returning null.
	/// </summary>
	[ZenbeMex.XAttr.FieldMarker]
	private BorderCollection2 tabStops = DefaultTabStops;

	[ZenbeMex.XAttr.FieldMarker]
	private BorderCollection3 borders = DefaultBorders;

	[ZenbeMex.XAttr.FieldMarker]
	private ShapeLayout3 shading = DefaultShading;

	[ZenbeMex.XAttr.FieldMarker]
	private TabStopList frameProperties = DefaultFrameProperties;

	[ZenbeMex.XAttr.FieldMarker]
	private ListFormatData listFormat = DefaultListFormat;

	/// <summary>
	/// Boolean properties packed as bits. New instances always have bit 0x2000 set, and the other
	/// default bits follow the Default bools.
	/// </summary>
	private int flags = ComputeDefaultFlags();

	internal int GetLeftIndent()
	{
		return leftIndent;
	}

	internal void SetLeftIndent(int value)
	{
		// Every setter calls ThrowIfHashed before it writes, and AppendHashFields reads these same
		// values.
		ThrowIfHashed();
		leftIndent = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool KeepTogether()
	{
		// KeepTogether is bit 0x10000. Its setter passes the same mask in decimal form, 65536.
		return (flags & 0x10000) != 0;
	}

	internal void SetKeepTogether(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 65536);
	}

	internal bool KeepLinesTogether()
	{
		// Bit 0x20000 has no Default field, so it starts clear in every new instance.
		return (flags & 0x20000) != 0;
	}

	internal void SetKeepLinesTogether(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 131072);
	}

	internal int GetRightIndent()
	{
		return rightIndent;
	}

	internal void SetRightIndent(int value)
	{
		ThrowIfHashed();
		rightIndent = value;
	}

	internal int GetLeftIndentChars()
	{
		return leftIndentChars;
	}

	internal void SetLeftIndentChars(int value)
	{
		ThrowIfHashed();
		leftIndentChars = value;
	}

	internal bool GetFlag40000()
	{
		// Bit 0x40000 is not set by ComputeDefaultFlags and starts clear.
		return (flags & 0x40000) != 0;
	}

	internal void SetFlag40000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 262144);
	}

	internal int GetFirstLineIndent()
	{
		return firstLineIndent;
	}

	internal void SetFirstLineIndent(int value)
	{
		ThrowIfHashed();
		firstLineIndent = value;
	}

	internal int GetRightIndentChars()
	{
		return rightIndentChars;
	}

	internal void SetRightIndentChars(int value)
	{
		ThrowIfHashed();
		rightIndentChars = value;
	}

	internal int GetLineSpacing()
	{
		return lineSpacing;
	}

	internal void SetLineSpacing(int value)
	{
		ThrowIfHashed();
		lineSpacing = value;
	}

	internal float GetLineSpacingPoints()
	{
		// Converts the stored internal-unit spacing with UnitConverter4.ToPoints. The static
		// defaults were brought into internal units with ToInternalUnits.
		return UnitConverter4.ToPoints(GetLineSpacing());
	}

	internal int GetSpaceBefore()
	{
		return spaceBefore;
	}

	internal void SetSpaceBefore(int value)
	{
		ThrowIfHashed();
		spaceBefore = value;
	}

	internal int GetSpaceBeforeLines()
	{
		return spaceBeforeLines;
	}

	internal void SetSpaceBeforeLines(int value)
	{
		ThrowIfHashed();
		spaceBeforeLines = value;
	}

	internal int GetSpaceAfter()
	{
		return spaceAfter;
	}

	internal void SetSpaceAfter(int value)
	{
		ThrowIfHashed();
		spaceAfter = value;
	}

	internal int GetSpaceAfterLines()
	{
		return spaceAfterLines;
	}

	internal void SetSpaceAfterLines(int value)
	{
		ThrowIfHashed();
		spaceAfterLines = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag200000()
	{
		// Bit 0x200000 starts as DefaultFlag200000.
		return (flags & 0x200000) != 0;
	}

	internal void SetFlag200000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 2097152);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag4()
	{
		return (flags & 4) != 0;
	}

	internal void SetFlag4(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 4);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag8()
	{
		return (flags & 8) != 0;
	}

	internal void SetFlag8(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 8);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag10()
	{
		return (flags & 0x10) != 0;
	}

	internal void SetFlag10(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 16);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag20()
	{
		return (flags & 0x20) != 0;
	}

	internal void SetFlag20(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 32);
	}

	internal bool HasFlag4Or8Or20()
	{
		// True if bit 0x8, 0x4 or 0x20 is set, tested in that order.
		if (!GetFlag8() && !GetFlag4())
		{
			return GetFlag20();
		}
		return true;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag40()
	{
		return (flags & 0x40) != 0;
	}

	internal void SetFlag40(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 64);
	}

	internal int GetStyleIndex()
	{
		return styleIndex;
	}

	internal void SetStyleIndex(int value)
	{
		ThrowIfHashed();
		styleIndex = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal int GetOriginalStyleIndex()
	{
		// -1 means there is no separate original, so the current style index stands in. For
		// example, styleIndex 5 with originalStyleIndex -1 returns 5.
		if (originalStyleIndex == -1)
		{
			return GetStyleIndex();
		}
		return originalStyleIndex;
	}

	internal void SetOriginalStyleIndex(int value)
	{
		ThrowIfHashed();
		// A value equal to the current style index is stored as -1, so both forms of "same as
		// style" compare and hash alike. With style 5, setting 5 stores -1 and setting 7 stores 7.
		originalStyleIndex = value == GetStyleIndex() ? (-1) : value;
	}

	internal bool HasListId()
	{
		return GetListId() != -1;
	}

	internal int GetListId()
	{
		return listId;
	}

	internal void SetListId(int value)
	{
		ThrowIfHashed();
		listId = value;
	}

	internal bool HasListLevelNumber()
	{
		return GetListLevelNumber() != -1;
	}

	internal int GetListLevelNumber()
	{
		return listLevelNumber;
	}

	internal void SetListLevelNumber(int value)
	{
		ThrowIfHashed();
		listLevelNumber = value;
	}

	internal bool IsDefaultStyle()
	{
		// Style index 0 counts as the default style whatever DefaultStyleIndex holds.
		return GetStyleIndex() == 0;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal ListFormatData GetListFormat()
	{
		// Created with this instance's owner when null, so callers always get an object back.
		if (listFormat == null)
		{
			listFormat = new ListFormatData(GetOwner(), copy: false);
		}
		return listFormat;
	}

	internal void SetListFormat(ListFormatData value)
	{
		ThrowIfHashed();
		listFormat = value;
	}

	internal bool HasListFormat()
	{
		// Null and empty both count as having no list format. Unlike GetListFormat, this never
		// creates one.
		if (listFormat != null)
		{
			return listFormat.GetCount() != 0;
		}
		return false;
	}

	internal ParagraphAlignment GetAlignment()
	{
		return alignment;
	}

	internal void SetAlignment(ParagraphAlignment value)
	{
		ThrowIfHashed();
		alignment = value;
	}

	internal LineSpacingRule GetLineSpacingRule()
	{
		return lineSpacingRule;
	}

	internal void SetLineSpacingRule(LineSpacingRule value)
	{
		ThrowIfHashed();
		lineSpacingRule = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag2()
	{
		return (flags & 2) != 0;
	}

	internal void SetFlag2(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 2);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal BorderCollection2 GetTabStops()
	{
		if (tabStops == null)
		{
			tabStops = new BorderCollection2(GetOwner(), copy: false);
		}
		return tabStops;
	}

	internal void SetTabStops(BorderCollection2 value)
	{
		ThrowIfHashed();
		tabStops = value;
	}

	internal OutlineLevel GetOutlineLevel()
	{
		return outlineLevel;
	}

	internal void SetOutlineLevel(OutlineLevel value)
	{
		ThrowIfHashed();
		outlineLevel = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal BorderCollection3 GetBorders()
	{
		if (borders == null)
		{
			borders = new BorderCollection3(GetOwner(), copy: false);
		}
		return borders;
	}

	internal void SetBorders(BorderCollection3 value)
	{
		ThrowIfHashed();
		borders = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal ShapeLayout3 GetShading()
	{
		// Always passes create true, so a missing shading is built from the template before it is
		// returned.
		return GetOrCreateShading(create: true);
	}

	internal void SetShading(ShapeLayout3 value)
	{
		ThrowIfHashed();
		shading = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal TabStopList GetFrameProperties()
	{
		if (frameProperties == null)
		{
			frameProperties = new TabStopList(GetOwner(), copy: false);
		}
		return frameProperties;
	}

	internal void SetFrameProperties(TabStopList value)
	{
		ThrowIfHashed();
		frameProperties = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag80()
	{
		return (flags & 0x80) != 0;
	}

	internal void SetFlag80(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 128);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag100()
	{
		return (flags & 0x100) != 0;
	}

	internal void SetFlag100(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 256);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag200()
	{
		return (flags & 0x200) != 0;
	}

	internal void SetFlag200(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 512);
	}

	internal bool GetFlag400()
	{
		return (flags & 0x400) != 0;
	}

	internal void SetFlag400(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 1024);
	}

	internal bool GetFlag800()
	{
		return (flags & 0x800) != 0;
	}

	internal void SetFlag800(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 2048);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag1000()
	{
		return (flags & 0x1000) != 0;
	}

	internal void SetFlag1000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 4096);
	}

	internal bool GetFlag80000()
	{
		return (flags & 0x80000) != 0;
	}

	internal void SetFlag80000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 524288);
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag2000()
	{
		return (flags & 0x2000) != 0;
	}

	internal void SetFlag2000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 8192);
	}

	internal bool GetFlag100000()
	{
		return (flags & 0x100000) != 0;
	}

	internal void SetFlag100000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 1048576);
	}

	internal ShapeLayout3 GetOrCreateShading(bool create)
	{
		// With create false, a missing shading stays null and null is returned. With create true,
		// a new owned instance receives the template's values.
		if (shading == null & create)
		{
			shading = new ShapeLayout3(GetOwner(), copy: false);
			// Copies fourteen properties one by one from DefaultShading. LockAnchor, which the
			// static constructor sets on the template, is not among them.
			shading.Orientation(DefaultShading.Orientation());
			shading.Right(DefaultShading.Right());
			shading.Bottom(DefaultShading.Bottom());
			shading.WrapType(DefaultShading.WrapType());
			shading.Left(DefaultShading.Left());
			shading.Top(DefaultShading.Top());
			shading.HorizontalAnchor(DefaultShading.HorizontalAnchor());
			shading.HorizontalAlign(DefaultShading.HorizontalAlign());
			shading.VerticalAnchor(DefaultShading.VerticalAnchor());
			shading.VerticalAlign(DefaultShading.VerticalAlign());
			shading.DistanceLeft(DefaultShading.DistanceLeft());
			shading.DistanceTop(DefaultShading.DistanceTop());
			shading.DistanceRight(DefaultShading.DistanceRight());
			shading.DistanceBottom(DefaultShading.DistanceBottom());
		}
		return shading;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal bool GetFlag4000()
	{
		return (flags & 0x4000) != 0;
	}

	internal void SetFlag4000(bool value)
	{
		ThrowIfHashed();
		this.SetFlag(value, 16384);
	}

	internal FrameKind GetFrame()
	{
		return frame;
	}

	internal void SetFrame(FrameKind value)
	{
		ThrowIfHashed();
		frame = value;
	}

	internal BaselineAlignment GetBaselineAlignment()
	{
		return baselineAlignment;
	}

	internal void SetBaselineAlignment(BaselineAlignment value)
	{
		ThrowIfHashed();
		baselineAlignment = value;
	}

	internal static ParagraphFormat2 Clone(ParagraphFormat2 source)
	{
		// A null source throws ArgumentNullException before anything is read.
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246949391));
		}
		// Scalar measures are written straight into the fields of a fresh instance that has the
		// source's owner, so no setter runs for them.
		ParagraphFormat2 obj = new ParagraphFormat2(source.GetOwner())
		{
			leftIndent = source.GetLeftIndent(),
			rightIndent = source.GetRightIndent(),
			firstLineIndent = source.GetFirstLineIndent(),
			leftIndentChars = source.GetLeftIndentChars(),
			rightIndentChars = source.GetRightIndentChars(),
			spaceBefore = source.GetSpaceBefore(),
			spaceBeforeLines = source.GetSpaceBeforeLines(),
			spaceAfter = source.GetSpaceAfter(),
			spaceAfterLines = source.GetSpaceAfterLines(),
			lineSpacing = source.GetLineSpacing()
		};
		// Enums and list values go through setters, each of which calls ThrowIfHashed on the new
		// clone.
		obj.SetAlignment(source.GetAlignment());
		obj.SetLineSpacingRule(source.GetLineSpacingRule());
		// styleIndex must be assigned before SetOriginalStyleIndex, because that setter compares
		// against it. A source original of -1 comes back as styleIndex, matches it, and is stored
		// as -1 again.
		obj.styleIndex = source.GetStyleIndex();
		obj.SetOriginalStyleIndex(source.GetOriginalStyleIndex());
		obj.SetListLevelNumber(source.GetListLevelNumber());
		obj.SetListId(source.GetListId());
		obj.SetOutlineLevel(source.GetOutlineLevel());
		obj.SetBaselineAlignment(source.GetBaselineAlignment());
		obj.SetFrame(source.GetFrame());
		// Copies the whole bit set at once, including bits such as 0x40000 that have no Default
		// field.
		obj.flags = source.flags;
		// The source's getters create any missing sub-objects first. The same references are then
		// stored in the clone, so source and clone share them.
		obj.SetTabStops(source.GetTabStops());
		obj.SetBorders(source.GetBorders());
		// GetShading fills a missing source shading from the template before the clone takes it.
		obj.SetShading(source.GetShading());
		obj.SetFrameProperties(source.GetFrameProperties());
		obj.SetListFormat(source.GetListFormat());
		return obj;
	}

	/// <summary>
	/// Runs from the flags field initializer, after the static constructor has filled the Default
	/// bools.
	/// </summary>
	private static int ComputeDefaultFlags()
	{
		// Builds the initial bits from the Default bools. For example, if only DefaultFlag4 is
		// true, the result is 4 | 0x2000 = 0x2004.
		int num = 0;
		if (DefaultFlag2)
		{
			num |= 2;
		}
		if (DefaultFlag4)
		{
			num |= 4;
		}
		if (DefaultFlag8)
		{
			num |= 8;
		}
		if (DefaultFlag10)
		{
			num |= 0x10;
		}
		if (DefaultFlag20)
		{
			num |= 0x20;
		}
		if (DefaultFlag40)
		{
			num |= 0x40;
		}
		if (DefaultFlag80)
		{
			num |= 0x80;
		}
		if (DefaultFlag100)
		{
			num |= 0x100;
		}
		if (DefaultFlag200)
		{
			num |= 0x200;
		}
		if (DefaultFlag400)
		{
			num |= 0x400;
		}
		if (DefaultFlag800)
		{
			num |= 0x800;
		}
		if (DefaultFlag1000)
		{
			num |= 0x1000;
		}
		// Set unconditionally, so GetFlag2000 is true on every new instance until
		// SetFlag2000(false) is called.
		num |= 0x2000;
		if (DefaultKeepTogether)
		{
			num |= 0x10000;
		}
		if (DefaultFlag200000)
		{
			num |= 0x200000;
		}
		return num;
	}

	private void SetFlag(bool value, int mask)
	{
		if (value)
		{
			// Setting ORs the mask in. Clearing ANDs with the complement, which leaves all other
			// bits as they were.
			flags |= mask;
			return;
		}
		flags &= ~mask;
	}

	internal ParagraphFormat2(LayoutContext4 owner)
		: base(owner)
	{
	}

	static ParagraphFormat2()
	{
		// A nonzero first entry becomes the left indent without unit conversion and also turns on
		// DefaultKeepTogether. Otherwise the left indent comes from a second entry converted to
		// internal units.
		DefaultLeftIndent = (int)ParagraphFormat3.GetDefault(1175);
		if (DefaultLeftIndent != 0)
		{
			DefaultKeepTogether = true;
		}
		else
		{
			DefaultLeftIndent = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1170));
		}
		// All remaining integer measures go through ToInternalUnits, unlike the nonzero
		// left-indent branch above.
		DefaultRightIndent = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1160));
		DefaultFirstLineIndent = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1150));
		DefaultLeftIndentChars = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1592));
		DefaultRightIndentChars = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1593));
		// The line spacing value and its rule both come from one FieldInfo2 default entry, read
		// twice.
		DefaultLineSpacing = UnitConverter4.ToInternalUnits(((FieldInfo2)ParagraphFormat3.GetDefault(1650)).GetSpacingValue());
		DefaultLineSpacingRule = ((FieldInfo2)ParagraphFormat3.GetDefault(1650)).GetSpacingRule();
		DefaultSpaceBefore = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1200));
		DefaultSpaceBeforeLines = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1205));
		DefaultSpaceAfter = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1220));
		DefaultSpaceAfterLines = UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1225));
		DefaultFlag4 = (bool)ParagraphFormat3.GetDefault(1040);
		DefaultFlag8 = (bool)ParagraphFormat3.GetDefault(1050);
		DefaultFlag10 = (bool)ParagraphFormat3.GetDefault(1060);
		DefaultFlag20 = (bool)ParagraphFormat3.GetDefault(1470);
		DefaultFlag40 = (bool)ParagraphFormat3.GetDefault(1022);
		DefaultFlag80 = (bool)ParagraphFormat3.GetDefault(1070);
		DefaultFlag100 = (bool)ParagraphFormat3.GetDefault(1090);
		DefaultFlag200 = (bool)ParagraphFormat3.GetDefault(1080);
		DefaultFlag400 = (bool)ParagraphFormat3.GetDefault(1240);
		DefaultFlag800 = (bool)ParagraphFormat3.GetDefault(1250);
		DefaultBaselineAlignment = (BaselineAlignment)ParagraphFormat3.GetDefault(1510);
		DefaultFlag1000 = (bool)ParagraphFormat3.GetDefault(1560);
		DefaultFlag200000 = (bool)ParagraphFormat3.GetDefault(1270);
		DefaultStyleIndex = (int)ParagraphFormat3.GetDefault(1000);
		DefaultAlignment = (ParagraphAlignment)ParagraphFormat3.GetDefault(1020);
		DefaultFlag2 = (bool)ParagraphFormat3.GetDefault(1130);
		DefaultOutlineLevel = (OutlineLevel)ParagraphFormat3.GetDefault(1280);
		// Shared templates with a null owner. DefaultShading, unlike the others, is created with
		// copy false.
		DefaultTabStops = new BorderCollection2(null, copy: true);
		DefaultBorders = new BorderCollection3(null, copy: true);
		DefaultFrameProperties = new TabStopList(null, copy: true);
		DefaultListFormat = new ListFormatData(null, copy: true);
		DefaultShading = new ShapeLayout3(null, copy: false);
		DefaultShading.Orientation((ZenbeMex.TextOrientation)ParagraphFormat3.GetDefault(1480));
		DefaultShading.Right(UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1310)));
		RowHeight rowHeight = (RowHeight)ParagraphFormat3.GetDefault(1430);
		// Bottom is derived from a RowHeight default by combining its value and rule through
		// ShapeLayout3.ConvertHeight.
		DefaultShading.Bottom(ShapeLayout3.ConvertHeight(rowHeight.GetHeightValue(), rowHeight.GetHeightRule()));
		DefaultShading.WrapType((ZenbeMex.Drawing.WrapType)ParagraphFormat3.GetDefault(1340));
		DefaultShading.Left(UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1292)));
		DefaultShading.Top(UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1302)));
		DefaultShading.HorizontalAnchor((RelativeHorizontalPosition)ParagraphFormat3.GetDefault(1320));
		DefaultShading.HorizontalAlign((HorizontalAlignment)ParagraphFormat3.GetDefault(1290));
		DefaultShading.VerticalAnchor((RelativeVerticalPosition)ParagraphFormat3.GetDefault(1330));
		DefaultShading.VerticalAlign((ZenbeMex.Drawing.VerticalAlignment)ParagraphFormat3.GetDefault(1300));
		DefaultShading.DistanceLeft(UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1500)));
		DefaultShading.DistanceTop(UnitConverter4.ToInternalUnits((int)ParagraphFormat3.GetDefault(1490)));
		// The right and bottom distances mirror the left and top ones rather than reading their
		// own default entries.
		DefaultShading.DistanceRight(DefaultShading.DistanceLeft());
		DefaultShading.DistanceBottom(DefaultShading.DistanceTop());
		// LockAnchor is the negation of its default entry.
		DefaultShading.LockAnchor(!(bool)ParagraphFormat3.GetDefault(1660));
		// The template's hash is computed last, after all its properties are set.
		DefaultShading.ComputeHash();
	}

	public override bool Equals(object obj)
	{
		// Reference equality returns early. The cast below relies on IsEqualTo having returned
		// true for obj.
		if (obj == this)
		{
			return true;
		}
		if (!this.IsEqualTo(obj))
		{
			return false;
		}
		ParagraphFormat2 other = (ParagraphFormat2)obj;
		// Sub-objects compare with object.Equals, and their getters may create missing ones on
		// either instance during the comparison.
		if (GetLeftIndent() == other.GetLeftIndent() && GetRightIndent() == other.GetRightIndent() && GetFirstLineIndent() == other.GetFirstLineIndent() && GetSpaceBefore() == other.GetSpaceBefore() && GetSpaceBeforeLines() == other.GetSpaceBeforeLines() && GetSpaceAfter() == other.GetSpaceAfter() && GetSpaceAfterLines() == other.GetSpaceAfterLines() && GetLeftIndentChars() == other.GetLeftIndentChars() && GetRightIndentChars() == other.GetRightIndentChars() && GetLineSpacing() == other.GetLineSpacing() && GetAlignment() == other.GetAlignment() && GetLineSpacingRule() == other.GetLineSpacingRule() && GetStyleIndex() == other.GetStyleIndex() && GetOriginalStyleIndex() == other.GetOriginalStyleIndex() && GetListId() == other.GetListId() && GetListLevelNumber() == other.GetListLevelNumber() && GetOutlineLevel() == other.GetOutlineLevel() && GetBaselineAlignment() == other.GetBaselineAlignment() && object.Equals(GetTabStops(), other.GetTabStops()) && object.Equals(GetBorders(), other.GetBorders()) && object.Equals(GetShading(), other.GetShading()) && object.Equals(GetFrameProperties(), other.GetFrameProperties()) && object.Equals(GetListFormat(), other.GetListFormat()) && GetFrame() == other.GetFrame())
		{
			// Flags are compared as one int, so any single differing bit makes the formats
			// unequal.
			return flags == other.flags;
		}
		return false;
	}

	protected override void AppendHashFields()
	{
		// Feeds exactly the values that Equals compares, so equal instances give identical inputs.
		// As in Equals, the getters may create missing sub-objects here.
		AddIntHash(GetLeftIndent());
		AddIntHash(GetRightIndent());
		AddIntHash(GetFirstLineIndent());
		AddIntHash(GetSpaceBefore());
		AddIntHash(GetSpaceBeforeLines());
		AddIntHash(GetSpaceAfter());
		AddIntHash(GetSpaceAfterLines());
		AddIntHash(GetLeftIndentChars());
		AddIntHash(GetRightIndentChars());
		AddIntHash(GetLineSpacing());
		AddIntHash((int)GetAlignment());
		AddIntHash((int)GetLineSpacingRule());
		AddIntHash(GetStyleIndex());
		AddIntHash(GetOriginalStyleIndex());
		AddIntHash(GetListLevelNumber());
		AddIntHash(GetListId());
		AddIntHash((int)GetOutlineLevel());
		AddIntHash((int)GetBaselineAlignment());
		AddHash(GetTabStops());
		AddHash(GetBorders());
		AddHash(GetShading());
		AddHash(GetFrameProperties());
		AddHash(GetListFormat());
		// flags goes in as one value, so a change to any bit changes the hash input.
		AddIntHash(flags);
		AddIntHash((int)GetFrame());
	}
}
