/*
 * Holds one CSS property and its value, both trimmed, plus disabled, important and metadata flags,
 * and writes them back as CSS text. Equality compares the property name case-insensitively but the
 * value case-sensitively. Hashing uses only the name, so equal declarations always hash alike. The
 * string form of ToCss collects the output of the writer form into a StringBuilder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class CssDeclaration : IEquatable<CssDeclaration>, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>
{
	/// <summary>
	/// Rejects a property or value that TextDirectionHelper.IsWhiteSpaceOnly flags before trimming,
	/// so both fields hold non-blank text from construction on.
	/// </summary>
	public CssDeclaration(string property, string value)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(property))
		{
			throw new ArgumentException("Property cannot be NULL, empty or whitespaces", "property");
		}
		if (TextDirectionHelper.IsWhiteSpaceOnly(value))
		{
			throw new ArgumentException(string.Format("Cannot initialize an unknown CSS declaration '{0}', which value is {1}", property, ValueValidator.DescribeString(value)), "value");
		}
		this.property = property.Trim();
		this.value = value.Trim();
	}

	/// <summary>
	/// Returns the property name; Revision returns the value.
	/// </summary>
	[SpecialName]
	public string Version()
	{
		return this.property;
	}

	[SpecialName]
	public string Revision()
	{
		return this.value;
	}

	/// <summary>
	/// Only the value can change after construction; because the hash ignores the value, changing
	/// it leaves the hash code the same.
	/// </summary>
	public void SetValue(string value)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(value))
		{
			throw new ArgumentException("Value cannot be NULL, empty or whitespaces", "value");
		}
		this.value = value.Trim();
	}

	/// <summary>
	/// HashKey and IsStable return false for every declaration.
	/// </summary>
	[SpecialName]
	public bool HashKey()
	{
		return false;
	}

	[SpecialName]
	public bool IsStable()
	{
		return false;
	}

	[SpecialName]
	public bool IsDeprecated()
	{
		return this.disabled;
	}

	public void SetDisabled(bool disabled)
	{
		this.disabled = disabled;
	}

	public bool GetImportant()
	{
		return this.important;
	}

	public void SetImportant(bool important)
	{
		this.important = important;
	}

	[SpecialName]
	public ValueKind Origin()
	{
		return this.metadata;
	}

	public void SetMetadata(ValueKind metadata)
	{
		this.metadata = metadata;
	}

	/// <summary>
	/// Example: 'COLOR: red' equals 'color: red' because names compare with OrdinalIgnoreCase, but
	/// it does not equal 'color: Red' because values compare ordinally.
	/// </summary>
	public bool Equals(CssDeclaration other)
	{
		CssDeclaration declaration = this;
		if (declaration == other)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		string text = this.property;
		string b = other.property;
		if (text.Equals(b, StringComparison.OrdinalIgnoreCase))
		{
			text = this.value;
			string b2 = other.value;
			if (text.Equals(b2, StringComparison.Ordinal))
			{
				return true;
			}
		}
		return false;
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		if (ValueValidator.IsNull(other))
		{
			return false;
		}
		CssDeclaration declaration = other as CssDeclaration;
		return this.Equals(declaration);
	}

	public override bool Equals(object other)
	{
		object obj = other;
		CssDeclaration declaration = this;
		// Requires the exact same runtime type before comparing fields.
		return obj == declaration || (obj != null && other.GetType() == base.GetType() && this.Equals((CssDeclaration)other));
	}

	public override int GetHashCode()
	{
		return StringComparer.OrdinalIgnoreCase.GetHashCode(this.property);
	}

	public string ToCss(FormatOptions options)
	{
		StringBuilder stringBuilder = new StringBuilder();
		using (StringWriter stringWriter = new StringWriter(stringBuilder))
		{
			CssDeclaration declaration = this;
			declaration.ToCss(options, stringWriter);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Writes 'property: value', then ' !important' when that flag is set, then '; '. When
	/// options.bisp() is true the line is also tab-indented and ended with a newline. Example:
	/// color, red, important gives 'color: red !important; '.
	/// </summary>
	public void ToCss(FormatOptions options, TextWriter writer)
	{
		if (options.bisp())
		{
			writer.Write('\t');
		}
		writer.Write(this.property);
		writer.Write(": ");
		writer.Write(this.value);
		if (this.important)
		{
			writer.Write(' ');
			writer.Write("!important");
		}
		writer.Write("; ");
		if (options.bisp())
		{
			writer.WriteLine();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string property;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool important;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ValueKind metadata;
}
