/*
 * Collects the fields of a to-be-signed structure in a Tpb builder and its extensions in an aqb
 * generator, then signs the structure and wraps it in an EDb. Setters write straight into the
 * builder. SetSignatureAlgorithm also keeps the resolved algorithm in fields, because Generate
 * needs them both for signing and for the outer wrapper, so it must be called before Generate.
 * Generate attaches the extensions, builds the structure, signs it with the private key, and
 * combines the structure, algorithm identifier and signature. Reset starts a new structure and
 * empties the extensions so the instance can build another certificate.
 */
using System;
using System.Collections;

namespace ZenbeMex
{
    internal sealed class CertificateGenerator
    {
        private Tpb tbsGenerator;

        private Ilb signatureOid;

        private Qnb signatureAlgorithmId;

        /// <summary>
        /// Kept next to signatureOid because the signing call in Generate takes both the resolved
        /// object and the original name.
        /// </summary>
        private string signatureAlgorithm;

        /// <summary>
        /// This field is readonly, so Reset empties it through c() instead of replacing it.
        /// </summary>
        private readonly aqb extensionGenerator = new aqb();

        public CertificateGenerator()
        {
            tbsGenerator = new Tpb();
        }

        public void Reset()
        {
            tbsGenerator = new Tpb();
            extensionGenerator.c();
        }

        public void SetSerialNumber(Hzb serialNumber)
        {
            // Any serial number whose ea() is zero or negative is rejected before it is wrapped in
            // nlb.
            if (serialNumber.ea() <= 0)
            {
                throw new ArgumentException(iEb.i(-612649617), iEb.i(-612650174));
            }
            tbsGenerator.m(new nlb(serialNumber));
        }

        public void SetIssuerName(bqb issuer)
        {
            tbsGenerator.o(issuer);
        }

        public void SetNotBefore(DateTime date)
        {
            tbsGenerator.s(new Npb(date));
        }

        public void SetNotAfter(DateTime date)
        {
            tbsGenerator.t(new Npb(date));
        }

        public void SetSubjectName(bqb subject)
        {
            tbsGenerator.p(subject);
        }

        public void SetPublicKey(bub publicKey)
        {
            tbsGenerator.w(ADb.a(publicKey));
        }

        public void SetSignatureAlgorithm(string algorithm)
        {
            signatureAlgorithm = algorithm;
            // Any failure while resolving the name becomes an ArgumentException whose message ends
            // with the rejected name. The identifier is built and stored only after resolution
            // succeeds.
            try
            {
                signatureOid = MDb.e(algorithm);
            }
            catch (Exception)
            {
                throw new ArgumentException(iEb.i(-612650305) + algorithm);
            }
            signatureAlgorithmId = MDb.f(signatureOid, algorithm);
            tbsGenerator.n(signatureAlgorithmId);
        }

        public void SetSubjectUniqueId(bool[] uniqueId)
        {
            tbsGenerator.v(ToBitString(uniqueId));
        }

        public void SetIssuerUniqueId(bool[] uniqueId)
        {
            tbsGenerator.u(ToBitString(uniqueId));
        }

        private Cjb ToBitString(bool[] bits)
        {
            // Bits are packed most significant first and the byte count is rounded up. For 10 bits
            // the array has 2 bytes, bits 8 and 9 go to bit positions 7 and 6 of the second byte,
            // and num is 2, so 6 padding bits are declared.
            byte[] array = new byte[(bits.Length + 7) / 8];
            for (int i = 0; i != bits.Length; i++)
            {
                if (bits[i])
                {
                    array[i / 8] |= (byte)(1 << 7 - i % 8);
                }
            }
            int num = bits.Length % 8;
            // When the length is a multiple of 8, including an empty array, no padding count is
            // passed.
            return (num != 0) ? new Cjb(array, 8 - num) : new Cjb(array);
        }

        public void AddExtension(string oid, bool critical, lib value)
        {
            extensionGenerator.d(new Ilb(oid), critical, value);
        }

        public void AddExtension(Ilb oid, bool critical, lib value)
        {
            extensionGenerator.d(oid, critical, value);
        }

        public void AddExtension(string oid, bool critical, byte[] value)
        {
            extensionGenerator.d(new Ilb(oid), critical, new Oib(value));
        }

        public void AddExtension(Ilb oid, bool critical, byte[] value)
        {
            extensionGenerator.d(oid, critical, new Oib(value));
        }

        public void CopyAndAddExtension(string oid, bool critical, EDb certificate)
        {
            CopyAndAddExtension(new Ilb(oid), critical, certificate);
        }

        public void CopyAndAddExtension(Ilb oid, bool critical, EDb certificate)
        {
            uib extensionValue = certificate.gAb1RId(oid);
            if (extensionValue == null)
            {
                // A missing extension stops here with xBb, before any parsing is tried.
                throw new xBb(iEb.i(-612713339) + oid + iEb.i(-612650346));
            }
            try
            {
                lib value = mDb.a(extensionValue);
                AddExtension(oid, critical, value);
            }
            catch (Exception ex)
            {
                // Parse failures and failures while adding are both rethrown as xBb, keeping the
                // message and the inner exception.
                throw new xBb(ex.Message, ex);
            }
        }

        public EDb Generate(bub privateKey)
        {
            return Generate(privateKey, null);
        }

        public EDb Generate(bub privateKey, OBb random)
        {
            // The structure is built at this point, so every extension added before this call is
            // included.
            Mpb tbsCertificate = GenerateTbsCertificate();
            byte[] signature;
            try
            {
                signature = MDb.h(signatureOid, signatureAlgorithm, privateKey, random, tbsCertificate);
            }
            catch (Exception ex)
            {
                throw new uBb(iEb.i(-612649853), ex);
            }
            // Signing errors of any type become uBb. Here only xBb is caught, so any other
            // exception from CreateCertificate propagates unchanged.
            try
            {
                return CreateCertificate(tbsCertificate, signature);
            }
            catch (xBb ex2)
            {
                throw new uBb(iEb.i(-612649755), ex2);
            }
        }

        private Mpb GenerateTbsCertificate()
        {
            // Extensions are attached only when f() returns false; otherwise the builder gets no
            // extension value.
            if (!extensionGenerator.f())
            {
                tbsGenerator.x(extensionGenerator.g());
            }
            return tbsGenerator.y();
        }

        private EDb CreateCertificate(Mpb tbsCertificate, byte[] signature)
        {
            // The signatureAlgorithmId that SetSignatureAlgorithm put into the structure is
            // repeated in the outer wrapper, next to the signature bit string.
            return new EDb(new Vpb(tbsCertificate, signatureAlgorithmId, new Cjb(signature)));
        }

        public IEnumerable SignatureAlgorithmNames()
        {
            return MDb.g();
        }
    }
}
