/// <summary>
/// An immutable amount paired with a boolean mark. Addition and subtraction combine the amounts and
/// keep the mark if either operand has it, while negation keeps the operand's mark, so (2.5,
/// unmarked) + (1, marked) gives (3.5, marked).
/// </summary>
internal sealed class MeasuredValue
{
    internal static MeasuredValue Zero = new MeasuredValue(0.0, false);
    private readonly double amount;
    private readonly bool marked;

    internal MeasuredValue(double amount, bool marked)
    {
        this.amount = amount;
        this.marked = marked;
    }

    internal double GetAmount()
    {
        return this.amount;
    }

    internal bool GetMarked()
    {
        return this.marked;
    }

    public override string ToString()
    {
        // Produces the amount's default text, a fixed separator, and then one of two strings
        // chosen by the mark.
        return this.amount.ToString() + (string)StringTable2.Lookup(-2076720995) + (this.marked ? (string)StringTable2.Lookup(-2076997763) : (string)StringTable2.Lookup(-2076997250));
    }

    public static MeasuredValue operator +(MeasuredValue left, MeasuredValue right)
    {
        return new MeasuredValue(left.GetAmount() + right.GetAmount(), left.GetMarked() || right.GetMarked());
    }

    public static MeasuredValue operator -(MeasuredValue value)
    {
        return new MeasuredValue(-value.GetAmount(), value.GetMarked());
    }

    public static MeasuredValue operator -(MeasuredValue left, MeasuredValue right)
    {
        return new MeasuredValue(left.GetAmount() - right.GetAmount(), left.GetMarked() || right.GetMarked());
    }
}
