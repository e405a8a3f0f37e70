/*
 * Tracks how often each number occurs and reports the most frequent value or values. Move empties
 * the tally, Find and FindFrom add each numeric argument to counts, and values keeps the order in
 * which distinct numbers first appeared. Current reads both to pick the winners. Error and other
 * non-numeric arguments are not counted; Find and FindFrom hand them back to the caller as a
 * result instead.
 */
using System;
using System.Collections;

internal sealed class ColorHistogram : ICursorOps
{
    private readonly bool errorsAsTrue;

    private readonly int maxModes;

    /// <summary>
    /// Maps each distinct number to its count; a key is only added together with an append to
    /// values, so the two collections hold the same numbers.
    /// </summary>
    private readonly Hashtable counts = new Hashtable();

    /// <summary>
    /// First-seen order of the distinct numbers, used to break ties, since Hashtable enumeration
    /// has no defined order.
    /// </summary>
    private readonly ArrayList values = new ArrayList();

    public ColorHistogram(bool errorsAsTrue, int maxModes)
    {
        this.errorsAsTrue = errorsAsTrue;
        this.maxModes = maxModes;
    }

    public void Move(int first, int second)
    {
        counts.Clear();
        values.Clear();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Cell2 Current()
    {
        // Nothing counted yet gives not-available.
        if (counts.Count == 0)
        {
            return ErrorValue.NotAvailable;
        }
        int found;
        int bestCount = 0;
        double[] modes;
        int count;
        // Single-mode path: the strict comparison lets the earliest value reaching the top count
        // win, so 3,5,3,5 gives 3.
        if (maxModes < 2)
        {
            double mode = 0.0;
            foreach (object value in values)
            {
                count = (int)counts[value];
                if (count <= bestCount)
                {
                    continue;
                }
                bestCount = count;
                mode = (double)value;
            }
            // A top count below 2 means no value repeats, so there is no mode.
            if (bestCount < 2)
            {
                return ErrorValue.NotAvailable;
            }
            return new NumberValue(mode);
        }
        // Multi-mode path: a higher count restarts the list at slot 0, and equal counts fill later
        // slots until maxModes is reached. For 3,5,3,5,7 with maxModes 2, 3 takes slot 0, 5 takes
        // slot 1 and 7 is skipped, giving 3 and 5.
        modes = new double[maxModes];
        found = 0;
        foreach (object value in values)
        {
            count = (int)counts[value];
            if (count > bestCount)
            {
                bestCount = count;
                modes[0] = (double)value;
                found = 1;
            }
            else if (count == bestCount && found < maxModes)
            {
                modes[found] = (double)value;
                found++;
            }
        }
        if (bestCount < 2)
        {
            return ErrorValue.NotAvailable;
        }
        if (found > 1)
        {
            // Slots past found may still hold values from before a restart, so only the first
            // found entries are kept.
            if (found < modes.Length)
            {
                double[] trimmed = new double[found];
                for (int i = 0; i < found; i++)
                {
                    trimmed[i] = modes[i];
                }
                modes = trimmed;
            }
            return new Alternation(new DoubleArray(modes), true);
        }
        return new NumberValue(modes[0]);
    }

    public bool Seek(Cell2 cell, bool enabled)
    {
        if (!enabled)
        {
            return false;
        }
        return cell.pef();
    }

    public bool Peek(Cell2 cell, bool enabled)
    {
        if (!enabled)
        {
            return false;
        }
        return cell.pef();
    }

    public Cell2 Find(Cell2 cell, EvalContext context, bool asTrue)
    {
        cell = cell.pvj(context);
        switch (cell.ped())
        {
            case ValueKind4.Double:
                {
                    double number = ((NumberValue)(object)cell).axdv();
                    object existing = counts[number];
                    // Hashtable returns null for a missing key, which separates a first sighting
                    // from a repeat.
                    if (existing != null)
                    {
                        counts[number] = (int)existing + 1;
                    }
                    else
                    {
                        counts.Add(number, 1);
                        values.Add(number);
                    }
                    // Null tells the caller the argument was consumed.
                    return null;
                }
            case ValueKind4.Error:
                if (errorsAsTrue)
                {
                    return BoolValue.ayqy;
                }
                return cell;
            default:
                // Other kinds are rejected: BoolValue.ayqy when asTrue is set, otherwise
                // ErrorValue.aell.
                if (asTrue)
                {
                    return BoolValue.ayqy;
                }
                return ErrorValue.aell;
        }
    }

    /// <summary>
    /// Same as Find, but adds weight instead of 1 to the value's count.
    /// </summary>
    public Cell2 FindFrom(Cell2 cell, EvalContext context, bool asTrue, int weight)
    {
        cell = cell.pvj(context);
        switch (cell.ped())
        {
            case ValueKind4.Double:
                {
                    double number = ((NumberValue)(object)cell).axdv();
                    object existing = counts[number];
                    if (existing != null)
                    {
                        counts[number] = (int)existing + weight;
                    }
                    else
                    {
                        counts.Add(number, weight);
                        values.Add(number);
                    }
                    return null;
                }
            case ValueKind4.Error:
                if (errorsAsTrue)
                {
                    return BoolValue.ayqy;
                }
                return cell;
            default:
                if (asTrue)
                {
                    return BoolValue.ayqy;
                }
                return ErrorValue.aell;
        }
    }
}
