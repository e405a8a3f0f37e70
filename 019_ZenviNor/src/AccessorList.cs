/*
 * Collects memory accessors, skipping null entries, and compares each later accessor's
 * fvwv().ByteLength() with that of the first one stored, passing the result to ArgumentGuard.alll
 * before adding it.
 */
using System;

internal sealed class AccessorList
{
    private readonly System.Collections.Generic.List<ZenviNor.FileFormats.GLB.Memory.MemoryAccessor> _accessors = new System.Collections.Generic.List<ZenviNor.FileFormats.GLB.Memory.MemoryAccessor>();

    public AccessorList()
    {

    }

    protected int? FirstAccessorCount()
    {
        // Null, not zero, marks an empty list, so the first accessor ever added is stored without
        // any comparison and sets the reference length.
        if (_accessors.Count == 0) return null;

        return _accessors[0].fvwv().ByteLength();
    }

    public void AddAccessors(ZenviNor.FileFormats.GLB.Memory.MemoryAccessor[] a)
    {
        foreach (var item in a)
        {
            if (item == null) continue;

            if (FirstAccessorCount() != null)
            {
                var b = item.fvwv();
                var c = b.ByteLength();
                // Example: if the first stored accessor has length 12, an item of length 16 makes
                // the condition false, while an item of length 12 makes it true.
                ArgumentGuard.alll(FirstAccessorCount().Value == c, ResourceStrings2.GetString(-923356829), string.Empty);
            }

            _accessors.Add(item);
        }
    }

    [Serializable]
    private sealed class AccessorFuncs
    {
        public static readonly AccessorFuncs Instance = new AccessorFuncs();

        public static Converter2<ZenviNor.FileFormats.GLB.Memory.MemoryAccessor, ArraySegment<byte>> GetAccessorData;

        public static Converter2<ArraySegment<byte>, int> CountSelector;

        public static Converter2<ArraySegment<byte>, int> LengthSelector;

        internal ArraySegment<byte> SelectData(ZenviNor.FileFormats.GLB.Memory.MemoryAccessor p1)
        {
            return p1.Data;
        }

        internal int SegmentCount(ArraySegment<byte> p1)
        {
            return p1.Count;
        }

        internal int SegmentLength(ArraySegment<byte> p1)
        {
            return p1.Count;
        }
    }
}
