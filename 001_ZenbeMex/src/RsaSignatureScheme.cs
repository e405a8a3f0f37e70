/*
 * Signs and verifies messages using the order, generator and points of the key's domain. SetFlag
 * picks the mode and the key and must be called first. GetTokens returns a signature pair (r, s)
 * and Match checks one. Each of these two methods throws InvalidOperationException when called in
 * the wrong mode.
 */
using System;

internal sealed class RsaSignatureScheme : IMetaStore {
    private bool forSigning;
    private KeyParameters key;
    private RandomSource random;

    public RsaSignatureScheme() {
    }

    public string GetName() {
        return StringTable.GetString(1246144509);
    }

    /// <summary>
    /// In signing mode a KeyWrapper supplies both the random source and the inner key; otherwise
    /// the default source is used. A key of the wrong kind for the mode throws CryptoException.
    /// </summary>
    public void SetFlag(bool forSigning, BinaryItemBase parameters) {
        this.forSigning = forSigning;

        if (forSigning) {
            if (parameters is KeyWrapper wrapper) {
                this.random = wrapper.GetRandom();
                parameters = wrapper.GetParameters();
            } else {
                this.random = SecureRandomProvider.GetDefault();
            }

            if (!(parameters is PrivateKeyParameters)) {
                throw new CryptoException(StringTable.GetString(1246142622));
            }

            this.key = (PrivateKeyParameters)parameters;
        } else {
            if (!(parameters is PublicKeyParameters)) {
                throw new CryptoException(StringTable.GetString(1246142580));
            }

            this.key = (PublicKeyParameters)parameters;
        }
    }

    /// <summary>
    /// Needs SetFlag first: before that the key is null and this call throws.
    /// </summary>
    public BigNumber GetRoot() => this.key.GetDomain().GetOrder();

    public BigNumber[] GetTokens(byte[] message) {
        if (!this.forSigning) {
            throw new InvalidOperationException(StringTable.GetString(1246144490));
        }

        BigNumber order = GetRoot();
        int orderBits = order.BitLength();
        BigNumber hash = new BigNumber(1, message);
        int hashBits = hash.BitLength();

        PrivateKeyParameters privateKey = (PrivateKeyParameters)this.key;

        // A message longer than the order in bits is rejected; with a 256-bit order, a 257-bit
        // hash throws.
        if (hashBits > orderBits) {
            throw new CorruptDataException(StringTable.GetString(1246144456));
        }

        BigNumber r = null;
        BigNumber s = null;

        KeyPair pair;
        // Each pass makes a fresh key pair on the signer's domain and sets r = (x of its public
        // point + hash) mod n. The loop repeats while r is zero because Match rejects any r below
        // one.
        do {
            KeyPairGenerator generator = new KeyPairGenerator();
            generator.Init(new KeyGenerationParameters(privateKey.GetDomain(), this.random));
            pair = generator.Generate();

            BigNumber candidate = ((PublicKeyParameters)pair.GetPublic()).GetPoint().GetFirstChecked().ToBigNumber().Add(hash).Mod(order);
            r = candidate;
        } while (r.SignValue() == 0);

        BigNumber privateValue = privateKey.GetValue();
        // s = (k − r·d) mod n, where k is the fresh private value and d is the signer's.
        s = ((PrivateKeyParameters)pair.GetPrivate()).GetValue().Subtract(r.Multiply(privateValue)).Mod(order);
        return new BigNumber[] { r, s };
    }

    public bool Match(byte[] message, BigNumber r, BigNumber s) {
        if (this.forSigning) {
            throw new InvalidOperationException(StringTable.GetString(1246144428));
        }

        BigNumber order;

        PublicKeyParameters publicKey = (PublicKeyParameters)this.key;

        order = publicKey.GetDomain().GetOrder();

        int orderBits = order.BitLength();
        BigNumber hash = new BigNumber(1, message);
        if (hash.BitLength() > orderBits) {
            throw new CorruptDataException(StringTable.GetString(1246144456));
        }
        // r must lie in [1, n−1] and s in [0, n−1].
        if (r.CompareTo(BigNumber.One) < 0 || r.CompareTo(order) >= 0) {
            return false;
        }
        if (s.CompareTo(BigNumber.Zero) < 0 || s.CompareTo(order) >= 0) {
            return false;
        }

        Operand generatorPoint = publicKey.GetDomain().GetGenerator();
        Operand publicPoint = publicKey.GetPoint();

        // s·G + r·Q = (k − r·d)·G + r·d·G = k·G, so the normalized sum has the x that was used
        // when signing; an empty result is rejected below.
        Operand result = AlgorithmRegistry2.SumOfProducts(generatorPoint, s, publicPoint, r).Normalize();

        if (result.IsEmpty()) {
            return false;
        }

        BigNumber x = result.GetFirstChecked().ToBigNumber();
        // With n = 11, x = 7 and hash 5, signing gave r = 12 mod 11 = 1, and here (1 − 7) mod 11 =
        // 5, which matches.
        return r.Subtract(x).Mod(order).Equals(hash);
    }
}
