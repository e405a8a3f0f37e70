/*
 * Wraps an array of signature subpackets and answers lookups by tag. Single-value getters use
 * FindSubpacket, which returns the first match in array order, then cast the record to the codec
 * type for that tag and decode it; when the tag is absent most return 0, false or null, while
 * GetCreationTime throws. GetSubpackets and GetCriticalSubpacketTypes use a count pass and then a
 * fill pass to build arrays of exact size.
 */
using System;

internal sealed class SignatureSubpacketCollection
{
    private readonly BinaryRecordBase[] subpackets;

    /// <summary>
    /// The array reference is stored as given, and GetAllSubpackets hands the same reference back
    /// out.
    /// </summary>
    internal SignatureSubpacketCollection(BinaryRecordBase[] subpackets) => this.subpackets = subpackets;

    public BinaryRecordBase FindSubpacket(SignatureSubpacketTag tag)
    {
      // Linear scan; with duplicate tags only the earliest subpacket is returned, and an empty
      // array gives null.
      for (int index = 0; index != this.subpackets.Length; ++index)
      {
        if (this.subpackets[index].GetTag() == tag)
          return this.subpackets[index];
      }
      return null;
    }

    public bool HasSubpacket(SignatureSubpacketTag tag) => this.FindSubpacket(tag) != null;

    public BinaryRecordBase[] GetSubpackets(SignatureSubpacketTag tag)
    {
      int length = 0;
      for (int index = 0; index < this.subpackets.Length; ++index)
      {
        if (this.subpackets[index].GetTag() == tag)
          ++length;
      }
      // The first pass counted matches so the result array is sized exactly; an absent tag yields
      // an empty array, never null.
      BinaryRecordBase[] recordArray = new BinaryRecordBase[length];
      int num = 0;
      for (int index = 0; index < this.subpackets.Length; ++index)
      {
        if (this.subpackets[index].GetTag() == tag)
          recordArray[num++] = this.subpackets[index];
      }
      return recordArray;
    }

    public TaggedRecord2[] GetEmbeddedSignatures() { 
      	BinaryRecordBase[] subpackets = this.GetSubpackets(SignatureSubpacketTag.NotationData);
      TaggedRecord2[] taggedRecordArray = new TaggedRecord2[subpackets.Length];
		for (int i = 0; i < subpackets.Length; i++) {
			// Each matched record is cast directly, so a record of another runtime type throws
			// InvalidCastException.
			taggedRecordArray[i] = (TaggedRecord2) subpackets[i];
		}
      return taggedRecordArray;
	}

    public long GetIssuerKeyId()
    {
      BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.IssuerKeyId);
      // An absent issuer subpacket gives 0, which callers cannot tell apart from a stored key ID
      // of 0.
      return subpacket != null ? ((LongByteCodec) subpacket).ToLong() : 0L;
    }

    public bool HasCreationTime()
    {
      return this.FindSubpacket(SignatureSubpacketTag.CreationTime) != null;
    }

    public DateTime GetCreationTime()
    {
      // Unlike the other getters there is no default here; call HasCreationTime first to avoid the
      // exception.
      BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.CreationTime);
      if (subpacket != null)
        return ((TimestampCodec) subpacket).FromBytes();
      throw new NestedException("SignatureCreationTime not available");
    }

    public long GetSignatureExpiration()
    {
      BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.ExpireTime);
      return subpacket != null ? ((BigEndianConverter2) subpacket).FromBigEndianBytes() : 0L;
    }

    public long GetKeyExpiration()
    {
		BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.KeyExpireTime);
      return subpacket != null ? ((BigEndianCodec) subpacket).ReadBigEndianLong() : 0L;
    }

    public int[] GetPreferredHashAlgorithms() {
		BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.PreferredHashAlgorithms);
		return subpacket != null ? ((ByteArrayConverter) subpacket).ToIntArray() : null;
    }

    public int[] GetPreferredSymmetricAlgorithms() {
		BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.PreferredSymmetricAlgorithms);
		return subpacket != null ? ((ByteArrayConverter) subpacket).ToIntArray() : null;
    }

    public int[] GetPreferredCompressionAlgorithms() {
		BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.PreferredCompressionAlgorithms);
		return subpacket != null ? ((ByteArrayConverter) subpacket).ToIntArray() : null;
    }

    public int GetKeyFlags()
    {
      BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.KeyFlags);
      return subpacket != null ? ((IntegerBytes) subpacket).ToInt32() : 0;
    }

    public string GetSignerUserId()
    {
      BinaryRecordBase subpacket = this.FindSubpacket(SignatureSubpacketTag.SignerUserId);
      return subpacket != null ? ((Latin1Codec) subpacket).DecodeLatin1() : null;
    }

    public bool IsPrimaryUserId()
    {
      // A missing subpacket gives null and so false; a present one counts only if its flag is set.
      BoolFlagValue flag = (BoolFlagValue) this.FindSubpacket(SignatureSubpacketTag.PrimaryUserId);
      return flag != null && flag.IsSet();
    }

    public SignatureSubpacketTag[] GetCriticalSubpacketTypes()
    {
      int length = 0;
      int num;
      // Critical status is read per record, so the result keeps array order and may list the same
      // tag more than once.
      for (num = 0; num != this.subpackets.Length; ++num)
      {
        if (this.subpackets[num].IsCritical())
          ++length;
      }
      SignatureSubpacketTag[] tagArray = new SignatureSubpacketTag[length];
      length = 0;
      for (int index = 0; index != this.subpackets.Length; ++index)
      {
        if (this.subpackets[index].IsCritical())
          tagArray[length++] = this.subpackets[index].GetTag();
      }
      return tagArray;
    }

    public int SubpacketCount() => this.subpackets.Length;

    public int SubpacketLength() => this.subpackets.Length;

    internal BinaryRecordBase[] GetAllSubpackets() => this.subpackets;
}
