/// <summary>
/// Wraps one CodedValue fixed at construction, and ToString uses its BuildName. The predicates test
/// GetCode and, for code 1, test GetCode2 on the value cast to KeyedPropertyBase; &amp;&amp;
/// ensures the cast happens only after the code check passes. IsWaoValue needs code 3 together with
/// a FunctionExpression. The remaining accessors cast with no check, so a definition of another
/// type throws InvalidCastException.
/// </summary>
internal abstract class TypedWrapper
{
    private CodedValue definition;

    protected TypedWrapper(CodedValue definition)
    {
        this.definition = definition;
    }

    public override string ToString()
    {
        return this.GetDefinition().BuildName();
    }

    protected bool IsWaoValue()
    {
        return this.GetDefinition().GetCode() == 3 && this.GetDefinition() is FunctionExpression;
    }

    protected bool IsCodeTwentyOne()
    {
        return this.GetDefinition().GetCode() == 1 && ((KeyedPropertyBase)this.GetDefinition()).GetCode2() == 21;
    }

    protected bool IsCodeTwentyOneOrTwentyTwo()
    {
        if (this.GetDefinition().GetCode() != 1)
        {
            return false;
        }

        return ((KeyedPropertyBase)this.GetDefinition()).GetCode2() == 21
            || ((KeyedPropertyBase)this.GetDefinition()).GetCode2() == 22;
    }

    protected bool IsCodeTwentyThree()
    {
        return this.GetDefinition().GetCode() == 1 && ((KeyedPropertyBase)this.GetDefinition()).GetCode2() == 23;
    }

    protected bool IsTwo()
    {
        return this.GetDefinition().GetCode() == 2;
    }

    public CodedValue GetDefinition()
    {
        return this.definition;
    }

    internal string GetTypeName()
    {
        return ((KeyedPropertyBase)this.GetDefinition()).GetStringValue();
    }

    internal LengthValue AsFsu()
    {
        return (LengthValue)this.GetDefinition();
    }

    internal ChannelSet2 GetPxsValue()
    {
        return ((KeyedPropertyBase)this.GetDefinition()).GetBrush();
    }
}
