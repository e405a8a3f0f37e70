/*
 * Builds signed data and adds attributes to it. CreateSignedData signs with the credentials'
 * private key and key info under the digest OID picked by GetDigestAlgorithmOid, then hands bjyr a
 * certificate store made from that key info. AppendSignature passes existing signed data to
 * axo.yih together with a one-attribute collection built from the signer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Utility class for creating PDF signatures using BouncyCastle.
/// </summary>
[MetadataAttribute("Manually implemented in Java due to BouncyCastle has different API")]
[LabelAttribute12("BouncyCastle API is not supported in C++")]
internal static class SignatureHelper3
{
    public static SignatureCreator CreateSignedData(SigningCredentials credentials, bng hashAlgorithm)
    {
        var signatureCreator = new SignatureCreator();
        signatureCreator.Sign(credentials.GetPrivateKey(), credentials.GetKeyInfo(),
            GetDigestAlgorithmOid(hashAlgorithm), (IDictionaryConverter)null, (IDictionaryConverter)null);
        List<AttributeHolder> certificates = new List<AttributeHolder>();
        certificates.Add(credentials.GetKeyInfo());
        // The store is built from a one-element list, so it holds only the signer's own key info.
        ICollectionProvider certificateStore = byp.aclq("Certificate/Collection", new enu(certificates));
        signatureCreator.bjyr(certificateStore);
        return signatureCreator;
    }

    public static axo AppendSignature(axo signedData, gau signer)
    {
        // The attribute pairs the SmimeSignatureChecking identifier with a single element taken
        // from the signer.
        var signatureAttribute = new NodePair3(ObjectIdentifiers5.SmimeSignatureChecking,
            new ElementList((AsnEncodable)signer.asoe().xfq()));
        return axo.yih(signedData,
            new AttributeCollection3(new ItemList(new AsnEncodable[] { signatureAttribute })));
    }

    private static string GetDigestAlgorithmOid(bng hashAlgorithm)
    {
        // Only these five bng values are accepted; any other value throws ArgumentException.
        switch (hashAlgorithm)
        {
            case bng.Md5:
                return ObjectIdentifiers5.Md5.afqf();
            case bng.Sha1:
                return AlgorithmOids.OiwSecurityAlg26.afqf();
            case bng.Sha256:
                return NistOidRegistry.NistAlgorithmArc21Oid.afqf();
            case bng.Sha384:
                return NistOidRegistry.NistAlgorithmArc22Oid.afqf();
            case bng.Sha512:
                return NistOidRegistry.NistAlgorithmArc23Oid.afqf();
            default:
                throw new ArgumentException("Invalid hash algorithm.");
        }
    }
}
