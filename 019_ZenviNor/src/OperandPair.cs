/// <summary>
/// Splits a coded value into a first and a second operand; instances come only from Create. When
/// IsCodeTwentyThree holds, the value is only compared by reference with two catalog markers to set
/// one flag, and both operands stay null. When the definition code is 2, the value is a list: a
/// single item is paired with the catalog default, otherwise the first two items are used. Any
/// other value puts the same Operand instance in both slots.
/// </summary>
internal sealed class OperandPair : TypedWrapper
{
    private Operand firstOperand;
    private Operand secondOperand;
    private bool isFirstSpecial;
    private bool isSecondSpecial;

    private OperandPair(CodedValue value) : base(value)
    {
        if (this.IsCodeTwentyThree())
        {
            if (ReferenceEquals(StyleCatalog.Primitives2.FirstMarker, value))
            {
                this.isFirstSpecial = true;
            }
            else if (ReferenceEquals(StyleCatalog.Primitives2.SecondMarker, value))
            {
                this.isSecondSpecial = true;
            }
        }
        else if (this.GetDefinition().GetCode() == 2)
        {
            NodeList list = (NodeList)value;
            if (list.GetCount() == 1)
            {
                this.firstOperand = Operand.Create(list[0]);
                this.secondOperand = Operand.Create(StyleCatalog.Primitives2.DefaultValue);
            }
            else
            {
                this.firstOperand = Operand.Create(list[0]);
                this.secondOperand = Operand.Create(list[1]);
            }
        }
        else
        {
            this.secondOperand = this.firstOperand = Operand.Create(value);
        }
    }

    internal static OperandPair Create(CodedValue value)
    {
        return new OperandPair(value);
    }

    public Operand GetFirstOperand()
    {
        return this.firstOperand;
    }

    public Operand GetSecondOperand()
    {
        return this.secondOperand;
    }

    public bool IsFirstSpecial()
    {
        return this.isFirstSpecial;
    }

    public bool IsSecondSpecial()
    {
        return this.isSecondSpecial;
    }
}
