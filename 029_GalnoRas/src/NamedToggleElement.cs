internal sealed partial class NamedToggleElement : ElementNode2, IResettable {
    /// <summary>
    /// Goes through the Name setter, so a blank name throws at construction.
    /// </summary>
    internal NamedToggleElement(string name) {
        Name(name);
    }

    public bool IsEnabled() {
        return isEnabled;
    }

    public void IsEnabled(bool value) {
        isEnabled = value;
    }

    public string Name() {
        return elementName;
    }

    /// <summary>
    /// A value that TextFlow.IsBlank judges blank throws ArgumentException and leaves the previous
    /// name in place.
    /// </summary>
    public void Name(string value) {
        if (TextFlow.IsBlank(value))
            throw new System.ArgumentException(StringTable.Lookup(678619674), StringTable.Lookup(678619767));
        elementName = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678619724);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.None;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.None;
    }

    /// <summary>
    /// A null child throws. Otherwise only a child whose exact runtime type is CommentNode passes,
    /// so subclasses of CommentNode are rejected as well, and the message names the child's tag and
    /// categories.
    /// </summary>
    public override OptionalText2 ValidateChild<T>(T child) {
        if (Validation.IsNull(child))
            throw new System.ArgumentNullException(StringTable.Lookup(678619741));
        if (child.GetType() != typeof(CommentNode))
            return new OptionalText2(string.Format(StringTable.Lookup(678619562), child.TagName(), child.Categories()));
        return OptionalText2.Null;
    }

    /// <summary>
    /// Reports that this element takes no children; the name-based child and sibling lookups below
    /// always throw InvalidOperationException.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool AllowsChildren() {
        return false;
    }

    public override ElementNode2 GetChildByName(string name) {
        throw new System.InvalidOperationException(StringTable.Lookup(678619425));
    }

    public override ElementNode2 GetSiblingByName(string name) {
        throw new System.InvalidOperationException(StringTable.Lookup(678619425));
    }

    /// <summary>
    /// Writes the name attribute from elementName on every call. When the element is disabled, the
    /// flag attribute is removed if present; when enabled, it is replaced or added as an
    /// OptionalSetting set to true.
    /// </summary>
    public void Reset2() {
        attributes.SetValue(StringTable.Lookup(678598114), elementName);
        if (!isEnabled && attributes.Contains(StringTable.Lookup(678599061)))
            attributes.Remove(StringTable.Lookup(678599061));
        else if (isEnabled)
            attributes.ReplaceOrAdd(new OptionalSetting(StringTable.Lookup(678599061), true));
    }

    /// <summary>
    /// The name and the flag travel through fields, so their two keys are left out of the copied
    /// attributes, as ParseFrom does.
    /// </summary>
    protected internal override Node2 Clone() {
        NamedToggleElement clone = new NamedToggleElement(elementName);
        clone.isEnabled = isEnabled;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678598114), StringTable.Lookup(678599061) });
        return clone;
    }

    /// <summary>
    /// Null declarations, a missing name and a blank name each throw; the missing-name message
    /// includes the declaration count.
    /// </summary>
    internal static NamedToggleElement ParseFrom(DeclarationList declarations) {
        if (declarations == null)
            throw new System.ArgumentNullException(StringTable.Lookup(678619511));
        var name = declarations.GetValueOf(StringTable.Lookup(678598114));
        if (name == null)
            throw new System.ArgumentException(string.Format(StringTable.Lookup(678619468), declarations.Count), StringTable.Lookup(678619385));
        if (TextFlow.IsBlank(name))
            throw new System.ArgumentException(StringTable.Lookup(678619382), StringTable.Lookup(678619210));
        var element = new NamedToggleElement(name);
        // The flag is on only when its value equals the flag's own key, ignoring case. Any other
        // value, such as true, leaves it off.
        var flag = declarations.GetValueOf(StringTable.Lookup(678599061));
        if (flag != null && string.Equals(StringTable.Lookup(678599061), flag, System.StringComparison.OrdinalIgnoreCase))
            element.IsEnabled(true);
        // Both consumed keys are left out, and every other declaration is copied.
        DeclarationList.CopyExcept(declarations, element.Attributes(), new string[] { StringTable.Lookup(678598114), StringTable.Lookup(678599061) });
        return element;
    }
}
