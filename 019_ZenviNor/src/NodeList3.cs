/*
 * Stores Variant2 values in a chain of fixed-size ElementBuffers linked from head to tail through
 * their parent pointer. Append fills the tail buffer and takes another when it is full, and
 * AcquireBuffer reuses buffers from the free list before allocating new ones. Reset turns the
 * whole chain into the free list so later appends reuse its buffers. Add can shorten repeated
 * values through an IntHashTable: a value already in its slot is stored as the slot index,
 * otherwise the value itself is stored and written into the slot.
 */
using System.Collections.Generic;

internal sealed class NodeList3 {
    private readonly CacheNode cache;
    private ElementBuffer freeBuffers;
    private ElementBuffer tail;
    private ElementBuffer pending;
    private int chunkSize;
    private ElementBuffer head;
    public NodeList3(int size, CacheNode cacheNode) {
        cache = cacheNode;
        pending = GetHead();
        // Chunk size is at least 256. Example: a size of 100 gives 256, and a size of 1000 stays
        // 1000.
        SetChunkSize(size < 256 ? 256 : size);
    }
    public int GetChunkSize() {
        return chunkSize;
    }
    private void SetChunkSize(int value) {
        chunkSize = value;
    }
    public ElementBuffer GetHead() {
        return head;
    }
    private void SetHead(ElementBuffer value) {
        head = value;
    }
    /// <summary>
    /// Each source buffer is copied into a freshly acquired buffer with the same item count, so the
    /// copy keeps the source's chunk layout; the method returns true in every case.
    /// </summary>
    public bool CopyFrom(NodeList3 other) {
        ElementBuffer source = other.GetHead();
        Reset();
        while (source != null) {
            ElementBuffer target = AcquireBuffer();
            ElementBuffer.CopyElements(source.GetItems(), 0, target.GetItems(), 0, source.GetCount());
            target.SetCount(source.GetCount());
            source = source.GetParent();
        }
        return true;
    }
    public void Add(int value, bool useTable, IntHashTable table) {
        Variant2 item;
        if (useTable) {
            long slot = table.HashSlot(value);
            // A hit stores the slot as an int Variant2. A miss stores the value as a long and
            // overwrites the slot. Example: 42 hashing to slot 7 is stored as 42 the first time
            // and as 7 on the next call.
            if (table.GetAt(slot) == value) {
                item = new Variant2((int)slot);
            } else {
                item = new Variant2((long)value);
                table.codw(slot, value);
            }
        } else {
            item = new Variant2((long)value);
        }
        Append(item);
    }
    public void Reset() {
        if (pending != null) {
            pending = freeBuffers;
        }
        // The old chain becomes the free list as a whole; items are not cleared, and each buffer's
        // count is reset only when AcquireBuffer hands it out again.
        freeBuffers = GetHead();
        pending = GetHead();
        tail = null;
        SetHead(null);
    }
    public void Append(Variant2 value) {
        ElementBuffer buffer = tail;
        // A new buffer is taken when there is no tail yet or the tail already holds chunkSize
        // items.
        if (buffer == null || buffer.GetCount() == GetChunkSize()) {
            buffer = AcquireBuffer();
            if (buffer == null) {
                return;
            }
        }
        IList<Variant2> items = buffer.GetItems();
        int count = buffer.GetCount();
        // The count is raised first, and the item goes at the old count as its index.
        buffer.SetCount(count + 1);
        items[count] = value;
    }
    private ElementBuffer AcquireBuffer() {
        ElementBuffer buffer = freeBuffers;
        if (buffer == null) {
            buffer = new ElementBuffer(GetChunkSize(), cache);
        } else {
            freeBuffers = buffer.GetParent();
        }
        if (GetHead() == null) {
            SetHead(buffer);
        } else {
            // Links the new buffer after the current tail.
            tail.SetParent(buffer);
        }
        pending = buffer.GetParent();
        tail = buffer;
        // Clears any link carried over from the free list so the new tail ends the chain, and
        // zeroes the count so old items get overwritten.
        buffer.SetParent(null);
        buffer.SetCount(0);
        return buffer;
    }
}
