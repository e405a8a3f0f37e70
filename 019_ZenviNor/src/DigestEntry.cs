/// <summary>
/// Holds a version number and a digest byte array on top of LinkedKeyBase, and gives them value
/// equality. Equals accepts only an object of exactly the same runtime type. MatchesContent then
/// compares the base target, the version and the digest arrays through TextLayout2.ArraysEqual.
/// GetHashCode combines the base hash, the version and the array hash with the multiplier 397, so
/// it uses the same fields that equality compares.
/// </summary>
internal sealed class DigestEntry : LinkedKeyBase
{
	private uint version;

	private byte[] digest;

	internal uint GetVersion()
	{
		return version;
	}

	internal void SetVersion(uint a)
	{
		version = a;
	}

	internal byte[] GetDigest()
	{
		return digest;
	}

	internal void SetDigest(byte[] a)
	{
		digest = a;
	}

	protected bool MatchesContent(DigestEntry a)
	{
		if (!TargetEquals(a))
		{
			return false;
		}
		if (version != a.version)
		{
			return false;
		}
		return TextLayout2.ArraysEqual<byte>(digest, a.digest);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return MatchesContent((DigestEntry)obj);
	}

	public override int GetHashCode()
	{
		int hashCode = base.GetHashCode() * 397;
		int num = (hashCode ^ (int)version) * 397;
		return num ^ ArrayHelper.GetArrayHashCode(digest);
	}
}
