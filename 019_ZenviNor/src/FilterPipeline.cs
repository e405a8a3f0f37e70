/// <summary>
/// Pulls the next item and either passes it through bumu or returns it as is: Run unwraps and
/// GetNext converts. The step is applied whenever bums is set. Otherwise it is applied only when
/// the count is exactly 1 and bump is at least 1; with bump 0 and count 1, the raw item comes back.
/// </summary>
internal sealed class FilterPipeline : ValueSequence<object>
{
    public object Run()
    {
        return Apply((object value) => UnwrapValue(value));
    }

    private object Apply(PipelineStep step)
    {
        if (ShouldTransform())
        {
            return step(NextItem());
        }
        return NextItem();
    }

    private bool ShouldTransform()
    {
        int count = GetCount();
        if (!bums)
        {
            if (bump < count)
            {
                return false;
            }
            return count == 1;
        }
        return true;
    }

    public override object GetNext()
    {
        return Apply((object value) => ConvertStep(value));
    }

    private object ConvertValue(object value)
    {
        return bumu.Convert(value);
    }

    private object UnwrapValue(object value)
    {
        return bumu.Unwrap(value);
    }

    private object ConvertStep(object value)
    {
        return ConvertValue(value);
    }

    private delegate object PipelineStep(object value);
}
