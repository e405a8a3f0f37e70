/*
 * Holds an algorithm key and an optional parameters node. It is built either from an argument list
 * of one or two items, with parameters taken from the second item, or directly from the two
 * values. ToNode writes them back as a ValueCollection2 with one or two items, matching that list
 * shape. Wrap returns existing wrappers unchanged and parses anything else. The preset fields
 * expose fixed algorithm ids.
 */
using System;

internal sealed class OperationWrapper : NodeBase2
{
    private readonly ResourceKey2 _algorithm;
    private readonly NodeBase2 _parameters;

    [Obsolete("Use 'GetInstance' instead")]
    public OperationWrapper(ArgumentList arguments)
    {
        // Lists with zero or more than two items are rejected, and the message includes the count.
        int count = arguments.Count;
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077959221));

        _algorithm = ResourceKey2.GetInstance((object) arguments[0]);
        if (arguments.Count > 1)
            _parameters = arguments[1];
    }

    public OperationWrapper(ResourceKey2 algorithm, NodeBase2 parameters)
    {
        _algorithm = algorithm ?? throw new ArgumentNullException(StringTable2.Lookup(-2077959232));
        _parameters = parameters;
    }

    public static readonly ResourceKey2 FirstPreset = Algorithms.FirstId;
    public static readonly ResourceKey2 SecondPreset = Algorithms.SecondId;
    public static readonly ResourceKey2 ThirdPreset = Algorithms.ThirdId;
    public static readonly ResourceKey2 FourthPreset = BoolKinds.DefaultId;
    public static readonly ResourceKey2 FifthPreset = Algorithms.FourthId;
    public static readonly ResourceKey2 SixthPreset = Algorithms.FifthId;

    /// <summary>
    /// Null in gives null out, and an existing OperationWrapper is returned as the same instance.
    /// </summary>
    public static OperationWrapper Wrap(object value)
    {
        if (value == null)
            return null;

        OperationWrapper wrapper = value as OperationWrapper;
        if (wrapper != null)
            return wrapper;

        return new OperationWrapper(ArgumentList.GetInstance(value));
    }

    public static OperationWrapper CreateFromSource(SourceStream source, bool isExplicit)
    {
        return new OperationWrapper(ArgumentList.GetInstance(source, isExplicit));
    }

    public static OperationWrapper CreateWithFallback(SourceStream source, bool isExplicit)
    {
        return new OperationWrapper(ArgumentList.GetFallbackInstance(source, isExplicit));
    }

    public ResourceKey2 GetFirstOperand()
    {
        return _algorithm;
    }

    public AsnObject GetSecondOperand()
    {
        return _parameters?.ToNode();
    }

    /// <summary>
    /// Parameters are written only when present, so a wrapper built without them produces a
    /// one-item collection.
    /// </summary>
    public override AsnObject ToNode()
    {
        if (_parameters != null)
            return new ValueCollection2(_algorithm, _parameters);

        return new ValueCollection2(_algorithm);
    }
}
