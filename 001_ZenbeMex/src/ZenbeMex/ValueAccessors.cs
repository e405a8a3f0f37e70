/*
 * Static pass-throughs that return a DigitalSignature2's hash or signature algorithm, or a
 * DocumentSignature's root certificate, under names of their own.
 */
namespace ZenbeMex
{
    internal sealed class ValueAccessors
    {
        public static ExpressionNode GetLeadingCell(DigitalSignature2 signature)
        {
            return signature.GetHashAlgorithm();
        }

        public static ExpressionNode GetTrailingCell(DigitalSignature2 signature)
        {
            return signature.GetSignatureAlgorithm();
        }

        public static ExpressionNode GetFirstOfRange(DocumentSignature signature)
        {
            return signature.GetRootCertificate();
        }
    }
}
