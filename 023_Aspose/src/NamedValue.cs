/*
 * Mutable pair of strings with value equality: two instances are equal when Name and Value both
 * match by ordinal comparison, nulls included. ToString prints the two fields on lines labeled
 * cpsuri and type.
 */
using System;
using System.Text;

[ArrayLayout(ClassKind.Data)]
internal sealed class NamedValue : FormatBase, IEquatable<NamedValue>
{
	private string name;

	private string value;

	[Length]
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	[Length]
	public string Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}

	public NamedValue(string name, string value)
	{
		this.Name = name;
		this.Value = value;
	}

	[ConstructorMarker]
	public NamedValue()
		: this((string)null, (string)null)
	{
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("{0}: {1}{2}", "cpsuri", Name, '\n');
		stringBuilder.AppendFormat("{0}: {1}{2}", "type", Value, '\n');
		return stringBuilder.ToString();
	}

	public override bool Equals(object other)
	{
		return Equals(other as NamedValue);
	}

	public bool Equals(NamedValue other)
	{
		if (other == null)
		{
			return false;
		}
		if ((object)this == (object)other)
		{
			return true;
		}
		return string.Equals(Name, other.Name) && string.Equals(Value, other.Value);
	}

	public override int GetHashCode()
	{
		// * binds tighter than ^, so the hash is (Name hash * 397) ^ Value hash, with 0 used for a
		// null field. Two null fields therefore hash to 0.
		return ((Name != null) ? Name.GetHashCode() : 0) * 397 ^ ((Value != null) ? Value.GetHashCode() : 0);
	}
}
