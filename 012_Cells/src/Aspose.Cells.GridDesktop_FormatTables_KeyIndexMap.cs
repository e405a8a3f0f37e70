/*
 * Gives each key group, found by a long hash code, a sequential index in the NameIds hashtable.
 * The empty-string key holds the running count, which is also the next free index. UnsetMarker
 * (-1) marks a key that has been seen but has no index yet. EvaluateAt records keys as formulas
 * are evaluated, the StoreResults overloads record whole batches, and KeysToArray turns the map
 * back into an array ordered by index.
 */
using System.Collections;

internal sealed class KeyIndexMap : FormulaEvaluatorBase
{
    internal static readonly object UnsetMarker = (object) -1;

    internal long[] KeysToArray()
    {
        return KeyIndexMap.KeysToArray(this.NameIds);
    }

    /// <summary>
    /// The empty-string entry gives the array length; a count below 1 gives null. Each key with an
    /// index of 0 or more is placed at that index. Marked keys (-1) are skipped, so their slots
    /// stay 0.
    /// </summary>
    internal static long[] KeysToArray(Hashtable counter)
    {
        int num1 = (int) counter[(object) string.Empty];
        if (num1 < 1)
            return (long[]) null;
        long[] numArray = new long[num1];
        foreach (object key in counter.Keys)
        {
            if (key != (object) string.Empty)
            {
                int num2 = (int) counter[key];
                if (num2 > -1)
                    numArray[num2] = (long) key;
            }
        }
        return numArray;
    }

    internal override bool EvaluateAt(int sheetIndex, FormulaCell2 keyGroup)
    {
        long hashCode = FormulaCell2.auqp(this.Context.akqf, keyGroup.auqi);
        object obj = this.NameIds[(object) hashCode];
        if (obj != null)
            return obj != KeyIndexMap.UnsetMarker;
        // A pending entry returns false without marking the key, so a later call can still
        // evaluate it.
        if (this.HasPendingEntry(sheetIndex, keyGroup.auqm, (int) keyGroup.auqn))
            return false;
        // The marker is stored before evaluating, so a recursive visit to the same key finds it
        // and returns false instead of looping.
        this.NameIds.Add((object) hashCode, KeyIndexMap.UnsetMarker);
        if (this.EvaluateSubFormula(sheetIndex, keyGroup))
        {
            // An index is assigned only if the nested evaluation has not already given this key
            // one.
            if (this.NameIds[(object) hashCode] == KeyIndexMap.UnsetMarker)
            {
                object obj1 = this.NameIds[(object) string.Empty];
                int num = (int) obj1;
                this.NameIds[(object) hashCode] = (object) num;
                this.NameIds[(object) string.Empty] = (object) (num + 1);
            }
            return true;
        }
        return false;
    }

    protected override void StoreResults(long[] hashCodes)
    {
        foreach (long hashCode in hashCodes)
            this.NameIds.Add((object) hashCode, KeyIndexMap.UnsetMarker);
    }

    /// <summary>
    /// Gives consecutive indices from the current count. With a count of 3 and two codes, the codes
    /// get 3 and 4 and the count becomes 5.
    /// </summary>
    protected override void StoreResults(long[] hashCodes, bool combined)
    {
        if (!combined)
            return;
        int num1 = (int) this.NameIds[(object) string.Empty];
        foreach (long hashCode in hashCodes)
            this.NameIds[(object) hashCode] = (object) num1++;
        this.NameIds[(object) string.Empty] = (object) num1;
    }

    protected override object SnapshotState()
    {
        return (object) null;
    }

    protected override object CompactSnapshot(object offsetKeyGroup)
    {
        return (object) null;
    }

    protected override void RestoreState(object combined)
    {
    }

    protected override void RestoreStateFor(object combined, CellRange6 combineOption)
    {
    }
}
