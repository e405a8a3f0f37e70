/*
 * Builds an LCb from a stored object, either plainly or encrypted with a cipher name, password and
 * random source. Which path is used depends on the constructor called: BAb1RIa takes the encrypted
 * path only when a cipher name was given. The plain path dispatches on the runtime type. It
 * unwraps aub, passes LCb through unchanged, delegates to another BAb, or pairs a type label with
 * encoded bytes. Both paths send keys whose b() is true through EncodePrivateKey. An IOException
 * from either path comes out of BAb1RIa wrapped in JCb.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;

namespace ZenbeMex
{
    internal sealed class PemObjectGenerator : BAb
    {
        private object source;
        private string algorithm;
        private char[] password;
        private OBb random;

        public PemObjectGenerator(object obj)
        {
            this.source = obj;
        }

        public PemObjectGenerator(object obj, string cipherName, char[] password, OBb random)
        {
            this.source = obj;
            this.algorithm = cipherName;
            this.password = password;
            this.random = random;
        }

        private LCb CreatePemObject(object obj)
        {
            // The parameter is tested and dispatched on here, so unwrapped objects are handled
            // like any other.
            if (obj == null)
                throw new ArgumentNullException(iEb.i(-612994793));
            // Unwrapping recurses, so nested aub wrappers are peeled off until a non-aub value is
            // reached.
            if (obj is aub)
                return this.CreatePemObject(((aub)obj).d());
            if (obj is LCb)
                return (LCb)obj;
            if (obj is BAb)
                return ((BAb)obj).BAb1RIa();
            string type;
            byte[] encoding;
            if (obj is EDb)
            {
                type = iEb.i(-612687305);
                try
                {
                    encoding = ((EDb)obj).EDb1RIv();
                }
                catch (uBb ex)
                {
                    // The specific exception is turned into an IOException carrying its text, and
                    // BAb1RIa later wraps that in JCb.
                    throw new IOException(iEb.i(-612687335) + ex.ToString());
                }
            }
            else if (obj is HDb)
            {
                type = iEb.i(-612687356);
                try
                {
                    encoding = ((HDb)obj).HDb1RIf();
                }
                catch (yBb ex)
                {
                    throw new IOException(iEb.i(-612687335) + ex.ToString());
                }
            }
            else if (obj is bub)
            {
                bub key = (bub)obj;
                // b() picks the encoding. When it is true, EncodePrivateKey supplies the label
                // prefix; when false, the key is encoded with ADb.
                if (key.b())
                {
                    string keyType;
                    encoding = this.EncodePrivateKey(key, out keyType);
                    type = keyType + iEb.i(-612687243);
                }
                else
                {
                    type = iEb.i(-612687258);
                    encoding = ADb.a(key).b();
                }
            }
            else if (obj is nDb)
            {
                type = iEb.i(-612687287);
                encoding = ((nDb)obj).nDb1RIo();
            }
            else if (obj is NAb)
            {
                type = iEb.i(-612687435);
                encoding = ((NAb)obj).a();
            }
            else if (obj is hkb)
            {
                type = iEb.i(-612992438);
                encoding = ((hkb)obj).a();
            }
            else
            {
                // Any type not matched above is rejected with JCb, and the message names the
                // actual runtime type.
                throw new JCb(iEb.i(-612687457) + obj.GetType().FullName);
            }
            return new LCb(type, encoding);
        }

        private LCb CreatePemObject(object obj, string cipherName, char[] password, OBb random)
        {
            if (obj == null)
                throw new ArgumentNullException(iEb.i(-612687375));
            if (cipherName == null)
                throw new ArgumentNullException(iEb.i(-612687382));
            if (password == null)
                throw new ArgumentNullException(iEb.i(-612687385));
            // The cast to object forces a reference null check, so any == operator that OBb
            // defines is bypassed.
            if ((object)random == null)
                throw new ArgumentNullException(iEb.i(-612687408));
            if (obj is aub)
                return this.CreatePemObject(((aub)obj).d(), cipherName, password, random);
            string type = null;
            byte[] keyData = null;
            if (obj is bub)
            {
                bub key = (bub)obj;
                if (key.b())
                {
                    string keyType;
                    keyData = this.EncodePrivateKey(key, out keyType);
                    type = keyType + iEb.i(-612687243);
                }
            }
            // Only a bub whose b() is true can be encrypted. Anything else falls through with type
            // still null and is rejected.
            if (type == null || keyData == null)
                throw new JCb(iEb.i(-612687457) + obj.GetType().FullName);
            // Upper-casing with the invariant culture keeps the name comparison the same on every
            // system culture. The alias check that follows replaces one accepted spelling with
            // another.
            string upper = cipherName.ToUpper(CultureInfo.InvariantCulture);
            if (upper == iEb.i(-612726356))
                upper = iEb.i(-612687411);
            // The IV length depends only on the name prefix: 16 bytes when it matches, 8 bytes
            // otherwise.
            int ivLength = upper.StartsWith(iEb.i(-612687554)) ? 16 : 8;
            byte[] iv = new byte[ivLength];
            random.NextBytes(iv);
            byte[] encryptedData = GAb.b(true, keyData, password, upper, iv);
            IList headers = TCb.g(2);
            headers.Add(new KCb(iEb.i(-612687573), iEb.i(-612687589)));
            // The second header joins the normalized cipher name, a separator string and the IV
            // encoded by CCb.b. The IV has to be recorded here because it is generated at random
            // on every call.
            headers.Add(new KCb(iEb.i(-612687603), upper + iEb.i(-612981379) + CCb.b(iv)));
            return new LCb(type, headers, encryptedData);
        }

        private byte[] EncodePrivateKey(bub key, out string type)
        {
            bob info = SAb.a(key);
            Ilb algorithmId = info.e().Qnb1RIf();
            // For this algorithm id the bytes are built by hand rather than taken from info. The
            // sequence is 0, parameters f, h and i, then the derived y, then x. Anything reading
            // these bytes depends on that order.
            if (algorithmId.Equals(rqb.Q))
            {
                type = iEb.i(-612726159);
                Yob parameters = Yob.e(info.e().g());
                Hzb x = ((qxb)key).b();
                // y is not stored on the key. It is computed from x with parameters.i().xa, using
                // parameters.f().
                Hzb y = parameters.i().xa(x, parameters.f());
                lib[] sequence = new lib[6];
                sequence[0] = new nlb(0);
                sequence[1] = new nlb(parameters.f());
                sequence[2] = new nlb(parameters.h());
                sequence[3] = new nlb(parameters.i());
                sequence[4] = new nlb(y);
                sequence[5] = new nlb(x);
                return new Uib(sequence).a();
            }
            if (algorithmId.Equals(aob.a))
                type = iEb.i(-612726265);
            else if (algorithmId.Equals(plb.d) || algorithmId.Equals(rqb.g))
                type = iEb.i(-612672862);
            else
                throw new ArgumentException(iEb.i(-612687494) + key.GetType().FullName, iEb.i(-612687532));
            // Every other accepted algorithm returns the encoding taken from info.f().
            return info.f().a();
        }

        public LCb BAb1RIa()
        {
            try
            {
                if (this.algorithm != null)
                    return this.CreatePemObject(this.source, this.algorithm, this.password, this.random);
                return this.CreatePemObject(this.source);
            }
            catch (IOException ex)
            {
                // The IOException is kept as the inner exception, so its message and stack stay
                // available.
                throw new JCb(iEb.i(-612687551), (Exception)ex);
            }
        }
    }
}
