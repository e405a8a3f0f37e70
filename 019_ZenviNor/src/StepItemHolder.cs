/*
 * Pairs a STEP representation item with its EqualityHelper context and provides typed access to
 * the item. A holder made by CreateFromContext has no item and has its flag set. GetStepItemAs
 * returns default for a flagged holder; otherwise it returns the item cast to the requested type,
 * or null when the cast fails.
 */
using ZenviNor.FileFormats.Stp.Items;

/// <summary>
///     Holds a STEP representation item together with its context
/// </summary>
internal sealed class StepItemHolder
{
    private readonly EqualityHelper _data;
    private readonly StepRepresentationItem _item;

    /// <summary>
    /// Reported by IsLoaded, and set to true only for holders built by CreateFromContext.
    /// </summary>
    private bool _isEmpty;

    public StepItemHolder(StepRepresentationItem item, EqualityHelper data)
    {
        _data = data;
        _item = item;
    }

    public EqualityHelper GetContext()
    {
        return _data;
    }

    public StepRepresentationItem GetStepItem()
    {
        return _item;
    }

    public bool IsLoaded()
    {
        return _isEmpty;
    }

    private void SetLoaded(bool value)
    {
        _isEmpty = value;
    }

    public TItemType GetStepItemAs<TItemType>() where TItemType : StepRepresentationItem
    {
        TItemType result = default(TItemType);
        if (IsLoaded() == false)
        {
            var tempItem = GetStepItem() as TItemType;
            if (tempItem != null)
            {
                result = tempItem;
            }
        }

        return result;
    }

    public static StepItemHolder CreateFromContext(EqualityHelper data)
    {
        StepRepresentationItem item = null;
        var stepModel = new StepItemHolder(item, data);
        stepModel.SetLoaded(true);
        return stepModel;
    }
}
