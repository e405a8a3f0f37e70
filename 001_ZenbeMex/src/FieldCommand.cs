/*
 * Wraps an ASN.1 pair made of a bks identifier and a sequence of values. The factory methods
 * accept an existing instance, an encodable object or a tagged Source2, and parse anything else as
 * an exactly two-element sequence. ToNode writes the pair back as a DER sequence. The list
 * constructor turns each BigNumber or int entry into an AlgorithmId before wrapping.
 */
using System;
using System.Collections.Generic;

internal sealed class FieldCommand : Asn1Encodable
{
    private readonly bks identifier;
    private readonly Asn1Sequence values;

    private FieldCommand(Asn1Sequence sequence)
    {
        int count = sequence.Count;
        // Exactly two elements are required; the error message carries the actual count, such as
        // 3.
        if (count != 2)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246087293));
        }

        identifier = bks.ajot((object)sequence[0]);
        values = Asn1Sequence.brye((object)sequence[1]);
    }

    public FieldCommand(string tag, IList<object> value)
        : this(tag, ToVector(value))
    {
    }

    public FieldCommand(string tag, Asn1Vector value) : this(new bks(tag), value)
    {
    }

    public FieldCommand(bks id, Asn1Vector array) : base()
    {
        identifier = id ?? throw new ArgumentNullException(StringTable.cgza(1246087274));
        values = new DerSequence(array);
    }

    public static FieldCommand FromObject(object obj)
    {
        // A null input yields null here, while FromNode throws on null instead.
        if (obj == null)
        {
            return null;
        }

        // An existing instance is returned as is rather than re-parsed.
        if (obj is FieldCommand command)
        {
            return command;
        }

        return new FieldCommand(Asn1Sequence.brye(obj));
    }

    public static FieldCommand FromFieldWithFlag(Source2 obj, bool isExplicit)
    {
        return new FieldCommand(Asn1Sequence.brye(obj, isExplicit));
    }

    public static FieldCommand FromNode(Asn1Encodable obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246087271));
        }

        FieldCommand command = obj as FieldCommand;
        if (command != null)
        {
            return command;
        }

        Asn1Sequence sequence = Asn1Sequence.brye(obj);
        // A null sequence from brye gives null instead of a parse error.
        return sequence == null ? null : new FieldCommand(sequence);
    }

    public static FieldCommand FromFieldLenient(Source2 obj, bool isExplicit)
    {
        // Uses bryf where FromFieldWithFlag uses brye, so the two may accept different tagged
        // inputs.
        return new FieldCommand(Asn1Sequence.bryf(obj, isExplicit));
    }

    public bks GetName()
    {
        return identifier;
    }

    public override Asn1Object ToNode()
    {
        return new DerSequence(identifier, values);
    }

    private static Asn1Vector ToVector(IList<object> objects)
    {
        Asn1Vector vector = new Asn1Vector(objects.Count);
        foreach (object obj in objects)
        {
            AlgorithmId item;
            if (obj is BigNumber number)
            {
                item = new AlgorithmId(number);
            }
            else if (obj is int value)
            {
                item = new AlgorithmId(value);
            }
            else
            {
                // Any entry other than BigNumber or int fails the whole conversion, and nothing
                // partial is returned.
                throw new ArgumentException();
            }

            vector.acer(item);
        }

        return vector;
    }
}
