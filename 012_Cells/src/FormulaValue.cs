/*
 * Wraps an optional NullFilter flag and an optional Header limit, built from a parsed ElementSet
 * or directly from a bool or an int, and writes both back as a DerSequence. FromObject is the
 * common entry point. It returns FormulaValue instances as they are, unwraps EffectEntry, and
 * parses any other non-null object as an ElementSet; null gives null. GetBoolean and GetDecimal
 * return false or null when the matching part is absent.
 */
using System;

internal sealed class FormulaValue : SerializableBase
{
    private readonly NullFilter flag;
    private readonly Header limit;

    /// <summary>
    /// An empty set leaves both fields null. The first item becomes the flag if it is a NullFilter,
    /// otherwise the limit. A second item is accepted only after a flag; otherwise the constructor
    /// throws ArgumentException.
    /// </summary>
    private FormulaValue(ElementSet items)
    {
        if (items.Count() > 0)
        {
            if (items[0] is NullFilter)
            {
                flag = NullFilter.agii(items[0]);

            }
            else
            {
                limit = Header.abwv(items[0]);
            }

            if (items.Count() > 1)
            {
                if (flag == null)
                {
                    throw new ArgumentException(StringPool.Lookup(-188309121), StringPool.Lookup(-188309157));
                }
                limit = Header.abwv(items[1]);
            }
        }
    }

    public FormulaValue(bool nm)
    {
        // False leaves both fields null, so GetBoolean also reports false.
        if (nm)
        {
            flag = NullFilter.agih;
        }
    }

    public FormulaValue(int cordTime)
    {
        flag = NullFilter.agih;

        limit = new Header(cordTime);
    }

    public static FormulaValue FromOption(Source xxx, bool z)
    {
        return FromObject(ElementSet.FromAsn1Object(xxx, z));
    }

    public static FormulaValue FromObject(object xxx)
    {
        if (xxx is FormulaValue)
        {
            return (FormulaValue)xxx;
        }

        if (xxx is EffectEntry)
        {
            return FromObject(EffectEntry.acah((EffectEntry)xxx));
        }

        if (xxx != null)
        {
            return new FormulaValue(ElementSet.FromObject(xxx));
        }

        return null;
    }

    public static FormulaValue FromExpression(AlertData obj)
    {
        return FromObject(AlertData.bpae(obj, AlertData.bozb));
    }

    public bool GetBoolean()
    {
        if (flag != null)
        {
            return flag.agii();
        }

        return false;
    }

    public BigNumber2 GetDecimal()
    {
        if (limit != null)
        {
            return limit.abwx();
        }

        return null;
    }


    public override Asn1Object GetIdentity()
    {
        ElementCollection v = new ElementCollection(2);

        v.xha(new SerializableBase[] { flag, limit });

        return new DerSequence(v);
    }

    public override string ToString()
    {
        // The limit text is appended only when a limit is set.
        if (limit == null)
        {
            return StringPool.Lookup(-188309204) + GetBoolean() + StringPool.Lookup(-187749573);
        }

        return StringPool.Lookup(-188309204) + GetBoolean() + StringPool.Lookup(-188309246) + limit.abwx();
    }
}
