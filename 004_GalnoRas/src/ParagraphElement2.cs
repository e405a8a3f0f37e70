/*
 * Node for the "p" element: its name matches TagName, it reports Flow from CreateWriter and
 * Phrasing from GetContentCategory, it ignores added children, and CloneNode copies only the
 * attributes into a new, empty paragraph.
 */
using System.Runtime.CompilerServices;

internal sealed class ParagraphElement2 : ElementNode4 {
    public const string TagName = "p";

    [SpecialName]
    public override string GetName2() {
        return "p";
    }

    [SpecialName]
    public override ContentCategories CreateWriter() {
        return ContentCategories.Flow;
    }

    [SpecialName]
    protected internal override ContentCategories GetContentCategory() {
        return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes child) {
    }

    public override DocumentNode CloneNode() {
        ParagraphElement2 paragraph = new ParagraphElement2();
        NamedItemCollection2.CopyAttributes(this.GetContext(), paragraph.GetContext(), (string[])null);
        return paragraph;
    }
}
