/// <summary>
/// Three shared named encoders, each pairing a looked-up name with a CipherBase encoding function
/// held in a private delegate. Encode hands the characters straight to that function and Name
/// returns the stored name, so the instances differ only in these two values.
/// </summary>
internal sealed class TextCodec : IEncodingHelper {
	private readonly string name;
	private readonly ByteConverter converter;
	private TextCodec(string name, ByteConverter converter) {
		this.name = name;
		this.converter = converter;
	}
	public static readonly IEncodingHelper Primary = new TextCodec(StringTable2.Lookup(-2077780060), new ByteConverter(CipherBase.EncodePrimary));
	public static readonly IEncodingHelper Secondary = new TextCodec(StringTable2.Lookup(-2077780016), new ByteConverter(CipherBase.EncodeSecondary));
	public static readonly IEncodingHelper Tertiary = new TextCodec(StringTable2.Lookup(-2077780019), new ByteConverter(CipherBase.EncodeTertiary));
	public byte[] Encode(char[] chars) {
		return converter(chars);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string Name() {
		return name;
	}
	private delegate byte[] ByteConverter(char[] chars);
}
