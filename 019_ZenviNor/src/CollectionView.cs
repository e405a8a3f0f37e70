/*
 * Gathers entities along a chain of handles taken from handle-reference entries. FindRange turns
 * an entry list into a start handle and an end handle, and IndexOfHandle locates handles in the
 * ascending handles array. CollectSegments walks that array from start to end, adds each
 * CadEntityHandler2 it finds in entities, and follows an entity's own references to jump ahead. A
 * jump that leaves the range marks a detour, and after it the walk resumes just after the index it
 * left.
 */
using System;
using System.Collections.Generic;

internal sealed class CollectionView
{
    private EntityCollection entities;
    private ulong[] handles;

    public List<DwgObjectReader> CollectSegments(List<HandleEntry> entries, long handle, bool filterVertices)
    {
        List<DwgObjectReader> result = new List<DwgObjectReader>();
        // The same flag both narrows targets to the vertex-like types and skips pairs that follow
        // a code-3 entry.
        SegmentRange? range = FindRange(entries, handle, filterVertices, filterVertices);
        int returnIndex = 0;
        bool detoured = false;

        // ResolveHandle returns 0 when the computed handle is 0, and a range with a zero start or
        // end yields nothing.
        if (!range.HasValue || range.Value.Start == 0ul || range.Value.End == 0ul)
            return result;

        ulong current = range.Value.Start;
        int index = IndexOfHandle(current);
        if (index == -1)
            return result;

        current = handles[index];
        // When start is absent, IndexOfHandle may return the next larger handle, which can already
        // lie past End.
        if (current > range.Value.End && current != range.Value.Start)
            return result;

        bool proceed;
        do
        {
            CadEntityHandler2 entity = entities.FindByHandle((long)current) as CadEntityHandler2;
            if (entity != null)
            {
                result.Add(entity);
                // Outside a detour, a handle outside the range ends the walk; during a detour,
                // out-of-range handles are expected.
                if (current == range.Value.End || !detoured && !IsBetween(current, range.Value.Start, range.Value.End))
                    break;

                if (entity.GetNoLinks())
                {
                    index++;
                }
                else
                {
                    SegmentRange? next = FindRange(entity.GetReferences(), entity.GetHandle2(), false, true);
                    if (next.HasValue && next.Value.Start != next.Value.End)
                    {
                        if (next.Value.End > range.Value.End || next.Value.End < range.Value.Start)
                        {
                            detoured = true;
                            if (current >= range.Value.Start && current <= range.Value.End)
                                returnIndex = index;
                        }

                        // A zero target discards everything gathered so far, not only the current
                        // step.
                        current = next.Value.End;
                        if (current == 0ul)
                        {
                            result.Clear();
                            break;
                        }

                        index = IndexOfHandle(current);
                    }
                    else if (detoured)
                    {
                        detoured = false;
                        index = returnIndex + 1;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            else if (detoured)
            {
                detoured = false;
                index = returnIndex + 1;
            }
            else
            {
                index++;
            }

            if (index == -1 || index >= handles.Length)
                break;

            current = handles[index];
            // A detour keeps the loop going even past End, until a dead end returns the walk to
            // returnIndex + 1.
            proceed = !(current > range.Value.End);
        } while (proceed | detoured);

        return result;
    }

    /// <summary>
    /// Binary search over ascending handles. When the span narrows to two, it returns low on a
    /// match, -1 when the handle lies outside [handles[low], handles[high]], and otherwise high.
    /// For {2, 5, 9}, handle 6 returns 2, the index of 9.
    /// </summary>
    private int IndexOfHandle(ulong handle)
    {
        int low = 0;
        int high = handles.Length - 1;
        do
        {
            int middle = (low + high) / 2;
            if (middle == low)
            {
                if (handles[low] == handle)
                    return low;
                if (handle > handles[high] || handle < handles[low])
                    return -1;
                return high;
            }

            if (handles[middle] > handle)
                high = middle;
            else if (handles[middle] < handle)
                low = middle;
            else
                return middle;
        } while (low < high);

        return -1;
    }

    /// <summary>
    /// Scans adjacent entry pairs. Because | binds tighter than &amp;&amp;, the test reads as both
    /// resolved &amp;&amp; (!found | filterVertices). Without filtering the first resolvable pair
    /// wins, and with filtering the last one does. With skipPointers, a code-3 entry clears found
    /// so that a later pair can win.
    /// </summary>
    private SegmentRange? FindRange(List<HandleEntry> entries, long handle, bool filterVertices, bool skipPointers)
    {
        SegmentRange range = default(SegmentRange);
        bool found = false;
        int previous = 0;

        for (int i = 1; i < entries.Count; i++)
        {
            if (skipPointers && entries[previous].GetCode() == 3)
            {
                found = false;
            }
            else
            {
                ulong? first = ResolveHandle(entries[previous], handle, filterVertices);
                ulong? second = ResolveHandle(entries[i], handle, filterVertices);
                if (first.HasValue && second.HasValue && !found | filterVertices)
                {
                    range.Start = first.Value;
                    range.End = second.Value;
                    found = true;
                }
            }

            previous++;
        }

        if (!found)
            return null;

        return range;
    }

    /// <summary>
    /// Returns the computed handle only when it names a CadEntityHandler2 in entities, narrowed to
    /// the four listed types when filtering. A computed 0 is returned as is, and non-handle codes
    /// give null.
    /// </summary>
    private ulong? ResolveHandle(HandleEntry entry, long handle, bool filterVertices)
    {
        if (IsHandleCode(entry.GetCode()))
        {
            ulong resolved = ComputeHandle((ulong)handle, entry);
            if (resolved == 0ul)
                return 0ul;

            DwgObjectReader target = entities.FindByHandle((long)resolved) as CadEntityHandler2;
            if (target != null)
            {
                if (filterVertices)
                {
                    if (target is AttribEntityHandler || target is SeqendEntityWrapper || target is PolylineVertexHandler || target is VertexHandler)
                        return resolved;
                }
                else
                {
                    return resolved;
                }
            }
        }

        return null;
    }

    private bool IsHandleCode(int code)
    {
        return code == 4 || code == 6 || code == 8 || code == 10 || code == 12;
    }

    /// <summary>
    /// Code 4 is absolute, 6 and 8 are one above or below the base, and 10 and 12 add or subtract
    /// the entry's handle. For example, base 0x20 with code 12 and offset 3 gives 0x1D.
    /// </summary>
    private ulong ComputeHandle(ulong handle, HandleEntry entry)
    {
        switch (entry.GetCode())
        {
            case 4:
                return (ulong)entry.GetHandle();
            case 6:
                return handle + 1ul;
            case 8:
                return handle - 1ul;
            case 10:
                return handle + (ulong)entry.GetHandle();
            case 12:
                return handle - (ulong)entry.GetHandle();
            default:
                throw new Exception(ResourceStrings2.GetString(-923302600));
        }
    }

    private bool IsBetween(ulong value, ulong first, ulong second)
    {
        if (first > second)
        {
            ulong swap = first;
            first = second;
            second = swap;
        }

        return value >= first && !(value > second);
    }

    /// <summary>
    /// Contains information about handle offsets
    /// </summary>
    internal struct SegmentRange
    {
        public ulong Start;
        public ulong End;

        /// <summary>
        /// Produces a lowercase hex pair such as 1a-2f.
        /// </summary>
        public override string ToString()
        {
            return $"{Start:x}" + "-" + $"{End:x}";
        }
    }
}
