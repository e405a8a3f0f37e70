/*
 * Holds one text value that is compared case-insensitively under ordinal rules. It also builds a
 * display form from cached string fragments and can copy itself.
 */
using System;

internal sealed class NameToken : DescriptorBase, IEquatable<NameToken>
{

	private string _value;

	public NameToken()
	{
	}

	public NameToken(string value)
	{
		SetText(value);
	}

	public string GetText() { return _value; }

	public void SetText(string value) { _value = value; }

	public string FormatDisplay()
	{
		// When the value is null, the wrapped part is dropped and the result holds only the fixed
		// fragments.
		string text = GetText() == null
			? string.Empty
			: ResourceCache.Lookup(596773247) + GetText() + ResourceCache.Lookup(596773218);
		return ResourceCache.Lookup(596773227)
			+ ResourceCache.Lookup(596775056)
			+ ResourceCache.Lookup(596773200)
			+ ResourceCache.Lookup(596774935)
			+ ResourceCache.Lookup(596773218)
			+ text
			+ ResourceCache.Lookup(596773187);
	}

	public bool Equals(NameToken other)
	{
		if (other == null)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		return string.Equals(GetText(), other.GetText(), StringComparison.OrdinalIgnoreCase);
	}

	public override bool Equals(object obj) { return Equals(obj as NameToken); }

	public override int GetHashCode()
	{
		// Uses the same case-insensitive comparer as Equals, so tokens that differ only in case
		// hash alike; null text hashes to 0.
		return GetText() == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(GetText());
	}

	internal NameToken Clone() { return new NameToken(GetText()); }

}
