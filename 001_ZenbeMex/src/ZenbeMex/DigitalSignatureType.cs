namespace ZenbeMex
{
	/// <summary>
	/// Specifies the type of digital signature.
	/// </summary>
	public enum DigitalSignatureType
	{
		/// <summary>
		/// Unknown (unsupported) type of digital signature.
		/// </summary>
		Unknown,

		/// <summary>
		/// CryptoAPI (MS-OSHARED 2.3.2.3).
		/// </summary>
		CryptoApi,

		/// <summary>
		/// XMLDSIG (MS-OSHARED 2.3.2.4).
		/// </summary>
		XmlDsig,
	}
}
