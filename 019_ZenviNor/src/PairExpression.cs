/*
 * Joins two keyed properties into one record: BuildOperation combines both, BuildName joins their
 * names, and assigning a name is refused.
 */
using System.Text;

internal sealed class PairExpression : UnsupportedRecordBase
{
    internal KeyedPropertyBase Left;
    internal KeyedPropertyBase Right;

    public PairExpression(KeyedPropertyBase left, KeyedPropertyBase right)
        : base(31)
    {
        this.Left = left;
        this.Right = right;
    }

    public static PairExpression Create(KeyedPropertyBase left, KeyedPropertyBase right)
    {
        PairExpression expression = new PairExpression(left, right);
        return expression;
    }

    public override BinaryOperation BuildOperation()
    {
        return BinaryOperation.Combine(this.Left, this.Right);
    }

    public override string BuildName()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(this.Left.BuildName());
        // Right may be null, in which case the name is Left's alone; Left is used without a check
        // and must be set.
        if (this.Right != null)
            builder.Append(ResourceStrings2.GetString(-923334665) + this.Right.BuildName());
        return builder.ToString();
    }

    public override void SetName(string value)
    {
        // Always throws a CodedException, so the name can only come from BuildName.
        throw new CodedException((ushort)15);
    }
}
