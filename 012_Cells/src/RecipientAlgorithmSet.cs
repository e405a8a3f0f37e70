/*
 * Holds two element sets: an optional recipients set and a required algorithms set. They are built
 * either from typed arrays or parsed from an ElementSet. The getters convert each element back to
 * KeyWrapper or ExpressionPair on every call, and GetIdentity writes both sets back out as a
 * DerSequence.
 */
using System;

internal sealed class RecipientAlgorithmSet : SerializableBase
{
    private readonly ElementSet recipients;
    private readonly ElementSet algorithms;

    private RecipientAlgorithmSet(ElementSet sequence)
    {
        int index = 0;
        // With more than one element, the first holds recipients and the next holds algorithms.
        // For example, with two elements recipients come from index 0 and algorithms from index 1;
        // with one element, index 0 is the algorithms.
        if (sequence.Count() > 1)
        {
            this.recipients = ElementSet.FromAsn1Object((Source) (object) sequence[index++], true);
        }
        this.algorithms = ElementSet.FromObject(sequence[index]);
    }

    public RecipientAlgorithmSet(KeyWrapper[] recipients, ExpressionPair[] algorithms)
    {
        if (algorithms == null)
        {
            throw new ArgumentNullException(StringPool.Lookup(-188221627));
        }
        if (recipients != null)
        {
            this.recipients = new DerSequence(recipients);
        }
        this.algorithms = new DerSequence(algorithms);
    }

    /// <summary>
    /// An existing instance is returned as is and an ElementSet is parsed; other objects throw
    /// ArgumentException naming their type.
    /// </summary>
    public static RecipientAlgorithmSet FromObject(object obj)
    {
        if (obj is RecipientAlgorithmSet)
        {
            return (RecipientAlgorithmSet) obj;
        }
        if (obj is ElementSet)
        {
            return new RecipientAlgorithmSet((ElementSet) obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188221618));
    }

    /// <summary>
    /// Returns null rather than an empty array when no recipients were present.
    /// </summary>
    public KeyWrapper[] GetRecipients()
    {
        if (this.recipients == null)
        {
            return null;
        }
        KeyWrapper[] result = new KeyWrapper[this.recipients.Count()];
        for (int i = 0; i != result.Length; i++)
        {
            result[i] = KeyWrapper.Wrap(this.recipients[i]);
        }
        return result;
    }

    public ExpressionPair[] GetAlgorithms()
    {
        ExpressionPair[] result = new ExpressionPair[this.algorithms.Count()];
        for (int i = 0; i != result.Length; i++)
        {
            result[i] = ExpressionPair.FromObject(this.algorithms[i]);
        }
        return result;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection items = new ElementCollection();
        // recipients may be null here, since both constructors leave it unset when there are no
        // recipients.
        items.xgz(true, 1, this.recipients);
        items.xgz(this.algorithms);
        return new DerSequence(items);
    }
}
