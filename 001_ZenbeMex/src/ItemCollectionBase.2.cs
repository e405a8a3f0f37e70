/*
 * An abstract evaluator that holds a list of containers plus a current one.
 */
using System.Collections.Generic;

internal abstract class ItemCollectionBase : IEvaluator2
{
    public abstract bool Evaluate(ControlContainer container, PageLayout4 layout);

    public abstract bool Evaluate(ControlContainer container);

    protected readonly System.Collections.Generic.List<ControlContainer> items = new System.Collections.Generic.List<ControlContainer>();

    protected ItemCollectionBase()
    {
    }

    /// <summary>
    /// EvalSource.Current returns currentItem. Any other value is used as a list index, and indexes
    /// out of range, negatives included, give null.
    /// </summary>
    public virtual ControlContainer Evaluate(EvalSource source)
    {
        if (source == EvalSource.Current)
            return currentItem;
        if ((int)source >= 0 && (int)source < items.Count)
            return items[(int)source];
        return null;
    }

    protected ControlContainer currentItem;
}
