/*
 * Named text segment with a prefix, suffix and alias. The name is fixed, and both name and prefix
 * must be non-null at construction, although SetPrefix accepts null afterwards.
 */
using System;

internal sealed class TextSegment2
{
	private readonly string name;

	private string prefix;

	private string suffix;

	private string alias;

	public TextSegment2(string name, string module)
	{
		this.name = name ?? throw new ArgumentNullException(StringTable2.Lookup(-2077003419));
		SetPrefix(module ?? throw new ArgumentNullException(StringTable2.Lookup(-2077003374)));
	}

	public string GetName()
	{
		return name;
	}

	public string GetPrefix()
	{
		return prefix;
	}

	public void SetPrefix(string value)
	{
		prefix = value;
	}

	public string GetSuffix()
	{
		return suffix;
	}

	public void SetSuffix(string value)
	{
		suffix = value;
	}

	public string GetAlias()
	{
		return alias;
	}

	public void SetAlias(string value)
	{
		alias = value;
	}

	public override int GetHashCode()
	{
		// A null prefix, suffix or alias turns the lifted xor into null, so GetValueOrDefault
		// restarts the hash from 0 at that step. Equal objects still get equal hashes.
		int hash = (GetName()?.GetHashCode() ?? 0) * 397;
		hash = (hash ^ GetPrefix()?.GetHashCode()).GetValueOrDefault() * 397;
		hash = (hash ^ GetSuffix()?.GetHashCode()).GetValueOrDefault() * 397;
		return (hash ^ GetAlias()?.GetHashCode()).GetValueOrDefault();
	}

	/// <summary>
	/// Only objects of the exact same runtime type can be equal, and all four strings must then
	/// match by ordinal string equality.
	/// </summary>
	public override bool Equals(object obj)
	{
		bool result = obj switch
		{
			null => false, 
			object when this == obj => true, 
			_ when obj.GetType() != GetType() => false, 
			_ => MatchesOther((TextSegment2)obj), 
		};
		return result;
	}

	protected bool MatchesOther(TextSegment2 other)
	{
		return GetName() == other.GetName() && GetPrefix() == other.GetPrefix() && GetSuffix() == other.GetSuffix() && GetAlias() == other.GetAlias();
	}
}
