/// <summary>
/// Pairs an algorithm identifier with optional parameters and converts between that pair and an
/// encoded sequence. GetInstance returns an existing instance as is, parses an ElementSet, and
/// throws ArgumentException naming the value's type for anything else, null included. GetIdentity
/// writes the algorithm first and then the parameters into a DerSequence.
/// </summary>
internal sealed class AlgorithmIdentifier3 : SerializableBase
{
    private readonly MatrixNode algorithm;
    private readonly AlertData parameters;
    private AlgorithmIdentifier3(ElementSet sequence)
    {
        algorithm = MatrixNode.Wrap(sequence[0]);
        // A one-element sequence leaves parameters null, and any elements after the second are
        // ignored.
        parameters = sequence.Count() <= 1 ? null : AlertData.bpad(sequence[1]);
    }

    public AlgorithmIdentifier3(MatrixNode algorithm, AlertData parameters)
    {
        this.algorithm = algorithm;
        this.parameters = parameters;
    }

    public static AlgorithmIdentifier3 GetInstance(System.Object value)
    {
        if (value is AlgorithmIdentifier3)
        {
            return (AlgorithmIdentifier3)value;
        }
        else if (value is ElementSet)
        {
            return new AlgorithmIdentifier3((ElementSet)value);
        }

        throw new System.ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188233116));
    }

    public MatrixNode GetAlgorithm()
    {
        return algorithm;
    }

    public AlertData GetParameters()
    {
        return parameters;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection elements = new ElementCollection(algorithm);
        elements.xha(parameters);
        return new DerSequence(elements);
    }
}
