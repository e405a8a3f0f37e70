/*
 * Holds an algorithm identifier and optional parameters, and converts to and from a sequence of
 * one or two elements. FromObject passes existing instances through and sends anything else, as do
 * both Create methods, through the sequence constructor. ToAsn1Object writes the same order back:
 * algorithm first, then the parameters.
 */
using System;

internal sealed class AlgorithmParameters : NodeBase2
{
    private readonly ResourceKey2 algorithm;
    private readonly ArgumentList parameters;

    [Obsolete("Use 'GetInstance' instead")]
    public AlgorithmParameters(ArgumentList seq)
    {
        int count = seq.Count;
        // Only one or two elements are accepted; a count of 3 throws, with the count appended to
        // the message.
        if (count < 1 || count > 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077922360));
        }

        algorithm = ResourceKey2.GetInstance(seq[0]);
        // The second element is optional, and parameters stays null without it.
        if (count > 1)
        {
            parameters = ArgumentList.GetInstance(seq[1]);
        }
    }

    public AlgorithmParameters(ResourceKey2 exts)
        : this(exts, null)
    {
    }

    public AlgorithmParameters(ResourceKey2 exts, ArgumentList extValues)
    {
        algorithm = exts ?? throw new ArgumentNullException(StringTable2.Lookup(-2077922363));
        parameters = extValues;
    }

    public static AlgorithmParameters FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        AlgorithmParameters existing = obj as AlgorithmParameters;
        if (existing != null)
        {
            return existing;
        }

        // The ArgumentList overload here is the obsolete sequence constructor, so its one-or-two
        // count check applies.
        return new AlgorithmParameters(ArgumentList.GetInstance(obj));
    }

    public static AlgorithmParameters CreateFromIdentifier(SourceStream obj, bool isExplicit) => new AlgorithmParameters(ArgumentList.GetInstance(obj, isExplicit));

    public static AlgorithmParameters CreateFromTagged(SourceStream obj, bool isExplicit) => new AlgorithmParameters(ArgumentList.GetTaggedInstance(obj, isExplicit));

    public ResourceKey2 GetAlgorithm() => algorithm;

    public ArgumentList GetParameters() => parameters;

    public override AsnObject ToAsn1Object()
    {
        ItemList5 items = new ItemList5(2);
        items.Add(algorithm);
        // Parameters go second, the same position the sequence constructor reads them from.
        items.AddOptional(parameters);

        return new ValueCollection2(items);
    }
}
