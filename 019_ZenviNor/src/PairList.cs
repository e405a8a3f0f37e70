/*
 * Reads a coded value as a flat node list of alternating keys and texts and turns it into an
 * ordered list of key/text pairs. IsTwo from the base class decides validity. When it fails,
 * isInvalid is set and pairs stays an empty list rather than null.
 */
using System.Collections.Generic;

internal sealed class PairList : TypedWrapper
{
    private readonly bool isInvalid;
    private readonly IList<NamePair> pairs;
    
    private PairList(CodedValue value)
        : base(value)
    {
        pairs = new List<NamePair>();
        isInvalid = !IsTwo();
        if (!isInvalid)
        {
            NodeList list = value as NodeList;
            // Steps by two: items 0 and 1 form the first pair and items 2 and 3 the next, so [a,
            // x, b, y] gives (a, x) then (b, y). Each item is read through
            // KeyedPropertyBase.GetStringValue.
            for (int index = 0; index < list.GetCount(); index += 2)
            {
                string key = ((KeyedPropertyBase)list[index]).GetStringValue();
                string text = ((KeyedPropertyBase)list[index + 1]).GetStringValue();
                pairs.Add(NamePair.Create(key, text));
            }
        }
    }

    internal static PairList Create(CodedValue value)
    {
        return new PairList(value);
    }

    public IList<NamePair> Pairs()
    {
        return pairs;
    }

    public bool IsInvalid()
    {
        return isInvalid;
    }

    public sealed class NamePair
    {
        private readonly string value;
        private readonly string key;

        private NamePair(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
        
        internal static NamePair Create(string key, string value)
        {
            return new NamePair(key, value);
        }

        public string Key()
        {
            return key;
        }
        
        public string Value()
        {
            return value;
        }
    }
}
