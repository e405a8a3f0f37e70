using System.Collections.Generic;

internal sealed class CloneableCollection : PairedListBase<CloneableBase, BrushBuilder>
{
    /// <summary>Creates a new object that is a copy of the current instance.</summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public override object GetPayload()
    {
        // Deep copy: every item in both lists is cloned, so later edits to the copy never reach
        // the source items.
        CloneableCollection clone = new CloneableCollection();
        using (IEnumerator<CloneableBase> enumerator = FirstList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CloneableBase item = enumerator.Current;
                clone.GetFirstList().Add((CloneableBase)item.GetPayload());
            }
        }
        // The second list may be null and is then skipped, leaving the clone's own second list as
        // created.
        if (SecondList != null)
        {
            using (IEnumerator<BrushBuilder> enumerator2 = SecondList.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    BrushBuilder item = enumerator2.Current;
                    clone.GetSecondList().Add((BrushBuilder)item.Clone());
                }
            }
        }
        // Settings is copied by reference, so both instances share one settings object.
        clone.Settings = Settings;
        clone.CurrentMode = CurrentMode;
        return clone;
    }
}
