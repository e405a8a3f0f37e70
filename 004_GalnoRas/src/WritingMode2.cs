/*
 * Represents the CSS writing-mode property as a one-byte value. Values 0 to 4 are horizontal-tb,
 * vertical-rl, vertical-lr, sideways-rl and sideways-lr, and 5 to 7 are inherit, initial and
 * unset. Revision turns the byte into its keyword, and both Serialize overloads pass that keyword
 * with the property name to CssWriter.FormatProperty. Equality and hashing depend on the byte
 * alone, and TryFromKeyword parses keyword text back into an instance.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct WritingMode2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<WritingMode2>
{
	public const string Name = "writing-mode";

	/// <summary>
	/// Only the static instances set this byte through the private constructor;
	/// default(WritingMode2) holds 0 and so equals HorizontalTb.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private WritingMode2(byte value)
	{
		this.value = value;
	}

	/// <summary>
	/// The 'horizontal-tb' value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 HorizontalTb = new WritingMode2(0);

	/// <summary>
	/// The 'vertical-rl' value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 VerticalRl = new WritingMode2(1);

	/// <summary>
	/// The 'vertical-lr' value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 VerticalLr = new WritingMode2(2);

	/// <summary>
	/// The 'sideways-rl' value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 SidewaysRl = new WritingMode2(3);

	/// <summary>
	/// The 'sideways-lr' value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 SidewaysLr = new WritingMode2(4);

	/// <summary>
	/// The inherit value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 Inherit = new WritingMode2(5);

	/// <summary>
	/// The initial value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 Initial = new WritingMode2(6);

	/// <summary>
	/// The unset value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WritingMode2 Unset = new WritingMode2(7);

	public string Version()
	{
		return Name;
	}

	public bool IsDeprecated()
	{
		return true;
	}

	public ValueKind Origin()
	{
		return default(ValueKind);
	}

	/// <summary>
	/// True only for horizontal-tb, the value 0.
	/// </summary>
	public bool HashKey()
	{
		return value == 0;
	}

	/// <summary>
	/// True only for the global keywords inherit, initial and unset, values 5 to 7; for example,
	/// VerticalLr with value 2 gives false.
	/// </summary>
	public bool IsStable()
	{
		if (value >= 5 && value <= 7)
			return true;
		return false;
	}

	/// <summary>
	/// Maps each byte to its keyword text; any byte outside 0 to 7 throws
	/// InvalidOperationException.
	/// </summary>
	public string Revision()
	{
		switch (value)
		{
		default:
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		case 0:
			return "horizontal-tb";
		case 1:
			return "vertical-rl";
		case 2:
			return "vertical-lr";
		case 3:
			return "sideways-rl";
		case 4:
			return "sideways-lr";
		case 5:
			return "inherit";
		case 6:
			return "initial";
		case 7:
			return "unset";
		}
	}

	public string Serialize(FormatOptions options)
	{
		return CssWriter.FormatProperty(Name, Revision(), options);
	}

	public void Serialize(FormatOptions options, TextWriter tw)
	{
		CssWriter.FormatProperty(Name, Revision(), options, tw);
	}

	/// <summary>
	/// Calls the object overload, so only a boxed WritingMode2 holding the same byte compares
	/// equal.
	/// </summary>
	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		return Equals(other);
	}

	public bool Equals(WritingMode2 other)
	{
		return value == other.value;
	}

	public override bool Equals(object obj)
	{
		// Null is rejected first, and any object that is not a WritingMode2, including other
		// IVersionedItem types, compares unequal.
		if (ValueValidator.IsNull(obj))
			return false;
		if (obj is WritingMode2)
			return Equals((WritingMode2)obj);
		return false;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(WritingMode2 a, WritingMode2 b)
	{
		return a.Equals(b);
	}

	public static bool operator !=(WritingMode2 a, WritingMode2 b)
	{
		return !a.Equals(b);
	}

	/// <summary>
	/// Gets the enum from the given keyword value (if possible).
	/// </summary>
	/// <param name="keyword">The keyword value.</param>
	public static Nullable<WritingMode2> TryFromKeyword(string keyword)
	{
		// Matching ignores case, so "Vertical-RL" gives VerticalRl. Only the five direction
		// keywords are recognised; inherit, initial, unset or any other text returns null.
		if ("horizontal-tb".Equals(keyword, StringComparison.OrdinalIgnoreCase))
			return new Nullable<WritingMode2>(HorizontalTb);
		if ("vertical-rl".Equals(keyword, StringComparison.OrdinalIgnoreCase))
			return new Nullable<WritingMode2>(VerticalRl);
		if ("vertical-lr".Equals(keyword, StringComparison.OrdinalIgnoreCase))
			return new Nullable<WritingMode2>(VerticalLr);
		if ("sideways-rl".Equals(keyword, StringComparison.OrdinalIgnoreCase))
			return new Nullable<WritingMode2>(SidewaysRl);
		if ("sideways-lr".Equals(keyword, StringComparison.OrdinalIgnoreCase))
			return new Nullable<WritingMode2>(SidewaysLr);
		return null;
	}
}
