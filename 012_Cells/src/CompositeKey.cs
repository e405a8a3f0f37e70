/// <summary>
/// Gives value equality over three parts, compared through HashHelper, object.Equals and ahuz in
/// turn. The hash XORs in the second and third parts only when they are non-null, so a null part
/// leaves the hash unchanged.
/// </summary>
internal sealed class CompositeKey : ValueObjectBase
{
	public override int GetHashCode()
	{
		int num = HashHelper.ardn(ahvj());
		KeyPart keyPart = ahvl();
		if (keyPart != null)
		{
			num ^= keyPart.GetHashCode();
		}
		SecondaryKeyPart secondaryKeyPart = ahvf();
		if (secondaryKeyPart != null)
		{
			num ^= secondaryKeyPart.GetHashCode();
		}
		return num;
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		CompositeKey other = obj as CompositeKey;
		if (other == null)
		{
			return false;
		}
		return HashHelper.ardn(ahvj(), other.ahvj()) && object.Equals(ahvl(), other.ahvl()) && ahuz(ahvf(), other.ahvf());
	}
}
