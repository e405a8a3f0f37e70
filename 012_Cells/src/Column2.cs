/// <summary>
/// Stores a name, a count, an enabled flag and an apu owner, each with a getter and a setter. The
/// constructor sets everything except the name, which stays null until SetName. Matches returns
/// true only when the given flag, count and owner all equal the stored ones, and it ignores the
/// name.
/// </summary>
internal sealed class Column2
{
	private string name;

	private int count;

	private bool enabled;

	private apu owner;

	internal Column2(bool enabled, int count, apu owner)
	{
		this.count = count;
		this.enabled = enabled;
		this.owner = owner;
	}

	internal string GetName()
	{
		return this.name;
	}

	internal void SetName(string value)
	{
		this.name = value;
	}

	internal int GetCount()
	{
		return this.count;
	}

	internal void SetCount(int value)
	{
		this.count = value;
	}

	internal bool GetEnabled()
	{
		return this.enabled;
	}

	internal void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	internal apu GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(apu value)
	{
		this.owner = value;
	}

	internal bool Matches(bool enabled, int count, apu owner)
	{
		if (enabled != this.enabled)
		{
			return false;
		}
		if (!count.Equals(this.count))
		{
			return false;
		}
		if (owner != this.owner)
		{
			return false;
		}
		return true;
	}
}
