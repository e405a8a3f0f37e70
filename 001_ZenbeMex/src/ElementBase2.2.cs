/// <summary>
/// Abstract base whose subclasses must report a count and may opt into the merge, break, section
/// and paragraph-mark flags, which are false by default. ConvertToRange passes a MeasureContext
/// through unchanged and wraps a BooleanValue's numeric value in a new MeasureContext. It returns
/// null for anything else, including null.
/// </summary>
internal abstract class ElementBase2
{
    internal abstract int GetCount();
    protected ElementBase2()
        : base()
    {
    }

    internal virtual bool CanMerge()
    {
        return false;
    }

    internal virtual bool IsBreak()
    {
        return false;
    }

    internal virtual bool IsSection()
    {
        return false;
    }

    internal virtual bool IsParagraphMark()
    {
        return false;
    }

    protected static MeasureContext ConvertToRange(FieldResult value)
    {
        MeasureContext context = value as MeasureContext;
        if (context != null)
        {
            return context;
        }

        BooleanValue booleanValue = value as BooleanValue;
        if (booleanValue != null)
        {
            return new MeasureContext(booleanValue.NumericValue());
        }

        return null;
    }
}
