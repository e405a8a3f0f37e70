/// <summary>
/// Keeps a mixed stack of doubles and ints by storing each value in its own typed array and
/// recording, for each logical position, its kind in kinds and its typed-array index in slots.
/// Pushes and pops move top together with the matching typed top. Values must therefore be popped
/// in stack order with the method that matches PeekKind, a check that PopNumber and PeekNumber make
/// themselves. Arrays double in size when full.
/// </summary>
internal sealed class ValueStack
{
    private double[] doubles;

    private int doubleTop;

    private int[] ints;

    private int intTop;

    private string[] strings;

    private int stringTop;

    private ActionKind[] kinds;

    /// <summary>
    /// Index of the top logical entry, -1 when the stack is empty.
    /// </summary>
    private int top;

    /// <summary>
    /// Index into the typed array for each logical position, stored as a byte.
    /// </summary>
    private byte[] slots;

    public ValueStack()
    {
        this.strings = new string[10];
        this.doubles = new double[100];
        this.ints = new int[100];
        this.kinds = new ActionKind[100];
        this.slots = new byte[100];
        this.Reset();
    }

    public int GetDepth()
    {
        return this.top + 1;
    }

    /// <summary>
    /// Empties the stack by resetting the tops only; contents and capacities are kept.
    /// </summary>
    public void Reset()
    {
        this.doubleTop = -1;
        this.intTop = -1;
        this.stringTop = -1;
        this.top = -1;
    }

    public void Push(double value)
    {
        this.EnsureDoubleCapacity();
        // kinds and slots grow together, and doubling leaves room for the next entry.
        if (this.top + 1 >= this.kinds.Length)
        {
            this.EnsureKindCapacity(2 * this.kinds.Length);
        }
        this.top = this.top + 1;
        this.doubleTop = this.doubleTop + 1;
        this.doubles[this.doubleTop] = value;
        this.kinds[this.top] = ActionKind.Double;
        this.slots[this.top] = (byte)this.doubleTop;
    }

    public void Push(int value)
    {
        this.EnsureIntCapacity();
        if (this.top + 1 >= this.kinds.Length)
        {
            this.EnsureKindCapacity(2 * this.kinds.Length);
        }
        this.top = this.top + 1;
        this.intTop = this.intTop + 1;
        this.ints[this.intTop] = value;
        this.kinds[this.top] = ActionKind.Integer;
        this.slots[this.top] = (byte)this.intTop;
    }

    /// <summary>
    /// On an empty stack, index -1 throws IndexOutOfRangeException.
    /// </summary>
    public ActionKind PeekKind()
    {
        return this.kinds[this.top];
    }

    /// <summary>
    /// Offset 0 is the top. With three entries, offset 2 is the bottom and offset 3 throws.
    /// </summary>
    public ActionKind KindAt(int offset)
    {
        if (this.top - offset >= 0)
            return this.kinds[this.top - offset];
        else
            throw new System.IndexOutOfRangeException();
    }

    public double PopNumber()
    {
        switch (this.PeekKind())
        {
            case ActionKind.Integer:
                return (double)this.PopInt();
            case ActionKind.Double:
                return this.PopDouble();
            default:
                throw new ImageException2(StringTable.GetString(1523041148));
        }
    }

    /// <summary>
    /// The top entry must be an Integer; the kind is not checked here.
    /// </summary>
    public int PopInt()
    {
        this.top = this.top - 1;
        return this.ints[this.intTop--];
    }

    public double PopDouble()
    {
        this.top = this.top - 1;
        return this.doubles[this.doubleTop--];
    }

    public string PopString()
    {
        this.top = this.top - 1;
        return this.strings[this.stringTop--];
    }

    /// <summary>
    /// Reads the entry offset places below the top without removing it, converting an Integer to
    /// double.
    /// </summary>
    public double PeekNumber(int offset)
    {
        int index = this.top - offset;
        ActionKind kind = this.kinds[index];
        int slot = this.slots[index];
        switch (kind)
        {
            case ActionKind.Integer:
                return (double)this.ints[slot];
            case ActionKind.Double:
                return this.doubles[slot];
            default:
                throw new ImageException2(StringTable.GetString(1523041148));
        }
    }

    /// <summary>
    /// Growing doubles also grows kinds and slots to at least the same length, since the stack
    /// holds at least as many entries as any typed array.
    /// </summary>
    private void EnsureDoubleCapacity()
    {
        if (this.doubleTop + 1 >= this.doubles.Length)
        {
            double[] grown = new double[this.doubles.Length * 2];
            for (int i = 0; i < this.doubles.Length; i++)
            {
                grown[i] = this.doubles[i];
            }
            this.doubles = grown;
            this.EnsureKindCapacity(this.doubles.Length);
        }
    }

    private void EnsureIntCapacity()
    {
        if (this.intTop + 1 >= this.ints.Length)
        {
            int[] grown = new int[this.ints.Length * 2];
            for (int i = 0; i < this.ints.Length; i++)
            {
                grown[i] = this.ints[i];
            }
            this.ints = grown;
            this.EnsureKindCapacity(this.ints.Length);
        }
    }

    /// <summary>
    /// Only ever grows, and kinds and slots are always reallocated together so their lengths stay
    /// equal.
    /// </summary>
    private void EnsureKindCapacity(int capacity)
    {
        if (capacity > this.kinds.Length)
        {
            ActionKind[] grownKinds = new ActionKind[capacity];
            int i;
            for (i = 0; i < this.kinds.Length; i++)
            {
                grownKinds[i] = this.kinds[i];
            }
            this.kinds = grownKinds;
            byte[] grownSlots = new byte[capacity];
            for (int j = 0; j < this.slots.Length; j++)
            {
                grownSlots[j] = this.slots[j];
            }
            this.slots = grownSlots;
        }
    }
}
