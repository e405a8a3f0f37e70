using System;

/// <summary>
/// A stack of numeric and string operands.
/// </summary>
internal sealed class OperandStack
{
    /// <summary>
    /// The double values.
    /// </summary>
    private double[] doubles;

    /// <summary>
    /// The top index of the double values.
    /// </summary>
    private int doubleTop;

    /// <summary>
    /// The integer values.
    /// </summary>
    private int[] ints;

    /// <summary>
    /// The top index of the integer values.
    /// </summary>
    private int intTop;

    /// <summary>
    /// The string values.
    /// </summary>
    private string[] strings;

    /// <summary>
    /// The top index of the string values.
    /// </summary>
    private int stringTop;

    /// <summary>
    /// The kinds of the values.
    /// </summary>
    private ValueKind2[] kinds;

    /// <summary>
    /// The top index of the stack.
    /// </summary>
    private int top;

    /// <summary>
    /// Initializes a new instance of the <see cref="OperandStack"/> class.
    /// </summary>
    public OperandStack()
    {
        // The string slots start smaller than the numeric ones; only the double slots grow, and
        // the kinds array grows along with them.
        this.strings = new string[10];
        this.doubles = new double[100];
        this.ints = new int[100];
        this.kinds = new ValueKind2[100];
        this.Reset();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="OperandStack"/> class.
    /// </summary>
    /// <param name="a">The a<see cref="OperandStack"/>.</param>
    public OperandStack(OperandStack a)
    {
        // Every array is cloned, so pushes and pops on the copy never touch the source stack.
        this.doubles = (double[])a.doubles.Clone();
        this.doubleTop = a.doubleTop;
        this.ints = (int[])a.ints.Clone();
        this.intTop = a.intTop;
        this.strings = (string[])a.strings.Clone();
        this.stringTop = a.stringTop;
        this.kinds = (ValueKind2[])a.kinds.Clone();
        this.top = a.top;
    }

    /// <summary>
    /// Gets the count of values.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int Count() => 1 + this.top;

    /// <summary>
    /// Clears the stack.
    /// </summary>
    public void Reset()
    {
        // A top of -1 means empty, so Count returns 0; the slot contents are left as they are and
        // get overwritten by later pushes.
        this.doubleTop = -1;
        this.intTop = -1;
        this.stringTop = -1;
        this.top = -1;
    }

    /// <summary>
    /// Pushes a double value.
    /// </summary>
    /// <param name="d">The d<see cref="double"/>.</param>
    public void PushDouble(double d)
    {
        // Capacity is checked before either index moves, so the double slot and the kind slot
        // written below both exist.
        this.EnsureDoubleCapacity();
        this.top++;
        this.doubleTop++;
        this.doubles[this.doubleTop] = d;
        this.kinds[this.top] = ValueKind2.Double;
    }

    /// <summary>
    /// Gets the kind of the top value.
    /// </summary>
    /// <returns>The <see cref="ValueKind2"/>.</returns>
    public ValueKind2 PeekKind() => this.kinds[this.top];

    /// <summary>
    /// Gets the kind of the value at the offset from the top.
    /// </summary>
    /// <param name="offset">The offset<see cref="int"/>.</param>
    /// <returns>The <see cref="ValueKind2"/>.</returns>
    public ValueKind2 KindAt(int offset)
    {
        // An offset that goes below the bottom slot is refused. With top 3, offsets
        // 0 to 3 are accepted and offset 4 throws.
        if (this.top - offset < 0)
        {
            throw new System.IndexOutOfRangeException();
        }

        return this.kinds[this.top - offset];
    }

    /// <summary>
    /// Pops a number.
    /// </summary>
    /// <returns>The <see cref="double"/>.</returns>
    public double PopNumber()
    {
        switch (this.PeekKind())
        {
            case ValueKind2.Int:
                return this.PopInt();
            case ValueKind2.Double:
                return this.PopDouble();
            default:
                throw new DecodeException3(ResourceStrings2.GetString(-923717750));
        }
    }

    /// <summary>
    /// Gets the number at the offset from the top.
    /// </summary>
    /// <param name="offset">The offset<see cref="int"/>.</param>
    /// <returns>The <see cref="double"/>.</returns>
    public double NumberAt(int offset)
    {
        // Only the kind of the top value is checked, and the offset is then applied inside that
        // kind's own array. A mixed stack can therefore read a value that is not at the same depth
        // as the top.
        switch (this.PeekKind())
        {
            case ValueKind2.Int:
                return this.ints[this.intTop - offset];
            case ValueKind2.Double:
                return this.doubles[this.doubleTop - offset];
            default:
                throw new DecodeException3(ResourceStrings2.GetString(-923717750));
        }
    }

    /// <summary>
    /// Copies double values within the stack.
    /// </summary>
    /// <param name="dest">The dest<see cref="int"/>.</param>
    /// <param name="offset">The offset<see cref="int"/>.</param>
    /// <param name="length">The length<see cref="int"/>.</param>
    public void CopyValues(int dest, int offset, int length) => System.Array.Copy(this.doubles, this.top - offset, this.doubles, this.top - dest, length);

    /// <summary>
    /// Sets a double value at the offset from the top.
    /// </summary>
    /// <param name="a">The a<see cref="int"/>.</param>
    /// <param name="b">The b<see cref="double"/>.</param>
    public void SetValueAt(int a, double b)
    {
        // The value is written into the double array whatever kind was stored at that slot before,
        // and the slot is then marked as Double.
        this.doubles[this.doubleTop - a] = b;
        this.kinds[this.top - a] = ValueKind2.Double;
    }

    /// <summary>
    /// Pops an integer.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int PopInt()
    {
        // The shared top and the per-kind top both drop by one, so the caller must check the kind
        // first with PeekKind.
        this.top--;
        return this.ints[this.intTop--];
    }

    /// <summary>
    /// Pops a double.
    /// </summary>
    /// <returns>The <see cref="double"/>.</returns>
    public double PopDouble()
    {
        this.top--;
        return this.doubles[this.doubleTop--];
    }

    /// <summary>
    /// Pops a string.
    /// </summary>
    /// <returns>The <see cref="string"/>.</returns>
    public string PopString()
    {
        this.top--;
        return this.strings[this.stringTop--];
    }

    /// <summary>
    /// Grows the double values when full.
    /// </summary>
    private void EnsureDoubleCapacity()
    {
        // Doubling keeps appends amortised constant. For example, a full array of 100 grows to
        // 200, and the kinds array is raised to that same length.
        if (this.doubleTop + 1 >= this.doubles.Length)
        {
            double[] a = new double[this.doubles.Length * 2];
            for (int i = 0; i < (this.doubles.Length); i++)
            {
                a[i] = this.doubles[i];
            }

            this.doubles = a;
            this.EnsureKindCapacity(this.doubles.Length);
        }
    }

    /// <summary>
    /// Grows the kinds to the given size.
    /// </summary>
    /// <param name="newMin">The newMin<see cref="int"/>.</param>
    private void EnsureKindCapacity(int newMin)
    {
        if (newMin > this.kinds.Length)
        {
            ValueKind2[] a = new ValueKind2[newMin];

            for (int i = 0; i < (this.kinds.Length); i++)
            {
                a[i] = this.kinds[i];
            }

            this.kinds = a;
        }
    }
}
