/// <exclude />
internal sealed class EncoderText : SerializerBase<EncoderText>
{
	/// <summary>
	/// Delegates to the inherited XorEncode, passing the fixed value 417 together with the key.
	/// </summary>
	internal override byte[] EncodeString(string key)
	{
		return XorEncode(417, key);
	}
}
