/*
 * Holds fourteen values: five ints, three bytes, four values stored as bytes, a PackedKey and a
 * label. CreateEntity turns these into a TextFont by copying them through BuildStyle into a
 * DeviceRecord and passing it to FontFactory.CreateFromStyle. Equality, hashing and ToString all
 * cover every field, so two records that compare equal yield identical DeviceRecords.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal class EntityRecord2 : RecordBase7
{
	private int level;

	private int index;

	private int count;

	private int offset;

	private int length;

	private byte flag;

	private byte mode;

	private byte kind;

	private FontCharset color;

	private FontPrecision lineType;

	private ClipPrecision weight;

	private RenderQuality style;

	private PackedKey extra;

	private string label;

	internal int GetLevel()
	{
		return level;
	}

	internal void SetLevel(int value)
	{
		level = value;
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	internal int GetCount()
	{
		return count;
	}

	internal void SetCount(int value)
	{
		count = value;
	}

	internal int GetOffset()
	{
		return offset;
	}

	internal void SetOffset(int value)
	{
		offset = value;
	}

	internal int GetLength()
	{
		return length;
	}

	internal void SetLength(int value)
	{
		length = value;
	}

	internal byte GetFlag()
	{
		return flag;
	}

	internal void SetFlag(byte value)
	{
		flag = value;
	}

	internal byte GetMode()
	{
		return mode;
	}

	internal void SetMode(byte value)
	{
		mode = value;
	}

	internal byte GetKind()
	{
		return kind;
	}

	internal void SetKind(byte value)
	{
		kind = value;
	}

	internal FontCharset GetColor()
	{
		return color;
	}

	internal void SetColor(FontCharset value)
	{
		color = value;
	}

	internal FontPrecision GetLineType()
	{
		return lineType;
	}

	internal void SetLineType(FontPrecision value)
	{
		lineType = value;
	}

	internal ClipPrecision GetWeight()
	{
		return weight;
	}

	internal void SetWeight(ClipPrecision value)
	{
		weight = value;
	}

	internal RenderQuality GetStyle()
	{
		return style;
	}

	internal void SetStyle(RenderQuality value)
	{
		style = value;
	}

	internal PackedKey GetExtra()
	{
		return extra;
	}

	internal void SetExtra(PackedKey value)
	{
		extra = value;
	}

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	/// <summary>
	/// Passes all fourteen fields, in declaration order as indices 0 to 13, to a format string from
	/// ResourceStrings2. The format decides which of them appear and how.
	/// </summary>
	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923735407);
		object[] obj = new object[14];
		obj[0] = GetLevel();
		obj[1] = GetIndex();
		obj[2] = GetCount();
		obj[3] = GetOffset();
		obj[4] = GetLength();
		obj[5] = GetFlag();
		obj[6] = GetMode();
		obj[7] = GetKind();
		obj[8] = GetColor();
		obj[9] = GetLineType();
		obj[10] = GetWeight();
		obj[11] = GetStyle();
		obj[12] = GetExtra();
		obj[13] = GetLabel();
		return string.Format(format, obj);
	}

	/// <summary>
	/// Compares every field. extra goes through object.Equals, so two null keys match. label uses
	/// string.Equals, which is ordinal and treats two nulls as equal.
	/// </summary>
	protected bool IsEqualTo(EntityRecord2 other)
	{
		if (level != other.level)
		{
			return false;
		}
		if (index != other.index)
		{
			return false;
		}
		if (count == other.count && offset == other.offset && length == other.length && flag == other.flag && mode == other.mode && kind == other.kind && color == other.color && lineType == other.lineType && weight == other.weight && style == other.style && object.Equals(extra, other.extra))
		{
			return string.Equals(label, other.label);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((EntityRecord2)obj);
	}

	/// <summary>
	/// Uses the same fields as IsEqualTo, each folded as hash*397 XOR value, and null extra or
	/// label add 0. For example, level 1 and index 2 give 397 XOR 2 = 399 before count is folded
	/// in.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode = level;
		hashCode = (hashCode * 397) ^ index;
		hashCode = (hashCode * 397) ^ count;
		hashCode = (hashCode * 397) ^ offset;
		hashCode = (hashCode * 397) ^ length;
		hashCode = (hashCode * 397) ^ flag.GetHashCode();
		hashCode = (hashCode * 397) ^ mode.GetHashCode();
		hashCode = (hashCode * 397) ^ kind.GetHashCode();
		hashCode = (hashCode * 397) ^ (byte)color;
		hashCode = (hashCode * 397) ^ (byte)lineType;
		hashCode = (hashCode * 397) ^ (byte)weight;
		hashCode = (hashCode * 397) ^ (byte)style;
		hashCode = (hashCode * 397) ^ ((extra != null) ? extra.GetHashCode() : 0);
		hashCode = (hashCode * 397) ^ ((label != null) ? label.GetHashCode() : 0);
		return hashCode;
	}

	/// <summary>
	/// The context argument is not used; the font depends only on this record's fields.
	/// </summary>
	public virtual TextFont CreateEntity(DeviceContext context)
	{
		return FontFactory.CreateFromStyle(BuildStyle(GetLabel(), this));
	}

	/// <summary>
	/// Copies fields by position into DeviceRecord members whose names differ, for example level to
	/// recordId, index to version and count to flags. This mapping, not the names, fixes the
	/// layout. extra must be set, since GetPacked is called on it.
	/// </summary>
	private static DeviceRecord BuildStyle(string name, EntityRecord2 record)
	{
		DeviceRecord style = new DeviceRecord();
		style.recordId = record.GetLevel();
		style.version = record.GetIndex();
		style.flags = record.GetCount();
		style.sizeHint = record.GetOffset();
		style.weight = record.GetLength();
		style.kind = record.GetFlag();
		style.level = record.GetMode();
		style.mode = record.GetKind();
		style.channel = (byte)record.GetColor();
		style.priority = (byte)record.GetLineType();
		style.clipPrecision = (byte)record.GetWeight();
		style.group = (byte)record.GetStyle();
		style.extra = record.GetExtra().GetPacked();
		style.label = name;
		return style;
	}
}
