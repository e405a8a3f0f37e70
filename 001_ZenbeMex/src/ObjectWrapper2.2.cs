/*
 * Wraps one inner IValueReader picked at construction and forwards GetValue and Decode to it
 * unchanged. Overloads taking a ContentItem2 pass on its parameters as ICipherParameters, and
 * CertificateChain overloads pass on its certificate and intermediate, so every path ends in one
 * of two constructors. A plain name goes through CodecRegistry.CreateEncoder, while a ResourceKey2
 * is matched against known algorithms.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ObjectWrapper2 : IValueReader
{
    private string algorithmName;

    private IValueReader inner;

    public ObjectWrapper2(string d, ContentItem2 e)
        : this(d, (ICipherParameters)e.GetParameters())
    {
    }

    public ObjectWrapper2(string d, ICipherParameters e)
    {
        algorithmName = d;
        inner = CodecRegistry.CreateEncoder(d, e);
    }

    public ObjectWrapper2(ResourceKey2 d, ContentItem2 e)
        : this(d, (NodeBase2)null, (ICipherParameters)e.GetParameters())
    {
    }

    public ObjectWrapper2(ResourceKey2 d, ICipherParameters e)
        : this(d, (NodeBase2)null, e)
    {
    }

    public ObjectWrapper2(CertificateChain d, ContentItem2 e)
        : this(d.GetCertificate(), d.GetIntermediate(), (ICipherParameters)e.GetParameters())
    {
    }

    public ObjectWrapper2(ResourceKey2 d, NodeBase2 e, ContentItem2 x)
        : this(d, e, (ICipherParameters)x.GetParameters())
    {
    }

    public ObjectWrapper2(CertificateChain d, ICipherParameters e)
        : this(d.GetCertificate(), d.GetIntermediate(), e)
    {
    }

    /// <summary>
    /// For a composite key the node is read as a pair. When the pair's second certificate matches
    /// the wrapped algorithm, its intermediate is unwrapped and that certificate is paired with the
    /// first instead. The evaluator's result must be an IValueReader, or the cast throws.
    /// </summary>
    public ObjectWrapper2(ResourceKey2 d, NodeBase2 e, ICipherParameters x)
    {
        algorithmName = d.GetName();
        if (d.Matches(Algorithms.CompositeAlgorithm))
        {
            ExpressionPair val = ExpressionPair.FromObject(e);
            CertificateChain obj = (val.GetSecond().GetCertificate().Matches(Algorithms.WrappedAlgorithm) ? CertificateChain.Wrap(val.GetSecond().GetIntermediate()) : null);
            IEvaluator val2 = ((obj == null) ? new BinaryExpression2(val.GetFirst().GetCertificate(), val.GetSecond().GetCertificate()) : new BinaryExpression2(val.GetFirst().GetCertificate(), obj.GetCertificate()));
            inner = (IValueReader)val2.Evaluate(true, x);
        }
        else if (d.Matches(Algorithms.DirectAlgorithm))
        {
            inner = new EmptyReader(true, x);
        }
        else
        {
            // Any other key throws, with the key's name appended to the looked-up message.
            string blia = StringTable2.Lookup(-2077756969);
            object obj2 = d.GetName();
            throw new System.ArgumentException(blia + obj2);
        }
    }

    public object GetValue()
    {
        return inner.GetValue();
    }

    public IChunkReader Decode(byte[] d)
    {
        return inner.Decode(d);
    }
}
