/*
 * Represents a named element node whose name is kept lower-cased and whose category is fixed when
 * it is built. CreateWriter reports that category while GetContentCategory always gives None,
 * every ValidateChild call returns akad, added children are dropped, and cloning copies the name
 * and category and hands both contexts to NamedItemCollection2.bebb.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class NamedOption : ElementNode4
{
    public override string GetName2()
    {
        return name;
    }

    public override ContentCategories CreateWriter()
    {
        return category;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.None;
    }

    public override OperationResult ValidateChild<T>(T t)
    {
        return OperationResult.akad;
    }

    protected internal override void AddChild(IStringAttributes child)
    {
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        NamedOption copy = new NamedOption(name, category);
        NamedItemCollection2.bebb(GetContext(), copy.GetContext(), null);
        return copy;
    }

    public NamedOption(string? name)
    {
        // ToLowerInvariant folds case the same way in every culture, so "OPTION" and "Option" both
        // become "option"; a null name throws NullReferenceException despite the nullable
        // parameter type.
        this.name = name.ToLowerInvariant();
        category = ContentCategories.None;
    }

    public NamedOption(string? name, ContentCategories category)
    {
        this.name = name.ToLowerInvariant();
        this.category = category;
    }

    private readonly string name;

    private readonly ContentCategories category;
}
