using System;

internal sealed class VersionedRecord : ForwardingBase
{
	private uint major;

	private uint minor;

	private uint revision;

	private DataBlock[] entries;

	internal VersionedRecord(ReadContext context)
		: base(context)
	{
	}

	internal uint GetMajor()
	{
		return major;
	}

	internal void SetMajor(uint value)
	{
		major = value;
	}

	internal uint GetMinor()
	{
		return minor;
	}

	internal void SetMinor(uint value)
	{
		minor = value;
	}

	internal uint GetRevision()
	{
		return revision;
	}

	internal void SetRevision(uint value)
	{
		revision = value;
	}

	internal DataBlock[] GetEntries()
	{
		return entries;
	}

	internal void SetEntries(DataBlock[] value)
	{
		entries = value;
	}

	/// <summary>
	/// Returns whether the values of the specified record equal those of the current one.
	/// </summary>
	/// <param name="obj">Record to compare against.</param>
	protected bool IsEqualTo(VersionedRecord obj)
	{
		// All three version numbers must match, and the entries are compared by ArrayComparer2.
		return base.d(obj) && major == obj.major && minor == obj.minor && revision == obj.revision && ArrayComparer2.d(entries, obj.entries);
	}

	/// <summary>
	/// Returns whether the specified <see cref="Object">Object</see> is the same class as,
	/// and equals the value of, the current object.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (object.ReferenceEquals(this, obj))
			return true;
		// Requires the exact same runtime type, so a derived instance never equals a base
		// instance.
		if (obj.GetType() != GetType())
			return false;
		return IsEqualTo((VersionedRecord)obj);
	}

	/// <summary>
	/// Returns the hash code of the current object.
	/// </summary>
	public override int GetHashCode()
	{
		// Folds each field in with multiply-by-397 and XOR, so the order of the fields changes the
		// result.
		return (((base.GetHashCode() * 397 ^ (int)major) * 397 ^ (int)minor) * 397 ^ (int)revision) * 397
			^ (entries != null ? entries.Length : 0);
	}
}
