namespace ZenbeMex.DigitalSignatures
{
    /// <summary>
    /// Specifies a digital signature type.
    /// </summary>
    public enum DigitalSignatureType
    {
        /// <summary>
        /// Unknown digital signature type.
        /// </summary>
        Unknown,

        /// <summary>
        /// Crypto API digital signature type.
        /// </summary>
        CryptoApi,

        /// <summary>
        /// XMLDSIG (XML Digital Signature) is an industry standard for expressing digital signatures in XML format.
        /// </summary>
        XmlDsig,
    }

    #region 13.5.9.39 ST_XAdESVersion

    /// <summary>
    /// Indicates the Advanced Electronic Signature schema level to be used when verifying the XAdES signature. 
    /// </summary>
    public enum XmlDsigLevel
    {
        /// <summary>
        /// XML-DSIG schema
        /// </summary>
        XmlDSig = 0,

        /// <summary>
        /// XML-DSIG extended with EPES (XAdES version 1.1.1)
        /// </summary>
        XAdEsEpes = 1,

        /// <summary>
        /// XML-DSIG extended with EPES and unsigned properties (XAdES 1.2.2)
        /// </summary>
        XAdEsT = 2,
    }

    #endregion
}
