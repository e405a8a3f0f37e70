/*
 * Holds an optional binding subject and two values built from byte arrays, and turns them into a
 * list for output. The static factories take an existing instance, a general object or a record
 * source, and build from a ValueList2. GetDataHandle adds the subject through AddOptional, then
 * the two values in a fixed order.
 */
using System;

internal sealed partial class TokenBinding2 : DocumentHandleBase
{
    /// <summary>
    /// global:: selects the top-level Binding type, not the nested TokenBinding2.Binding class
    /// declared below.
    /// </summary>
    private readonly global::Binding subject;
    private readonly Asn1Factory first;
    private readonly Asn1Factory second;

    public TokenBinding2(byte[] first, byte[] second)
        : this((global::Binding)null, first, second)
    {
    }

    public TokenBinding2(global::Binding subject, byte[] first, byte[] second)
    {
        this.subject = subject;
        this.first = BinaryValue.FromBytesChecked(first);
        this.second = BinaryValue.FromBytesChecked(second);
    }

    public static TokenBinding2 FromObject(object obj)
    {
        // Null maps to null, and an existing instance is returned as it is; anything else is read
        // as a list.
        if (obj == null)
            return (TokenBinding2)null;
        return obj as TokenBinding2 ?? new TokenBinding2(ValueList2.GetInstance(obj));
    }

    public static TokenBinding2 FromRecord(ValueSource2 source, bool isExplicit)
    {
        return new TokenBinding2(ValueList2.GetInstance(source, isExplicit));
    }

    public static TokenBinding2 FromRecordOrdered(ValueSource2 source, bool isExplicit)
    {
        return new TokenBinding2(ValueList2.GetOrderedInstance(source, isExplicit));
    }

    public global::Binding GetSubject()
    {
        return this.subject;
    }

    public Asn1Factory GetFirst()
    {
        return this.first;
    }

    public Asn1Factory GetSecond()
    {
        return this.second;
    }

    public override Asn1Object GetDataHandle()
    {
        ItemList items = new ItemList(3);
        items.AddOptional((DocumentHandleBase)this.subject);
        // The order is fixed: subject first, then first, then second.
        items.AddAll((DocumentHandleBase)this.first, (DocumentHandleBase)this.second);
        return new ItemList2(items);
    }

    public sealed class Binding : DocumentHandleBase
    {
        private readonly IntegerValue number;
        private readonly GeneralName name;

        public Binding(IntegerValue number, GeneralName name)
        {
            this.number = number;
            this.name = name;
        }

        public Binding(ValueList2 list)
        {
            // The list must hold exactly two entries, a number and then a name; any other count
            // throws ArgumentException.
            if (list.Count != 2)
                throw new ArgumentException(StringTable.GetString(1246002191), StringTable.GetString(1246000109));

            number = IntegerValue.GetInstance((object)list[0]);
            name = GeneralName.GetInstance((object)list[1]);
        }
    }
}
