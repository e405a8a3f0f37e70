/// <summary>
/// Holds one TextHolder2 source and one ProfileSetting target, each with plain typed getters and
/// setters. The private object-typed variants go through those same accessors. On set they cast, so
/// a value of the wrong type throws InvalidCastException, while null passes through the cast
/// unchanged.
/// </summary>
internal sealed class BindingAdapter : ElementContainer
{
    private TextHolder2 sourceItem;
    private ProfileSetting targetItem;

    public TextHolder2 GetSourceItem()
    {
        return this.sourceItem;
    }

    public void SetSourceItem(TextHolder2 value)
    {
        this.sourceItem = value;
    }

    public ProfileSetting GetTargetItem()
    {
        return this.targetItem;
    }

    public void SetTargetItem(ProfileSetting value)
    {
        this.targetItem = value;
    }

    private object GetSourceItemObject()
    {
        return this.GetSourceItem();
    }

    private void SetSourceItemObject(object value)
    {
        this.SetSourceItem((TextHolder2)value);
    }

    private object GetTargetItemObject()
    {
        return this.GetTargetItem();
    }

    private void SetTargetItemObject(object value)
    {
        this.SetTargetItem((ProfileSetting)value);
    }
}
