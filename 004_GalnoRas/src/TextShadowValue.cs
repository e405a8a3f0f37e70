/*
 * Represents a CSS text-shadow value held in a state byte: none, one of the global keywords
 * inherit, initial or unset, or a non-empty list of shadows. The shadow list exists only in the
 * list state, which GetShadows enforces. CssText serializes each state and feeds both ToCssString
 * and WriteCss. Equality compares state first and then the shadows in order.
 */
using System;
using System.IO;
using System.Text;

internal sealed class TextShadowValue : IEquatable<TextShadowValue>, IValueItem, ICssValue, IEquatable<IValueItem>
{
	public const string Name = "text-shadow";

	/// <summary>
	/// 0 is none, 1 a shadow list, 2 inherit, 3 initial and 4 unset.
	/// </summary>
	private readonly byte state;

	private readonly NonEmptyList<BoxShadowValue3> shadows;

	private TextShadowValue(byte valueState)
	{
		state = valueState;
	}

	private TextShadowValue(BoxShadowValue3 shadow)
	{
		state = 1;
		shadows = new NonEmptyList<BoxShadowValue3>(shadow);
	}

	public static readonly TextShadowValue None = new TextShadowValue(0);

	public static readonly TextShadowValue Inherit = new TextShadowValue(2);

	public static readonly TextShadowValue Initial = new TextShadowValue(3);

	public static readonly TextShadowValue Unset = new TextShadowValue(4);

	public string PropertyName => Name;

	public bool IsValid => true;

	public CssValueKind Kind => CssValueKind.TextShadow;

	public bool IsDefault => state == 0;

	/// <summary>
	/// True for inherit, initial and unset.
	/// </summary>
	public bool IsGlobal => state >= 2 && state <= 4;

	public NonEmptyList<BoxShadowValue3> GetShadows()
	{
		if (state != 1)
		{
			throw new InvalidOperationException("Cannot return shadow list, as this instance is in another state (default or global)");
		}
		return shadows;
	}

	public string CssText
	{
		get
		{
			switch (state)
			{
			case 0:
				return "none";
			case 2:
				return "inherit";
			case 3:
				return "initial";
			case 4:
				return "unset";
			case 1:
			{
				StringBuilder stringBuilder = StringBuilderPool.Acquire();
				// Shadows are joined with a comma and a space, so two shadows serialize as "first,
				// second"; the builder comes from a pool and returns to it.
				stringBuilder.Append(shadows.First().SerializeDefault());
				for (int i = 1; i < shadows.Count; i++)
				{
					stringBuilder.Append(", ");
					BoxShadowValue3 shadow = shadows[i];
					stringBuilder.Append(shadow.SerializeDefault());
				}
				return StringBuilderPool.GetStringAndRelease(stringBuilder);
			}
			default:
				throw new InvalidOperationException($"Unexpected value '{state}' has occurred");
			}
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string name = "text-shadow";
		string value = CssText;
		IStringAttributes context = attributes;
		return HtmlSerializer.FormatCssDeclaration(name, value, context);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		string name = "text-shadow";
		string value = CssText;
		IStringAttributes context = attributes;
		TextWriter output = writer;
		HtmlSerializer.WriteCssDeclaration(name, value, context, output);
	}

	private static bool AreEqual(TextShadowValue left, TextShadowValue right)
	{
		if (object.ReferenceEquals(left, right))
		{
			return true;
		}
		if (object.ReferenceEquals(right, null) || object.ReferenceEquals(left, null))
		{
			return false;
		}
		if (left.state != right.state)
		{
			return false;
		}
		// Non-list states carry no data, so matching states are enough.
		if (left.state == 0 || left.state == 2 || left.state == 3 || left.state == 4)
		{
			return true;
		}
		if (left.state == 1)
		{
			// Lists must have the same count and pairwise equal shadows in the same order;
			// reordered lists compare unequal.
			if (left.shadows.Count != right.shadows.Count)
			{
				return false;
			}
			for (int i = 0; i < left.shadows.Count; i++)
			{
				BoxShadowValue3 leftShadow = left.shadows[i];
				BoxShadowValue3 rightShadow = right.shadows[i];
				if (!(leftShadow != rightShadow))
				{
					continue;
				}
				return false;
			}
			return true;
		}
		throw new InvalidOperationException($"Unexpected value '{left.state}' has occurred");
	}

	public bool Equals(TextShadowValue other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// IValueItem has no conversion to TextShadowValue, so this calls Equals(object), which
		// gives false for other value kinds.
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		// Anything that is not a TextShadowValue becomes null here and so compares unequal.
		TextShadowValue other = obj as TextShadowValue;
		return AreEqual(this, other);
	}

	public static bool operator ==(TextShadowValue left, TextShadowValue right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(TextShadowValue left, TextShadowValue right)
	{
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Wraps one shadow in a single-item list in the list state.
	/// </summary>
	public static TextShadowValue FromTextShadow(BoxShadowValue3 shadow)
	{
		return new TextShadowValue(shadow);
	}
}
