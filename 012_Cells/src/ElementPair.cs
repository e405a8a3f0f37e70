/*
 * Pairs a required set of encoded elements with an optional second set, built either from a one-
 * or two-entry set or from a single item. The getters rebuild typed arrays, ElementItem from the
 * first set and FunctionExpression from the second, and GetIdentity re-encodes both sets as a DER
 * sequence.
 */
using System;

internal sealed class ElementPair : SerializableBase
{
    private ElementSet firstElements;
    private ElementSet secondElements;

    public ElementPair(ElementSet set)
    {
        // Only one or two entries are accepted, and the message ends with the actual count, so a
        // three-entry set throws with 3 appended.
        if (set.Count() < 1 || set.Count() > 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188232360) + set.Count().ToString());
        }
        firstElements = ElementSet.FromObject((object)set[0]);
        if (set.Count() > 1)
        {
            // With a single entry secondElements stays null, and both GetSecondElements and
            // GetIdentity depend on that.
            secondElements = ElementSet.FromObject((object)set[1]);
        }
    }

    public ElementPair(ElementItem item)
    {
        firstElements = new DerSequence((SerializableBase)item);
    }

    public static ElementPair FromObject(object obj)
    {
        // Null comes back as null and an existing pair as itself; anything other than an
        // ElementSet throws.
        if (obj == null || obj is ElementPair)
        {
            return (ElementPair)obj;
        }
        if (obj is ElementSet)
        {
            return new ElementPair((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188337876) + StreamUtil.GetTypeName(obj) + StringPool.Lookup(-187749589));
    }

    public ElementItem[] GetFirstElements()
    {
        ElementItem[] result = new ElementItem[firstElements.Count()];
        for (int i = 0; i != firstElements.Count(); i++)
        {
            result[i] = ElementItem.FromObject((object)firstElements[i]);
        }
        return result;
    }

    public FunctionExpression[] GetSecondElements()
    {
        if (secondElements == null)
        {
            return null;
        }
        FunctionExpression[] result = new FunctionExpression[secondElements.Count()];
        for (int i = 0; i != secondElements.Count(); i++)
        {
            result[i] = FunctionExpression.FromObject((object)secondElements[i]);
        }
        return result;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection collection = new ElementCollection(new SerializableBase[] { firstElements });
        collection.AddOptional(new SerializableBase[] { secondElements });
        return new DerSequence(collection);
    }
}
