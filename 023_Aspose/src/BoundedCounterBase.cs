/*
 * SetLimit rejects a zero length, then stores start plus length as a uint in fmj before passing
 * the reader to iWiFd. CheckRange throws on any item whose d() exceeds count - 1.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal abstract class BoundedCounterBase : IndexReader
    {
        internal BoundedCounterBase() : base(0L) { }
        internal void SetLimit(long start, long length, DataReader reader)
        {
            if (length == 0)
            {
                throw new ProcessingException2(ResourceCache.Lookup(596737387));
            }
            fmj = (uint)(start + length);
            iWiFd(reader);
        }
        internal static void CheckRange(List<tY> items, int count)
        {
            foreach (tY item in items)
            {
                // With count 4, values up to 3 pass and 4 throws; an empty list never throws.
                if (item.d() > (count - 1))
                {
                    throw new ProcessingException2(ResourceCache.Lookup(596731810));
                }
            }
        }
    }
