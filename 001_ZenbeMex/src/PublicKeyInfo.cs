/// <summary>
/// Pairs a curve key with an optional parameters blob and a field-type algorithm identifier, and
/// encodes them as a DER sequence. It is built either from an existing CurveContext, whose field
/// type picks the prime-field or binary-field identifier, or by parsing ASN.1 parts. When parsing,
/// the key data's algorithm chooses between building an EcPublicKey and a BinaryCurveKey.
/// ToAsn1Object writes the key's first and second values, followed by the parameters when they are
/// set.
/// </summary>
internal sealed class PublicKeyInfo : Asn1Encodable
{
    private readonly CurveContext key;
    private readonly Blob parameters;
    private readonly AlgorithmIdentifier2 algorithm;

    /// <summary>
    /// With no parameters, ToAsn1Object writes a two-element sequence.
    /// </summary>
    public PublicKeyInfo(CurveContext curve)
        : this(curve, (Blob)null) { }

    public PublicKeyInfo(CurveContext curve, byte[] encodedParameters)
        : this(curve, Blob.GetInstance(encodedParameters)) { }

    public PublicKeyInfo(CurveContext curve, Blob keyParameters)
    {
        // A null curve throws ArgumentNullException before any other field is set.
        key = curve ?? throw new System.ArgumentNullException(StringTable.GetString(1246075770));
        parameters = keyParameters;
        // The field type decides the algorithm identifier; a field type that is neither prime nor
        // binary throws ArgumentException.
        IValueSource fieldType = curve.GetFieldType();
        if (AlgorithmRegistry2.IsPrimeField(fieldType)) { algorithm = AlgorithmIds.PrimeField; }
        else if (AlgorithmRegistry2.IsBinaryField(fieldType)) { algorithm = AlgorithmIds.BinaryField; }
        else { throw new System.ArgumentException(StringTable.GetString(1246075767)); }
    }

    /// <summary>
    /// keyData and curveValues must not be null. The first two entries of curveValues are octet
    /// strings that become the curve's two numbers. A third element is kept as the parameters only
    /// when the count is exactly three.
    /// </summary>
    public PublicKeyInfo(KeyData keyData, BigNumber first, BigNumber second, Asn1Sequence curveValues)
    {
        if (keyData == null) throw new System.ArgumentNullException(StringTable.GetString(1246075713));
        if (curveValues == null) throw new System.ArgumentNullException(StringTable.GetString(1246075710));
        algorithm = keyData.GetAlgorithm();
        if (AlgorithmIds.PrimeField.Matches(algorithm))
        {
            // Prime field: the key data's parameters give one number, which is passed along with
            // the two curve values, first and second.
            BigNumber value = AlgorithmId.GetInstance(keyData.GetParameters()).GetValue();
            BigNumber value2 = new BigNumber(1, Asn1Converter.GetInstance(curveValues[0]).GetOctets());
            BigNumber value3 = new BigNumber(1, Asn1Converter.GetInstance(curveValues[1]).GetOctets());
            key = new EcPublicKey(value, value2, value3, first, second);
        }
        else
        {
            if (!AlgorithmIds.BinaryField.Matches(algorithm))
            {
                throw new System.ArgumentException(StringTable.GetString(1246075767));
            }
            // Binary field: the parameters form a sequence of the degree m, the basis type and the
            // basis data.
            Asn1Sequence fieldParameters = Asn1Sequence.GetInstance(keyData.GetParameters());
            int m = AlgorithmId.GetInstance(fieldParameters[0]).GetIntValue();
            AlgorithmIdentifier2 basisType = AlgorithmIdentifier2.GetInstance(fieldParameters[1]);
            int k1;
            int k2;
            int k3;
            // A trinomial basis carries one integer, so k2 and k3 stay zero. A pentanomial basis
            // carries a nested sequence of three. Any other basis throws ArgumentException.
            if (AlgorithmIds.TrinomialBasis.Matches(basisType))
            {
                k1 = AlgorithmId.GetInstance(fieldParameters[2]).GetIntValue();
                k2 = 0;
                k3 = 0;
            }
            else if (AlgorithmIds.PentanomialBasis.Matches(basisType))
            {
                Asn1Sequence basis = Asn1Sequence.GetInstance(fieldParameters[2]);
                k1 = AlgorithmId.GetInstance(basis[0]).GetIntValue();
                k2 = AlgorithmId.GetInstance(basis[1]).GetIntValue();
                k3 = AlgorithmId.GetInstance(basis[2]).GetIntValue();
            }
            else
            {
                throw new System.ArgumentException(StringTable.GetString(1246075691));
            }
            BigNumber value5 = new BigNumber(1, Asn1Converter.GetInstance(curveValues[0]).GetOctets());
            BigNumber value6 = new BigNumber(1, Asn1Converter.GetInstance(curveValues[1]).GetOctets());
            key = new BinaryCurveKey(m, k1, k2, k3, value5, value6, first, second);
        }
        if (curveValues.Count == 3)
        {
            parameters = Blob.GetInstance(curveValues[2]);
        }
    }

    public CurveContext GetKey()
    {
        return key;
    }

    public byte[] GetEncodedParameters()
    {
        return parameters?.GetBytes();
    }

    public Blob GetKeyParameters()
    {
        return parameters;
    }

    /// <summary>
    /// Writes the key's first and second values, then the parameters when set, matching the
    /// three-entry layout the parsing constructor accepts.
    /// </summary>
    public override Asn1Object ToAsn1Object()
    {
        DerKeyValue firstValue = new DerKeyValue(key.GetFirstValue());
        DerKeyValue secondValue = new DerKeyValue(key.GetSecondValue());
        if (parameters != null)
        {
            return new DerSequence(new Asn1Encodable[] { firstValue, secondValue, parameters });
        }
        return new DerSequence(firstValue, secondValue);
    }
}
