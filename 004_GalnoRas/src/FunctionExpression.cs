/*
 * Holds a parsed function call: the function name node, the argument component values in order,
 * and an optional closing round bracket token. Source works out the span the call covers in the
 * original text. ToString rebuilds the text from the label and the arguments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class FunctionExpression : IContentProvider3
{
    private readonly FunctionNode name;
    private readonly List<ComponentValue2> arguments;
    /// <summary>
    /// Stays null until SetClosingBracket is called, and Source then measures to the last argument
    /// instead.
    /// </summary>
    private Token closingBracket;
    internal FunctionExpression(FunctionNode name)
    {
        this.name = name;
        arguments = new List<ComponentValue2>();
    }
    public FunctionNode GetName()
    {
        return name;
    }
    public List<ComponentValue2> GetArguments()
    {
        // Returns the live list, so callers add parsed arguments to it directly.
        return arguments;
    }
    public Token GetClosingBracket()
    {
        return closingBracket;
    }
    public void SetClosingBracket(Token value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }
        // Only a ClosingRoundBracketToken is accepted; any other kind throws
        // ArgumentOutOfRangeException.
        if (value.ValueKind() != CssTokenKind.ClosingRoundBracketToken)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        closingBracket = value;
    }
    [SpecialName]
    public SubString Source()
    {
        // The span always starts where the name starts. It ends at the closing bracket if one is
        // set, otherwise at the end of the last argument, otherwise at the end of the name. For
        // example, a name at 4..8 with a last argument ending at 12 and no bracket gives the span
        // 4..12.
        if (GetClosingBracket() != null)
        {
            return SubString.CreateBetween(GetName().Source().BaseString(), GetName().Source().StartIndexOf(), GetClosingBracket().Source().EndIndex());
        }
        return !SequenceUtilities.IsNullOrEmpty(arguments) ? SubString.CreateBetween(GetName().Source().BaseString(), GetName().Source().StartIndexOf(), arguments[arguments.Count - 1].Source().EndIndex()) : SubString.CreateBetween(GetName().Source().BaseString(), GetName().Source().StartIndexOf(), GetName().Source().EndIndex());
    }
    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = StringBuilderPool.GetBuilder();
        // Arguments are appended back to back without separators, so spacing comes only from each
        // argument's own text.
        stringBuilder.Append($"{name.GetLabel()}(");
        foreach (ComponentValue2 item in arguments)
        {
            stringBuilder.Append(item.ToString());
        }
        stringBuilder.Append(')');
        return StringBuilderPool.ToStringAndReturn(stringBuilder);
    }
}
