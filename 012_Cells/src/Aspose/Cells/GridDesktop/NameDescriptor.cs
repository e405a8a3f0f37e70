/*
 * A mutable record of four optional strings with value equality. Two instances are equal when they
 * have the same runtime type and all four strings match ordinally, with null equal only to null.
 * The hash combines the type with all four fields.
 */
namespace Aspose.Cells.GridDesktop;

internal sealed class NameDescriptor
{
	private string primary;

	private string secondary;

	private string tertiary;

	private string quaternary;

	/// <summary>
	/// A shared, mutable instance whose fields start as null; IsDefault compares against its
	/// current contents.
	/// </summary>
	internal static NameDescriptor Default = new NameDescriptor();

	internal string GetPrimary()
	{
		return primary;
	}

	internal void SetPrimary(string value)
	{
		primary = value;
	}

	internal string GetSecondary()
	{
		return secondary;
	}

	internal void SetSecondary(string value)
	{
		secondary = value;
	}

	internal string GetTertiary()
	{
		return tertiary;
	}

	internal void SetTertiary(string value)
	{
		tertiary = value;
	}

	internal string GetQuaternary()
	{
		return quaternary;
	}

	internal void SetQuaternary(string value)
	{
		quaternary = value;
	}

	internal bool IsDefault()
	{
		return Equals(Default);
	}

	public sealed override bool Equals(object other)
	{
		if ((object)this == other)
		{
			return true;
		}
		if (other == null || base.GetType() != other.GetType())
		{
			return false;
		}
		return EqualsCore(other);
	}

	public sealed override int GetHashCode()
	{
		// The hash uses the mutable fields, so changing one after storing the object in a hashed
		// collection breaks lookups.
		return HashCombiner.Combine2(base.GetType().GetHashCode(), ComputeHash());
	}

	private bool EqualsCore(object other)
	{
		if (!(other is NameDescriptor descriptor))
		{
			return false;
		}
		// string.Equals is ordinal and null-safe, so "a" and "A" differ and two nulls match.
		if (string.Equals(primary, descriptor.primary) && string.Equals(secondary, descriptor.secondary) && string.Equals(tertiary, descriptor.tertiary))
		{
			return string.Equals(quaternary, descriptor.quaternary);
		}
		return false;
	}

	private int ComputeHash()
	{
		return HashCombiner.Combine2(HashCombiner.Combine2(HashCombiner.Combine2((primary != null) ? primary.GetHashCode() : 0, secondary), tertiary), quaternary);
	}
}
