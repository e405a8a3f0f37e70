/// <summary>
/// Represents 'option' tag instance.
/// </summary>
internal sealed class OptionElement2 : TextAccumulator {
    /// <summary>
    /// 'option' tag name.
    /// </summary>
    public const string TagName = "option";
    #pragma warning disable 1591
    public override string GetName2() {
        return TagName;
    }
    /// <summary>
    /// Reports no content categories for this element.
    /// </summary>
    public override ContentCategories CreateWriter() {
        return ContentCategories.None;
    }
    /// <summary>
    /// Child additions are ignored, so nothing added through this path is kept.
    /// </summary>
    protected internal override void AddChild(IStringAttributes attributes) {
    }
    /// <summary>
    /// The clone gets the same tag flags and its context receives the items copied by CopyItems,
    /// which is passed null as its name list.
    /// </summary>
    public override DocumentNode Clone() {
        OptionElement2 clone = new OptionElement2();
        clone.TagFlags = TagFlags;
        NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), (string[])null);
        return clone;
    }
    #pragma warning restore 1591
}
