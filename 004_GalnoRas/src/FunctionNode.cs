/*
 * A function token whose text form is its label followed by an opening parenthesis, so a label of
 * rgb prints as "rgb(".
 */
using System.Runtime.CompilerServices;

internal sealed class FunctionNode : NamedItem4
{
    [SpecialName]
    public override CssTokenKind ValueKind()
    {
        return CssTokenKind.FunctionToken;
    }

    public override string ToString()
    {
        return this.GetLabel() + "(";
    }
}
