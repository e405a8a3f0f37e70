/// <summary>
/// Models the CSS background-position value as either one of three global keywords or a non-empty
/// list of positions. A single byte, globalKind, picks the case, and only the list case fills
/// positions; shared static instances stand for the keywords and for a single default position.
/// Parse and the From methods build instances. GetValueText turns an instance into text, which
/// ToCssString and WriteCss pass with the property name to HtmlSerializer. Equality compares the
/// kind first and then the positions one by one.
/// </summary>
internal sealed class BackgroundPosition3 : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<BackgroundPosition3> {
public const string Name = "background-position";

	/// <summary>
	/// 0 means a position list; 1, 2 and 3 mean inherit, initial and unset, as GetValueText maps
	/// them.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte globalKind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly NonEmptyList<BackgroundPosition> positions;

	/// <summary>
	/// Used only for the global keywords, so positions stays null and must not be read when
	/// globalKind is not 0.
	/// </summary>
	private BackgroundPosition3(byte kind)
	{
		globalKind = kind;
	}

	private BackgroundPosition3(BackgroundPosition position)
	{
		globalKind = 0;
		positions = new NonEmptyList<BackgroundPosition>(position);
	}

	private BackgroundPosition3(NonEmptyList<BackgroundPosition> values)
	{
		globalKind = 0;
		positions = values;
	}

	/// <summary>
	/// A list value holding one default position, not a global value.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BackgroundPosition3 Auto = new BackgroundPosition3(BackgroundPosition.Default);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BackgroundPosition3 Inherit = new BackgroundPosition3((byte)1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BackgroundPosition3 Initial = new BackgroundPosition3((byte)2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BackgroundPosition3 Unset = new BackgroundPosition3((byte)3);

	[System.Runtime.CompilerServices.SpecialName]
	public string PropertyName()
	{
		return Name;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CssValueKind Kind()
	{
		return CssValueKind.BackgroundPosition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsDefaultValue()
	{
		// The globalKind check comes first so that the null positions of a global instance are
		// never touched; a list of two or more positions is never treated as default.
		if (globalKind == 0 && positions.Count == 1)
		{
			return positions.First().IsDefaultValue();
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsGlobalValue()
	{
		if (globalKind >= 1)
		{
			return globalKind <= 3;
		}
		return false;
	}

	public NonEmptyList<BackgroundPosition> GetPositions()
	{
		// Keeps callers from receiving the null list held by a global instance.
		if (IsGlobalValue())
		{
			throw new System.InvalidOperationException("This 'background-position' instance has a global value");
		}
		return positions;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetValueText()
	{
		byte b = globalKind;
		switch (b)
		{
		default:
			throw new System.InvalidOperationException($"Unexpected value '{globalKind}' has occurred");
		case 3:
			return "unset";
		case 1:
			return "inherit";
		case 2:
			return "initial";
		case 0:
		{
			// A default single position is serialized directly, without renting a builder.
			if (IsDefaultValue())
			{
				return positions.First().SerializeDefault();
			}
			// Joins each position's default text with a comma and a space, so two positions A and
			// B give A, B; Return puts the builder back in the pool and supplies the finished
			// string.
			System.Text.StringBuilder stringBuilder = StringBuilderPool.Rent();
			stringBuilder.Append(positions.First().SerializeDefault());
			for (int i = 1; i < positions.Count; i++)
			{
				stringBuilder.Append(", ");
				BackgroundPosition position = positions[i];
				stringBuilder.Append(position.SerializeDefault());
			}
			return StringBuilderPool.Return(stringBuilder);
		}
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string name = Name;
		string value = GetValueText();
		IStringAttributes options = attributes;
		return HtmlSerializer.FormatCssDeclaration(name, value, options);
	}

	public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
	{
		string name = Name;
		string value = GetValueText();
		IStringAttributes options = attributes;
		System.IO.TextWriter target = writer;
		HtmlSerializer.WriteCssDeclaration(name, value, options, target);
	}

	private static bool AreEqual(BackgroundPosition3 a, BackgroundPosition3 b)
	{
		if ((object)a == b)
		{
			return true;
		}
		if ((object)b == null || (object)a == null)
		{
			return false;
		}
		if (a.globalKind != b.globalKind)
		{
			return false;
		}
		// Equal nonzero kinds mean the same keyword, and positions is null in that case, so the
		// list comparison is skipped.
		if (a.globalKind > 0)
		{
			return true;
		}
		if (a.positions.Count != b.positions.Count)
		{
			return false;
		}
		for (int i = 0; i < a.positions.Count; i++)
		{
			BackgroundPosition left = a.positions[i];
			BackgroundPosition right = b.positions[i];
			if (left != right)
			{
				return false;
			}
		}
		return true;
	}

	private static bool AreEqual(BackgroundPosition3 a, object b)
	{
		BackgroundPosition3 other = b as BackgroundPosition3;
		return AreEqual(a, other);
	}

	public bool Equals(BackgroundPosition3 other)
	{
		return AreEqual(this, other);
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Goes through the object overload, so any item that is not a BackgroundPosition3 compares
		// unequal.
		return AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		return AreEqual(this, obj);
	}

	public static bool operator ==(BackgroundPosition3 a, BackgroundPosition3 b)
	{
		return AreEqual(a, b);
	}

	public static bool operator !=(BackgroundPosition3 a, BackgroundPosition3 b)
	{
		return !AreEqual(a, b);
	}

	public static BackgroundPosition3 ParsePair(string first, string second)
	{
		return FromPosition(BackgroundPosition.Parse(first, second));
	}

	/// <summary>
	/// Whitespace around the keyword is trimmed and the three global keywords match ignoring case,
	/// returning the shared instances, so Parse(" Inherit ") gives Inherit; any other text goes to
	/// BackgroundPosition.Parse.
	/// </summary>
	public static BackgroundPosition3 Parse(string oneKeyword)
	{
		if (string.IsNullOrWhiteSpace(oneKeyword))
		{
			throw new System.ArgumentException("Keyword cannot be NULL, empty or whitespace", "oneKeyword");
		}
		oneKeyword = oneKeyword.Trim();
		if (oneKeyword.Equals("inherit", System.StringComparison.OrdinalIgnoreCase))
		{
			return Inherit;
		}
		if (oneKeyword.Equals("initial", System.StringComparison.OrdinalIgnoreCase))
		{
			return Initial;
		}
		if (oneKeyword.Equals("unset", System.StringComparison.OrdinalIgnoreCase))
		{
			return Unset;
		}
		return FromPosition(BackgroundPosition.Parse(oneKeyword));
	}

	public static BackgroundPosition3 FromPosition(BackgroundPosition position)
	{
		return new BackgroundPosition3(position);
	}

	public static BackgroundPosition3 FromPositions(System.Collections.Generic.IEnumerable<BackgroundPosition> positions)
	{
		// A null sequence is rejected here; its elements are handed to NonEmptyList as given.
		if (positions == null)
		{
			throw new System.ArgumentNullException("positions");
		}
		return new BackgroundPosition3(new NonEmptyList<BackgroundPosition>(positions));
	}
}
