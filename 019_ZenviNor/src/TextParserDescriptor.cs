/*
 * Supplies the attribute name from ResourceStrings2 and resolves a keyword by building a new
 * TextValueHolder. It returns that holder only when its IsValidName accepts the keyword; otherwise
 * outObj is null and the result is false.
 */
using System.Text;

internal sealed class TextParserDescriptor : AttributeResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923394571);
    }

    internal override bool TryResolve(string keyword, out NameValidator outObj)
    {
        outObj = null;
        TextValueHolder el = new TextValueHolder();
        if (el.IsValidName(keyword))
        {
            outObj = el;
            return true;
        }
        return false;
    }
}
