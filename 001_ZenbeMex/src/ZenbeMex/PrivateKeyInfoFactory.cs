/*
 * Converts a private key object into an lFr structure by testing the key's runtime type in a fixed
 * order. The first branch that matches pairs an algorithm identifier (pFr) with that key's encoded
 * private value and, on most paths, the caller's attributes. If a key matches more than one tested
 * type, the earliest branch wins. A key that matches no branch raises ArgumentException. The
 * decrypt overloads work the other way: they build a cipher and its parameters from the encrypted
 * info's algorithm and a password, then parse the decrypted bytes back into lFr.
 */
namespace ZenbeMex
{
    internal static class PrivateKeyInfoFactory
    {
        public static lFr CreatePrivateKeyInfo(oFf key)
        {
            return CreatePrivateKeyInfo(key, null);
        }
        public static lFr CreatePrivateKeyInfo(oFf key, MCX attributes)
        {
            if (key == null)
            {
                throw new System.ArgumentNullException(YFP.O(-744874364));
            }
            // Any key whose v() returns false is rejected here, before any type test runs.
            if (!key.v())
            {
                throw new System.ArgumentException(YFP.O(-744874353), YFP.O(-744874402));
            }
            xFZ elGamalKey = key as xFZ;
            if (elGamalKey != null)
            {
                lFZ elGamalParameters = ((zFZ)elGamalKey).v();
                // The two parameter values t() and n() become the algorithm parameters, and the
                // private value v() is wrapped separately in QC1.
                eFr parameters = new eFr(elGamalParameters.t(), elGamalParameters.n());
                return new lFr(new pFr(NFr.e, (WC9)parameters), (WC9)new QC1(elGamalKey.v()), attributes);
            }
            IFZ dsaKey = key as IFZ;
            if (dsaKey != null)
            {
                KFZ dsaParameters = ((MFZ)dsaKey).v();
                tFm parameters = new tFm(dsaParameters.n(), dsaParameters.B(), dsaParameters.b());
                return new lFr(new pFr(QFg.C, (WC9)parameters), (WC9)new QC1(dsaKey.v()), attributes);
            }
            mFZ gostKey = key as mFZ;
            if (gostKey != null)
            {
                bFZ gostParameters = gostKey.c();
                XFr parameters = new XFr(gostParameters.u(), gostParameters.e(), gostParameters.T());
                // Unlike the earlier branches, the identifier's first argument comes from the
                // key's own t() rather than from a fixed static field.
                return new lFr(new pFr(gostKey.t(), (WC9)parameters), (WC9)new QC1(gostKey.v()), attributes);
            }
            aF5 rsaKey = key as aF5;
            if (rsaKey != null)
            {
                pFr algorithm = new pFr(zFr.v, (WC9)BF3.d);
                kFr rsaPrivateKey;
                // HF5 is checked inside the aF5 branch. A key of that type supplies all eight
                // fields, while any other aF5 key offers only B() and b().
                HF5 rsaCrtKey = key as HF5;
                if (rsaCrtKey != null)
                {
                    rsaPrivateKey = new kFr(rsaCrtKey.B(), rsaCrtKey.b(), ((aF5)rsaCrtKey).b(), rsaCrtKey.m(), rsaCrtKey.O(), rsaCrtKey.u(), rsaCrtKey.g(), rsaCrtKey.N());
                }
                else
                {
                    // The six fields that a plain aF5 key does not supply are all set to TFq.B.
                    rsaPrivateKey = new kFr(rsaKey.B(), TFq.B, rsaKey.b(), TFq.B, TFq.B, TFq.B, TFq.B, TFq.B);
                }
                return new lFr(algorithm, (WC9)rsaPrivateKey, attributes);
            }
            sFZ ecKey = key as sFZ;
            if (ecKey != null)
            {
                // Builds the public encoding from the private key through cFk.B, passing false to
                // rFqiFP. Both non-jFZ paths below embed it in JFr.
                LCX publicKey = new LCX(cFk.B(ecKey).v().rFqiFP(false));
                XFZ domainParameters = ecKey.n();
                jFZ gostEcParameters = domainParameters as jFZ;
                if (gostEcParameters != null)
                {
                    RC1 gostParameters = new RC1(gostEcParameters.t(), gostEcParameters.n(), gostEcParameters.B());
                    // Example: a Y3() above 256 selects oFr.m and a 64-byte buffer. A value of
                    // exactly 256 or less selects oFr.b and 32 bytes.
                    bool isLongKey = ecKey.v().Y3() > 256;
                    mF3 algorithmId = isLongKey ? oFr.m : oFr.b;
                    int keySize = isLongKey ? 64 : 32;
                    byte[] keyBytes = new byte[keySize];
                    // Fills keyBytes with the value's UK() bytes in reverse order, padded or
                    // trimmed to keySize as WriteReversed does.
                    WriteReversed(keyBytes, keySize, 0, ecKey.v());
                    return new lFr(new pFr(algorithmId, (WC9)gostParameters), (WC9)new HCX(keyBytes));
                }
                // This count comes from the domain parameters' e() and is passed to whichever JFr
                // constructor runs below.
                int orderBitLength = domainParameters.e().Y3();
                pFr algorithm;
                JFr ecPrivateKey;
                // The comparison of t() with a fixed string picks the path that builds parameters
                // from the key's own B() with wC1.K. Any other value uses the domain's curve
                // parameters.
                if (ecKey.t() == YFP.O(-744814266))
                {
                    if (ecKey.B() == null)
                    {
                        throw new System.NotImplementedException(YFP.O(-744874431));
                    }
                    RC1 gostParameters = new RC1(ecKey.B(), wC1.K);
                    algorithm = new pFr(wC1.Y, (WC9)gostParameters);
                    // On this path JFr receives null parameters, and gostParameters travel in the
                    // algorithm identifier instead.
                    ecPrivateKey = new JFr(orderBitLength, ecKey.v(), publicKey, (WC9)null);
                }
                else
                {
                    // The same curveParameters object is placed both inside JFr and in the
                    // algorithm identifier.
                    pFg curveParameters = domainParameters.XFZiFI();
                    ecPrivateKey = new JFr(orderBitLength, ecKey.v(), publicKey, (WC9)curveParameters);
                    algorithm = new pFr(QFg.g, (WC9)curveParameters);
                }
                return new lFr(algorithm, (WC9)ecPrivateKey, attributes);
            }
            qFZ littleEndianKey = key as qFZ;
            if (littleEndianKey != null)
            {
                // As in the sFZ branch, t() is required to build the parameters, so a null t()
                // throws NotImplementedException.
                if (littleEndianKey.t() == null)
                {
                    throw new System.NotImplementedException(YFP.O(-744874431));
                }
                byte[] keyBytes = xFt.i3<byte>(littleEndianKey.v().XK());
                RC1 gostParameters = new RC1(littleEndianKey.t(), wC1.K, (mF3)null);
                return new lFr(new pFr(wC1.N, (WC9)gostParameters), (WC9)new HCX(keyBytes), attributes);
            }
            ZF5 x25519Key = key as ZF5;
            if (x25519Key != null)
            {
                // Each of these four branches wraps the key's raw bytes in HCX. Each passes a
                // fourth argument from B().t() or b().t() in the position where the later branches
                // pass a null byte[].
                return new lFr(new pFr(jF3.c), (WC9)new HCX(x25519Key.n()), attributes, x25519Key.B().t());
            }
            oF5 x448Key = key as oF5;
            if (x448Key != null)
            {
                return new lFr(new pFr(jF3.v), (WC9)new HCX(x448Key.n()), attributes, x448Key.B().t());
            }
            aFZ ed25519Key = key as aFZ;
            if (ed25519Key != null)
            {
                return new lFr(new pFr(jF3.n), (WC9)new HCX(ed25519Key.B()), attributes, ed25519Key.b().t());
            }
            LFZ ed448Key = key as LFZ;
            if (ed448Key != null)
            {
                return new lFr(new pFr(jF3.t), (WC9)new HCX(ed448Key.B()), attributes, ed448Key.b().t());
            }
            mF5 mlDsaKey = key as mF5;
            if (mlDsaKey != null)
            {
                // The algorithm identifier comes from the key's own v().M(). The shape of the
                // private value is chosen by EncodeMlDsaPrivateKey.
                pFr algorithm = new pFr(mlDsaKey.v().M());
                WC9 privateKey = EncodeMlDsaPrivateKey(mlDsaKey);
                return new lFr(algorithm, privateKey, attributes, (byte[])null);
            }
            YF5 mlKemKey = key as YF5;
            if (mlKemKey != null)
            {
                pFr algorithm = new pFr(mlKemKey.v().u());
                WC9 privateKey = EncodeMlKemPrivateKey(mlKemKey);
                return new lFr(algorithm, privateKey, attributes, (byte[])null);
            }
            qF5 slhDsaKey = key as qF5;
            if (slhDsaKey != null)
            {
                // This branch uses the static lFr.B factory instead of the constructor, with the
                // key's t() bytes and a null last argument.
                return lFr.B(new pFr(slhDsaKey.v().a()), new HCX(slhDsaKey.t()), attributes, null);
            }
            // Reached only when no branch matched, and the message includes EFD.N(key).
            throw new System.ArgumentException(YFP.O(-744874451) + EFD.N(key));
        }
        public static lFr DecryptPrivateKeyInfo(char[] password, jFr encryptedInfo)
        {
            return DecryptPrivateKeyInfo(password, false, encryptedInfo);
        }
        public static lFr DecryptPrivateKeyInfo(char[] password, bool wrongPkcs12Zero, jFr encryptedInfo)
        {
            // The same pFr drives both the cipher lookup in EFx.X and the parameter derivation in
            // EFx.K.
            pFr algorithm = encryptedInfo.b();
            JFf cipher = EFx.X(algorithm) as JFf;
            // Anything other than a JFf, including null, throws with the algorithm's text appended
            // to the message.
            if (cipher == null)
            {
                throw new System.Exception(YFP.O(-744876556) + algorithm.pFriFb());
            }
            // The wrongPkcs12Zero flag is passed unchanged into the parameter derivation.
            PFe cipherParameters = EFx.K(algorithm, password, wrongPkcs12Zero);
            // The cipher is initialised with false and the derived parameters before JFfiFO
            // processes the encrypted bytes from m().
            cipher.JFfiFv(false, cipherParameters);
            return lFr.b(cipher.JFfiFO(encryptedInfo.m()));
        }
        /// <summary>
        /// Copies the trailing length bytes of value.UK() into output in reverse order,
        /// left-padding with zeros when UK() is shorter. Example: with length 4, UK() = {1, 2}
        /// becomes {0, 0, 1, 2}, and output receives {2, 1, 0, 0}. A 5-byte UK() copies bytes 4
        /// down to 1 and drops byte 0.
        /// </summary>
        private static void WriteReversed(byte[] output, int length, int offset, TFq value)
        {
            byte[] bytes = value.UK();
            if (bytes.Length < length)
            {
                byte[] padded = new byte[length];
                System.Array.Copy(bytes, 0, padded, padded.Length - bytes.Length, bytes.Length);
                bytes = padded;
            }
            for (int i = 0; i != length; i++)
            {
                output[offset + i] = bytes[bytes.Length - 1 - i];
            }
        }
        /// <summary>
        /// Chooses the encoding by key.I(). ExpandedKey gives N() in an HCX, and SeedOnly wraps M()
        /// in an oCX with false and 0. Both, or any unlisted value, gives a kCX of M() followed by
        /// N().
        /// </summary>
        private static WC9 EncodeMlDsaPrivateKey(mF5 key)
        {
            switch (key.I())
            {
                case mF5.atr.ExpandedKey:
                    return new HCX(key.N());
                case mF5.atr.SeedOnly:
                    return new oCX(false, 0, (WC9)new HCX(key.M()));
                case mF5.atr.Both:
                default:
                    return new kCX((WC9)new HCX(key.M()), (WC9)new HCX(key.N()));
            }
        }
        /// <summary>
        /// Mirrors EncodeMlDsaPrivateKey, with N() as the SeedOnly value and g() as the ExpandedKey
        /// value.
        /// </summary>
        private static WC9 EncodeMlKemPrivateKey(YF5 key)
        {
            switch (key.T())
            {
                case YF5.ani.ExpandedKey:
                    return new HCX(key.g());
                case YF5.ani.SeedOnly:
                    return new oCX(false, 0, (WC9)new HCX(key.N()));
                case YF5.ani.Both:
                default:
                    return new kCX((WC9)new HCX(key.N()), (WC9)new HCX(key.g()));
            }
        }
    }
}
