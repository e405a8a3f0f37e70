/*
 * Checks data for a ReadRequest using an algorithm from CreateAlgorithm wrapped in a CmsEncryptor;
 * subclasses supply the algorithm and its code. ComputeHash returns the result of Verify against
 * request.cbjy(), not a digest.
 */
using System;

namespace ZenbeMex
{
    internal abstract class HashAlgorithmBase : meu
    {
        protected HashAlgorithmBase(CipherSettings document, AsymmetricKey prefs) : base(document, prefs)
        {
        }

        protected abstract ITokenRegistry CreateAlgorithm();

        protected abstract short GetCode();

        public override bool ComputeHash(ReadRequest request, byte[] data)
        {
            BlockHeader header = request.cbjx();

            if (header != null)
            {
                // If a header is present, it must carry this subclass's code; on a mismatch the
                // method throws with the header's text.
                if (header.bnge() != GetCode())
                {
                    throw new InvalidOperationException(
                        StringTable.cgza(1246218482) +
                        header.ToString());
                }
            }

            IStreamBuffer2 buffer = new CmsEncryptor(CreateAlgorithm(), new ltn());
            buffer.Initialize(false, ctpf);

            // With no header, only the 20 bytes from offset 16 are written, so data then needs at
            // least 36 bytes.
            if (header == null)
            {
                buffer.Write(data, 16, 20);
            }
            else
            {
                buffer.Write(data, 0, data.Length);
            }

            return buffer.Verify(request.cbjy());
        }
    }
}
