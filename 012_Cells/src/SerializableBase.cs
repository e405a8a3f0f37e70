/// <summary>
/// Serializes an item as bytes, using a TaggedWriter when the version is exactly "BIFF8" and an
/// Asn1ObjectWriter otherwise. TrySerialize returns null on an IOException. Hashing and equality
/// depend only on GetIdentity: items are equal when their identities are the same reference or have
/// equal content.
/// </summary>
internal abstract class SerializableBase : CurrentItem
{
	public abstract Asn1Object GetIdentity();

	public byte[] Serialize()
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		Asn1ObjectWriter binaryWriter = new Asn1ObjectWriter(memoryStream);
		binaryWriter.WriteEntity(this);
		return memoryStream.ToArray();
	}

	public byte[] SerializeAs(string version)
	{
		if (version.Equals("BIFF8"))
		{
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			TaggedWriter taggedWriter = new TaggedWriter(memoryStream);
			taggedWriter.WriteEntity(this);
			return memoryStream.ToArray();
		}
		return this.Serialize();
	}

	public byte[] TrySerialize()
	{
		byte[] result = null;
		try
		{
			result = this.SerializeAs("BIFF8");
		}
		catch (System.IO.IOException)
		{
			result = null;
		}
		return result;
	}

	public sealed override int GetHashCode()
	{
		return this.GetIdentity().HashContent();
	}

	public sealed override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		CurrentItem other = obj as CurrentItem;
		if (other == null)
		{
			return false;
		}
		Asn1Object identity = this.GetIdentity();
		Asn1Object otherIdentity = other.GetIdentity();
		return ReferenceEquals(identity, otherIdentity) || (otherIdentity != null && identity.ContentEquals(otherIdentity));
	}
}
