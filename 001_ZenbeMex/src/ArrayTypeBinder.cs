/*
 * Binds named members of a CompositeKey4 to positions in its value array. CreateInstance accepts
 * only an empty argument list and returns a root invoker over an empty name map. AddMember gives
 * each new name the next index. GetMember on the root key creates a CompositeKey4 from the number
 * of names registered; after that, GetMember and SetMember read and write by index.
 */
using System;

internal sealed class ArrayTypeBinder : Accessor
{
    private ArrayTypeBinder()
    {
    }
    private static readonly object RootKey = new object();
    internal static readonly Accessor Instance = new ArrayTypeBinder();

    internal override MemberInvoker CreateInstance(Argument2[] d)
    {
        if (d.Length != 0)
        {
            return null;
        }

        return new MemberInvoker(this, RootKey, MemberKind2.Root, new ItemMap<object>(), typeof(CompositeKey4));
    }
    internal override MemberInvoker AddMember(object d, string e, Argument2 x)
    {
        var t0 = (ItemMap<object>)d;
        // A name may be added only once; a repeat throws.
        if (t0.ContainsKey(e))
        {
            throw new CryptoException(string.Format(StringTable2.Lookup(-2076730566), e));
        }

        // When atzy() is set, the argument is replaced by a descriptor built from its bllp, aezt
        // and aezu values before it is stored.
        if (x.atzy())
        {
            x = DescriptorFactory.CreateDescriptorEx(x.bllp(), x.aezt(), x.aezu());
        }

        // The index is the map's count before adding, so the first member gets 0 and the second
        // gets 1.
        var t1 = t0.Count;
        var t2 = new MemberInvoker(this, t1, MemberKind2.Field, x);
        t0.Add(e, t2);
        return t2;
    }
    internal override object GetMember(MemberInvoker d, object e, object x)
    {
        if (e == RootKey)
        {
            return new CompositeKey4(((ItemMap<object>)d.GetMemberInfo().aezt()).Count);
        }

        var t0 = (int)e;
        return ((CompositeKey4)x).GetValues()[t0];
    }
    internal override void SetMember(MemberInvoker d, object e, object x, object y)
    {
        var t0 = (int)e;
        ((CompositeKey4)x).GetValues()[t0] = y;
    }
    public override bool CanHandle(System.Type d)
    {
        return d == typeof(CompositeKey4);
    }
}
