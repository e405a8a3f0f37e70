/// <summary>
/// Wraps an encodable sequence of three elements, converting each one with
/// V3Certificate.GetInstance. GetContent re-encodes the three elements as a DerSequence in the same
/// order. FromObject returns an existing instance as is and builds a new one only from an
/// EncodableSequence.
/// </summary>
internal sealed class TernaryExpression : AsnEncodable
{
    private readonly V3Certificate firstOperand;
    private readonly V3Certificate secondOperand;
    private readonly V3Certificate thirdOperand;

    private TernaryExpression(EncodableSequence sequence) : base()
    {
        // The sequence must have at least three elements. Only indexes 0 to 2 are read, so any
        // elements after the third are dropped.
        firstOperand = V3Certificate.GetInstance(sequence[0]);
        secondOperand = V3Certificate.GetInstance(sequence[1]);
        thirdOperand = V3Certificate.GetInstance(sequence[2]);
    }

    public static TernaryExpression FromObject(object obj)
    {
        if (obj is TernaryExpression)
        {
            return (TernaryExpression)obj;
        }

        if (obj is EncodableSequence)
        {
            return new TernaryExpression((EncodableSequence)obj);
        }

        // Any object that is neither type is rejected, and the message names its runtime type.
        throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    public V3Certificate GetFirstOperand()
    {
        return firstOperand;
    }

    public V3Certificate GetSecondOperand()
    {
        return secondOperand;
    }

    public V3Certificate GetThirdOperand()
    {
        return thirdOperand;
    }

    public override PdfObject GetContent()
    {
        // A new DerSequence is built from the stored operands on every call. The order matches the
        // order in which the constructor read them.
        return new DerSequence(new AsnEncodable[] { firstOperand, secondOperand, thirdOperand });
    }
}
