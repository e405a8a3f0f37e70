/*
 * Stores one CSS property declaration as a trimmed name and value, plus two separate flags and a
 * category. The constructor and SetValue refuse any text for which TextFlow.jop is true. Equality
 * ignores case in names, compares values exactly, and ignores the flags and category. The hash
 * uses only the name, which keeps it consistent with that equality. Serialize writes the name, a
 * separator, the value, an optional priority marker and a terminator.
 */
using System;
using System.IO;
using System.Text;

internal sealed class CssDeclaration : IEquatable<CssDeclaration>, ITextNode, ITextSerializer, IEquatable<ITextNode>
{
	private readonly string name;

	private string value;

	/// <summary>
	/// Read only by HasContent; serialization does not look at it.
	/// </summary>
	private bool important;

	/// <summary>
	/// This flag, not important, adds the extra marker after the value when serializing.
	/// </summary>
	private bool priority;

	private ValueKind2 parent;

	public CssDeclaration(string name, string value)
	{
		if (TextFlow.jop(name))
		{
			throw new ArgumentException(StringTable.Lookup(678603706), StringTable.Lookup(678603758));
		}
		if (TextFlow.jop(value))
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678603771), name, Validation.GetEmptyReason(value)), StringTable.Lookup(678603574));
		}
		// Both are trimmed, so surrounding whitespace never takes part in equality or output.
		this.name = name.Trim();
		this.value = value.Trim();
	}

	public string GetName()
	{
		return this.name;
	}

	public string CssText()
	{
		return this.value;
	}

	public void SetValue(string value)
	{
		if (TextFlow.jop(value))
		{
			throw new ArgumentException(StringTable.Lookup(678603523), StringTable.Lookup(678603634));
		}
		this.value = value.Trim();
	}

	public bool IsShorthand()
	{
		return false;
	}

	public bool IsCustom()
	{
		return false;
	}

	public bool HasContent()
	{
		return this.important;
	}

	public void SetImportant(bool value)
	{
		this.important = value;
	}

	public bool GetPriority()
	{
		return this.priority;
	}

	public void SetPriority(bool value)
	{
		this.priority = value;
	}

	public ValueKind2 Category()
	{
		return this.parent;
	}

	public void SetParent(ValueKind2 value)
	{
		this.parent = value;
	}

	public bool Equals(CssDeclaration other)
	{
		return this == other || !(other == null) && this.name.Equals(other.name, StringComparison.OrdinalIgnoreCase) && this.value.Equals(other.value, StringComparison.Ordinal);
	}

	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return !Validation.IsNull(other) && this.Equals(other as CssDeclaration);
	}

	public override bool Equals(object obj)
	{
		// Requires the exact runtime type before comparing fields.
		return (object)this == obj || (!(obj == null) && !(obj.GetType() != base.GetType()) && this.Equals((CssDeclaration)obj));
	}

	public override int GetHashCode()
	{
		return StringComparer.OrdinalIgnoreCase.GetHashCode(this.name);
	}

	public string Serialize(LayoutState state)
	{
		StringBuilder stringBuilder = new StringBuilder();
		using (StringWriter textWriter = new StringWriter(stringBuilder))
		{
			// The string form reuses the writer form, so both outputs are always identical.
			this.Serialize(state, textWriter);
		}
		return stringBuilder.ToString();
	}

	public void Serialize(LayoutState state, TextWriter tw)
	{
		// In compact state each declaration is indented with a tab and ended with a line break;
		// otherwise it is written inline.
		if (state.GetIsCompact())
		{
			tw.Write('\t');
		}
		tw.Write(this.name);
		tw.Write(StringTable.Lookup(678474366));
		tw.Write(this.value);
		if (this.priority)
		{
			tw.Write(' ');
			tw.Write(StringTable.Lookup(678562665));
		}
		tw.Write(StringTable.Lookup(678561324));
		if (state.GetIsCompact())
		{
			tw.WriteLine();
		}
	}
}
