/*
 * Keeps flag values in an IndexedList indexed by IntKind and can duplicate itself together with
 * its own list.
 */
using ZenbeMex.Markup;

internal sealed class FlagState2 : PropertyHolderBase
{
    public FlagState2()
    {
    }

    internal FlagState2 Duplicate()
    {
        // MemberwiseClone shares the flags reference, so a new list is built and filled entry by
        // entry; without this, SetFlag on the copy would also change the original.
        FlagState2 copy = (FlagState2)base.MemberwiseClone();
        if (this.flags != null)
        {
            copy.flags = new IndexedList<object>();
            IndexedList<object>.abp enumerator = this.flags.abef();
            while (enumerator.abew())
            {
                copy.flags.abea(enumerator.abfa(), enumerator.abfb());
            }
        }
        copy.TabStops(this.CloneProperties());
        return copy;
    }

    internal void SetFlag(IntKind kind, bool value)
    {
        // The bool is stored boxed, which is why GetFlag returns object.
        this.flags[(int)kind] = value;
    }

    internal object GetFlag(IntKind kind)
    {
        return this.flags[(int)kind];
    }

    internal int FlagCount()
    {
        return this.flags.abep();
    }

    private IndexedList<object> flags = new IndexedList<object>();
}
