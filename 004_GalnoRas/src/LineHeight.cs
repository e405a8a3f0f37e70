/*
 * Holds a CSS line-height value as a small immutable struct: a kind tag picks either a keyword or
 * a length, and the length is only meaningful for the length kind. Queries, equality and
 * serialization all switch on that tag, and Revision turns it into the text that Serialize writes
 * after the property name.
 */
using System;
using System.IO;

internal struct LineHeight : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<LineHeight>
{
	public const string Name = "line-height";

	private const byte NormalKind = 0;
	private const byte LengthKind = 1;
	private const byte InheritKind = 2;
	private const byte InitialKind = 3;
	private const byte UnsetKind = 4;

	/// <summary>
	/// Selects one of the five kinds above; keyword instances keep CssLength2.Empty in _length, so
	/// equal keywords also compare equal field by field.
	/// </summary>
	private readonly byte _kind;
	private readonly CssLength2 _length;

	private LineHeight(byte kind)
	{
		_kind = kind;
		_length = CssLength2.Empty;
	}

	private LineHeight(CssLength2 length)
	{
		_kind = LengthKind;
		_length = length;
	}

	public static readonly LineHeight Normal = new LineHeight(NormalKind);
	public static readonly LineHeight Inherit = new LineHeight(InheritKind);
	public static readonly LineHeight Initial = new LineHeight(InitialKind);
	public static readonly LineHeight Unset = new LineHeight(UnsetKind);

	public string Version
	{
		get { return Name; }
	}

	public bool IsDeprecated
	{
		get { return true; }
	}

	public ValueKind Origin
	{
		get { return ValueKind.LineHeight; }
	}

	public bool HashKey
	{
		get { return _kind == NormalKind; }
	}

	/// <summary>
	/// True only for the inherit, initial and unset kinds (2 to 4); normal and length values return
	/// false.
	/// </summary>
	public bool IsStable
	{
		get
		{
			if (_kind < InheritKind)
			{
				return false;
			}
			return _kind <= UnsetKind;
		}
	}

	public bool IsUnitless()
	{
		if (_kind == LengthKind)
		{
			return _length.GetUnit() == CssLength2.Unit.Unitless;
		}
		return false;
	}

	public bool IsPercent()
	{
		if (_kind == LengthKind)
		{
			return _length.GetUnit() == CssLength2.Unit.Percent;
		}
		return false;
	}

	/// <summary>
	/// Throws for any keyword value; for Normal the message ends with "normal", taken from
	/// Revision.
	/// </summary>
	public CssLength2 GetLength()
	{
		if (_kind != LengthKind)
		{
			throw new InvalidOperationException("This instance of the 'line-height' property is not a length-defined, but is " + Revision);
		}
		return _length;
	}

	public string Revision
	{
		get
		{
			switch (_kind)
			{
				case NormalKind:
					return "normal";
				case LengthKind:
					return _length.ToString();
				case InheritKind:
					return "inherit";
				case InitialKind:
					return "initial";
				case UnsetKind:
					return "unset";
			}
			// Reached only if _kind holds a value outside 0 to 4, which the constructors here
			// never set.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _kind));
		}
	}

	public string Serialize(FormatOptions options)
	{
		return CssWriter.WriteDeclaration(Name, Revision, options);
	}

	public void Serialize(FormatOptions options, TextWriter writer)
	{
		CssWriter.WriteDeclaration(Name, Revision, options, writer);
	}

	public bool Equals(LineHeight other)
	{
		if (_kind != other._kind)
		{
			return false;
		}
		return _length == other._length;
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Routes through the object overload, so an item that is not a LineHeight is never equal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (ValueValidator.IsNull(obj))
		{
			return false;
		}
		if (obj is LineHeight)
		{
			return Equals((LineHeight)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Mixes the kind into the high bits before the XOR with the length hash, consistent with
		// Equals comparing both fields.
		return (_kind.GetHashCode() * 397) ^ _length.GetHashCode();
	}

	public static bool operator ==(LineHeight left, LineHeight right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(LineHeight left, LineHeight right)
	{
		return !left.Equals(right);
	}

	public static LineHeight FromLength(CssLength2 length)
	{
		// Negative lengths are rejected; zero and positive lengths, including unitless and percent
		// ones, are accepted.
		if (length.IsNegative())
		{
			throw new ArgumentOutOfRangeException("length");
		}
		return new LineHeight(length);
	}
}
