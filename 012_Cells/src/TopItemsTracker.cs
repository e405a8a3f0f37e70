/*
 * Collects the indexes of the values that fall within the smallest or largest few, up to a limit.
 * Values sit in buckets sorted ascending, with all numbers before any text, and each bucket holds
 * every index that shares its value. After each insertion Trim may drop the bucket at the edge
 * being discarded: the smallest when keepTop is set, otherwise the largest. ToSet returns the
 * indexes that remain.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class TopItemsTracker
{
    private bool keepTop;
    private List<DataHolder> buckets;
    private int limit;
    private int count;

    internal TopItemsTracker(bool keepTop, int limit)
    {
        this.keepTop = keepTop;
        buckets = new List<DataHolder>();
        this.limit = limit;
    }

    internal void AddValue(object value, int index)
    {
        // Null and the empty string count as the number 0. Any other type, such as a non-empty
        // string, is ignored.
        if (value == null)
        {
            AddNumber(0d, index);
            return;
        }
        if (value is double)
        {
            AddNumber((double)value, index);
            return;
        }
        if (value is int)
        {
            AddNumber((int)value, index);
            return;
        }
        if (value is TextValue2)
        {
            AddText((TextValue2)value, index);
            return;
        }
        if (value is string && ((string)value).Length == 0)
        {
            AddNumber(0d, index);
        }
    }

    private static DataHolder CreateBucket(object value, int index)
    {
        DataHolder bucket = new DataHolder();
        bucket.Value = value;
        bucket.anyk.Add(index);
        return bucket;
    }

    private void AddNumber(double value, int index)
    {
        bool placed = false;
        for (int i = 0; i < buckets.Count; i++)
        {
            DataHolder bucket = buckets[i];
            // The first text bucket marks the end of the numbers, so a number larger than every
            // number already present is inserted just before it.
            if (bucket.Value is TextValue2)
            {
                buckets.Insert(i, CreateBucket(value, index));
                placed = true;
                break;
            }
            double current = (double)bucket.Value;
            if (current == value)
            {
                bucket.anyk.Add(index);
                placed = true;
                break;
            }
            if (value < current)
            {
                buckets.Insert(i, CreateBucket(value, index));
                placed = true;
                break;
            }
        }
        if (!placed)
        {
            buckets.Add(CreateBucket(value, index));
        }
        Trim();
    }

    private void Trim()
    {
        // count is the number of indexes held. The edge bucket is dropped only if the rest still
        // hold at least limit indexes, so ties can keep more than limit. With limit 2 and keepTop,
        // the values 7, 5, 5 keep all three indexes, because dropping the 5 bucket would leave
        // only one.
        count++;
        if (count > limit)
        {
            DataHolder edge = keepTop ? buckets[0] : buckets[buckets.Count - 1];
            if (count - edge.anyk.Count >= limit)
            {
                if (keepTop)
                {
                    buckets.RemoveAt(0);
                }
                else
                {
                    buckets.RemoveAt(buckets.Count - 1);
                }
                count -= edge.anyk.Count;
            }
        }
    }

    private void AddText(TextValue2 value, int index)
    {
        bool placed = false;
        // Text is ordered by its integer sxc key, and equal keys share a bucket. Numeric buckets
        // are skipped, so text always lands after every number.
        int key = ColorConverter.sxc(value);
        for (int i = 0; i < buckets.Count; i++)
        {
            DataHolder bucket = buckets[i];
            if (bucket.Value is TextValue2)
            {
                int other = ColorConverter.sxc((TextValue2)bucket.Value);
                if (key == other)
                {
                    bucket.anyk.Add(index);
                    placed = true;
                    break;
                }
                if (key < other)
                {
                    buckets.Insert(i, CreateBucket(value, index));
                    placed = true;
                    break;
                }
            }
        }
        if (!placed)
        {
            buckets.Add(CreateBucket(value, index));
        }
        Trim();
    }

    internal Hashtable ToSet()
    {
        Hashtable set = new Hashtable();
        for (int i = 0; i < buckets.Count; i++)
        {
            DataHolder bucket = buckets[i];
            for (int j = 0; j < bucket.anyk.Count; j++)
            {
                // Hashtable.Add throws on a duplicate key, so each index must be added only once
                // across all calls.
                set.Add(bucket.anyk[j], true);
            }
        }
        return set;
    }
}
