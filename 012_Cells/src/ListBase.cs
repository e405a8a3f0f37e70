/// <summary>
/// Keeps a growable array of distinct cells, each evaluated as it is inserted, with an optional
/// capacity ceiling set by Move. Move must run before Find, because Find reads the array that Move
/// allocates. Peek tests membership, and Current exposes the first count items through an
/// Alternation.
/// </summary>
internal class ListBase : ICursorOps {
    protected Cell2[] items;
    protected int count;
    protected int capacityLimit = -1;
    public ListBase() {
    }
    /// <summary>
    /// The ceiling is rows*columns unless that would overflow. Move(3,10) gives a ceiling of 30 and
    /// a 30-slot array. Move(1000,1000) gives 1000000 but starts at 64 slots. Rows of 0 or less
    /// remove the ceiling.
    /// </summary>
    public void Move(int rows, int columns) {
        if (rows > 0) {
            if (rows == 1) capacityLimit = columns;
            else if (columns == 1) capacityLimit = rows;
            else if (columns < System.Int32.MaxValue / rows) capacityLimit = rows * columns;
            else capacityLimit = -1;
        } else {
            capacityLimit = -1;
        }
        items = new Cell2[capacityLimit < 0 ? 64 : System.Math.Min(64, capacityLimit)];
    }
    [System.Runtime.CompilerServices.SpecialName]
    public Cell2 Current() {
        return CreateEnumerator(true);
    }
    public virtual Cell2 CreateEnumerator(bool flag) {
        return new Alternation(new ArrayValue(items), flag, 0, count, 0, 1, NumberValue.axds
            );
    }
    protected int IndexOfItem(Cell2 item) {
        if (count > 0) {
            // The scan runs from the newest item back to the oldest and uses ped for equality.
            for (int i = count - 1; i > -1; --i) {
                if (items[i].ped(item)) return i;
            }
        }
        return -1;
    }
    public bool Seek(Cell2 item, bool flag) {
        return false;
    }
    public bool Peek(Cell2 item, bool flag) {
        return (IndexOfItem(item) > -1);
    }
    public virtual Cell2 Find(Cell2 item, EvalContext context, bool flag) {
        item = item.pvj(context);
        if (IndexOfItem(item) > -1) return null;
        if (count == items.Length) {
            // A full array doubles in size, capped at the ceiling when one is set.
            Cell2[] objArray = new Cell2[capacityLimit < 0 ? count << 1 : System.Math.Min(count << 1, capacityLimit)];
            System.Array.Copy(items, 0, objArray, 0, count);
            items = objArray;
        }
        items[count++] = item;
        return null;
    }
    public Cell2 FindFrom(Cell2 item, EvalContext context, bool flag, int start) {
        return Find(item, context, flag);
    }
}
