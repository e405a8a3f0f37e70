/// <summary>
/// Folds a list of field results into one measure-based result through overridable hooks:
/// CreateZero seeds a total, AccumulateDouble takes each counted value, AccumulateInt folds in the
/// final count, and MaxOf tracks the largest precision. In this base class the accumulation hooks
/// return the total unchanged, so subclasses supply the arithmetic.
/// </summary>
abstract class AggregateFunction : BinaryOperatorBase2
{
    protected AggregateFunction()
    {
    }
    protected override FieldResult AggregateItems(ArgumentList2 arguments)
    {
        Measure total = CreateZero();
        int count = 0;
        int maxPrecision = 0;
        foreach (FieldResult argument in arguments)
        {
            // An argument whose avqc() is (ModeFlag2)8 is swapped for DefaultItem(), which in this
            // class returns hmo.bqpe.
            var value = argument.avqc() != (ModeFlag2)8 ? argument : DefaultItem();
            if ((int)value.avqc() == 0)
            {
                // Items whose avqc() is 0 add no value; they raise the count only when
                // ShouldCountNull() is true, which is the base default.
                if (ShouldCountNull())
                {
                    count++;
                }
                continue;
            }
            count++;
            if (!(value is MeasureContext))
            {
                // One item that is not a MeasureContext ends the whole aggregate with an empty
                // annotation, discarding whatever was accumulated so far.
                return TextAnnotation.Empty();
            }
            maxPrecision = MaxOf(maxPrecision, (MeasureContext)value);
            total = AccumulateDouble(total, value.avpy());
        }
        // The count is applied once, after the loop, so a subclass can combine the finished sum
        // with the number of counted items.
        total = AccumulateInt(total, count);
        if (total.ezsd())
        {
            return MeasureContext.fbzh(arguments, total.ezse(), maxPrecision);
        }
        return hmo.bqpe;
    }
    protected virtual Measure AccumulateDouble(Measure total, double value)
    {
        return total;
    }
    protected virtual int MaxOf(int current, MeasureContext context)
    {
        return System.Math.Max(current, context.fbzl());
    }
    protected virtual Measure AccumulateInt(Measure total, int count)
    {
        return total;
    }
    protected virtual Measure CreateZero()
    {
        return new Measure(0d);
    }
    protected virtual FieldResult DefaultItem()
    {
        return hmo.bqpe;
    }
    protected virtual bool ShouldCountNull()
    {
        return true;
    }
    internal override bool SupportsAggregation()
    {
        return true;
    }
    protected override int MinArity()
    {
        return 1;
    }
    protected override int MaxArity()
    {
        return int.MaxValue;
    }
    protected override bool AcceptsKind(ModeFlag2 kind)
    {
        return true;
    }
}
