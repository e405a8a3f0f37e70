/*
 * Collects kind/data pairs as vqb entries in insertion order and copies them into a uqb array
 * whenever a Brb is built. Building does not clear the list, so later builds include earlier
 * entries.
 */
using System.Collections;

internal sealed class Crb
{
    public Crb()
    {
        this.entries = TCb.f();
    }

    public void Crb1RIb(vqb.akr kind, byte[] data)
    {
        // Null data is rejected before anything is added, so every stored entry has a byte array.
        if (data == null)
        {
            throw new System.ArgumentException(iEb.i(-612726139), iEb.i(-612726043));
        }
        this.entries.Add(new vqb(kind, data));
    }

    public Brb Crb1RIc()
    {
        uqb[] items = new uqb[((ICollection)this.entries).Count];
        for (int i = 0; i < ((ICollection)this.entries).Count; i++)
        {
            items[i] = (uqb)this.entries[i];
        }
        return new Brb(items);
    }

    private IList entries;
}
