/*
 * Models a script element whose type value is kept in its own field rather than in the generic
 * attribute set. FromAttributes and the clone method set that field and also call
 * NamedItemCollection2.bebb with "type" named. AddChild hands the field back under "type".
 */
using System;
using System.Diagnostics;

internal sealed class ScriptElement2 : TextAccumulator
{
    public const string TagName = "script";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string scriptType;

    public override string GetName2()
    {
        return ScriptElement2.TagName;
    }

    public override ContentCategories CreateWriter()
    {
        // A script element counts as metadata, flow and phrasing content at once; the flags are
        // combined bitwise.
        return ContentCategories.Metadata | ContentCategories.Flow | ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
        arvi.bebb("type", scriptType);
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        ScriptElement2 clone = new ScriptElement2();
        clone.asut = asut;
        clone.scriptType = this.scriptType;
        NamedItemCollection2.bebb(this.GetContext(), clone.GetContext(), new string[] { "type" });
        return clone;
    }

    public string Type()
    {
        string typeValue = scriptType;

        return typeValue;
    }

    public void Type(string value)
    {
        // When bxfi holds for the value, "text/javascript" is stored in its place.
        if (TextDirectionAlt.bxfi(value))
        {
            scriptType = "text/javascript";
            return;
        }

        scriptType = value;
    }

    internal static ScriptElement2 FromAttributes(NamedItemCollection2 attributeSet)
    {
        ScriptElement2 scriptElement = new ScriptElement2();
        // A null or empty attribute set yields an element whose type stays null.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributeSet))
        {
            return scriptElement;
        }

        String typeValue = attributeSet.bebe("type");
        // The type is kept only when bxfi fails, the inverse of the setter, where bxfi holding
        // stores the default.
        if (!TextDirectionAlt.bxfi(typeValue))
        {
            scriptElement.scriptType = typeValue;
        }

        NamedItemCollection2.bebb(attributeSet, scriptElement.GetContext(), new string[] { "type" });
        return scriptElement;
    }
}
