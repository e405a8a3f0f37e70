/*
 * An element whose single boolean holds a display mode: true means Inherited and false means
 * Fixed. Reset2 writes the mode back into the attributes through ReplaceOrAdd. FromAttributes
 * requires the mode attribute and throws ArgumentException when it is missing, empty, unparseable,
 * or any mode other than Fixed or Inherited. Otherwise it copies every other attribute, because
 * the mode lives in the field.
 */
using System;

internal sealed partial class ToggleElement : ElementNode2, IResettable
{
    // Constructor for parser.
    internal ToggleElement(bool value)
    {
        inherited = value;
    }

    // GETTER for the display mode.
    internal DisplayMode State()
    {
        return inherited ?
            DisplayMode.Inherited : DisplayMode.Fixed;
    }

    // SETTER for the display mode.
    internal void State(DisplayMode value)
    {
        // Only Fixed and Inherited map onto the boolean. Any other DisplayMode throws
        // ArgumentOutOfRangeException carrying that value's keyword.
        if (value == DisplayMode.Fixed)
        {
            inherited = false;
        }
        else if (value == DisplayMode.Inherited)
        {
            inherited = true;
        }
        else
        {
            throw new ArgumentOutOfRangeException(
                StringTable.Lookup(678593599), value.ToKeyword(),
                StringTable.Lookup(678593588));
        }
    }

    public override string TagName()
    {
        return StringTable.Lookup(678593635);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Phrasing;
    }

    public void Reset2()
    {
        attributeList.ReplaceOrAdd(State());
    }

    protected internal override Node2 Clone()
    {
        ToggleElement rt = new ToggleElement(inherited);
        // The mode attribute is excluded because the constructor already carries it as the
        // boolean.
        DeclarationList.CopyExcept(Attributes(), rt.Attributes(),
            new string[] { StringTable.Lookup(678606542) });
        return rt;
    }

    internal static ToggleElement FromAttributes(DeclarationList a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678593657));
        }

        string pn = a.GetValueOf(StringTable.Lookup(678606542));
        // A missing attribute is tested before an empty one so the two cases raise different
        // messages. The missing case includes the list's count.
        if (pn == null)
        {
            throw new ArgumentException(string.Format(
                StringTable.Lookup(678593654), a.Count), StringTable.Lookup(678599658));
        }
        if (TextFlow.IsNullOrEmpty(pn))
        {
            throw new ArgumentException(StringTable.Lookup(678599655),
                StringTable.Lookup(678599522));
        }

        DisplayMode? found = DisplayMode.TryParseKeyword(pn);
        if (found == null)
        {
            throw new ArgumentException(string.Format(
                StringTable.Lookup(678599551), pn), StringTable.Lookup(678599320));
        }

        ToggleElement ci;
        // For example, a value that parses to Fixed yields ToggleElement(false), after which
        // State() returns Fixed.
        if (found.Value == DisplayMode.Fixed)
        {
            ci = new ToggleElement(false);
        }
        else if (found.Value == DisplayMode.Inherited)
        {
            ci = new ToggleElement(true);
        }
        else
        {
            throw new ArgumentException(StringTable.Lookup(678599317), StringTable.Lookup(678599215));
        }
        DeclarationList.CopyExcept(a, ci.Attributes(), new string[] { StringTable.Lookup(678606542) });
        return ci;
    }
}
