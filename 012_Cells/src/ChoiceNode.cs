/*
 * Holds up to three tagged alternatives and converts them to and from an ASN.1 form. Parse passes
 * an existing node through, builds a sequence-form node from an ElementSet, or builds a
 * single-choice node from a Source, and the tag number returned by GetCount picks which field is
 * filled. The mode field then decides how GetIdentity writes the node back: 1 gives a sequence of
 * the fields under tags 0, 1 and 2, and any other value gives a single context-tagged field.
 */
using System;

internal sealed class ChoiceNode : SerializableBase
{
    internal readonly CellReference2 Primary;
    internal readonly ElementList3 Secondary;
    internal readonly SeriesRecord3 Tertiary;
    /// <summary>
    /// Read only by GetIdentity: 1 selects sequence output, and any other value selects single
    /// tagged output.
    /// </summary>
    private readonly int mode;

    public ChoiceNode(Source source)
    {
        // Only tags 0 and 1 are valid on their own; tag 2 is accepted only inside a set.
        switch (source.GetCount())
        {
            case 0:
                Primary = CellReference2.Parse(source, false);
                break;
            case 1:
                Secondary = ElementList3.FromSource(source, false);
                break;
            default:
                throw new ArgumentException(StringPool.Lookup(-188308130));
        }
        mode = 0;
    }

    private ChoiceNode(ElementSet set)
    {
        // At most three elements are allowed, and the error message carries the actual count.
        if (set.Count() > 3)
            throw new ArgumentException(StringPool.Lookup(-188232360) + set.Count().ToString());
        for (int i = 0; i != set.Count(); i++)
        {
            Source item = Source.Cast(set[i]);
            // A repeated tag overwrites the field that an earlier element in the loop set.
            switch (item.GetCount())
            {
                case 0:
                    Primary = CellReference2.Parse(item, false);
                    break;
                case 1:
                    Secondary = ElementList3.FromSource(item, false);
                    break;
                case 2:
                    Tertiary = SeriesRecord3.Parse(item, false);
                    break;
                default:
                    throw new ArgumentException(StringPool.Lookup(-188308130));
            }
        }
        mode = 1;
    }

    public ChoiceNode(CellReference2 primary, int mode)
    {
        Primary = primary;
        this.mode = mode;
    }

    public ChoiceNode(ElementList3 secondary, int mode)
    {
        Secondary = secondary;
        this.mode = mode;
    }

    public ChoiceNode(SeriesRecord3 tertiary)
    {
        Tertiary = tertiary;
        // Tertiary can only be written inside a sequence, so mode is fixed at 1.
        mode = 1;
    }

    public static ChoiceNode Parse(object value)
    {
        if (value is ChoiceNode)
            return (ChoiceNode)value;
        if (value is ElementSet)
            return new ChoiceNode((ElementSet)value);
        if (value is Source)
            return new ChoiceNode((Source)value);
        // A null value matches none of the type checks and also ends up here.
        throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188308174));
    }

    public int GetMode()
    {
        return mode;
    }

    public CellReference2 GetPrimary()
    {
        return Primary;
    }

    public ElementList3 GetSecondary()
    {
        return Secondary;
    }

    public SeriesRecord3 GetTertiary()
    {
        return Tertiary;
    }

    public override Asn1Object GetIdentity()
    {
        if (mode == 1)
        {
            ElementCollection elements = new ElementCollection();
            elements.AddOptional(false, 0, Primary);
            elements.AddOptional(false, 1, Secondary);
            elements.AddOptional(false, 2, Tertiary);
            return new DerSequence(elements);
        }
        // Secondary takes precedence over Primary when both are set.
        if (Secondary != null)
            return new AsnContextTag(false, 1, Secondary);
        return new AsnContextTag(false, 0, Primary);
    }
}
