/*
 * Turns a chain of parsed sibling tokens for the Src property into an OptionList holding one value
 * per token. Plain tokens, string-like tokens and function tokens each map to their own value
 * type, and any other token type stops parsing with an error from ErrorFactory. Empty values are
 * not allowed, and CreateRoot returns an empty list.
 */
using System;

internal sealed class ExpressionParser : BaseFontResolver
{
    public override string GetName()
    {
        return StringDecoder.DecodeString(312676007);
    }

    public override CssProperty GetKind()
    {
        return CssProperty.Src;
    }

    public override bool IsEmptyAllowed()
    {
        return false;
    }

    public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
    {
        OptionList list = new OptionList();
        // The loop walks siblings through GetNext, so a null start yields an empty list.
        for (; context != null; context = context.GetNext())
        {
            short tokenType = context.GetTokenType();
            switch (tokenType)
            {
                // Token type 0 is stored by wrapping the whole context.
                case 0:
                    list.Add(new NamedValue2(context));
                    continue;
                case 24:
                case 36:
                    list.Add(new NamedValueType(context.GetStringValue()));
                    continue;
                // For a function token, its children may only be of types 35 or 36. They are
                // joined into one text argument, and any other child type throws.
                case 41:
                    TextToken argument = null;
                    if (context.GetFirstChild() != null)
                    {
                        string text = string.Empty;
                        for (Context2 child = context.GetFirstChild(); child != null; child = child.GetNext())
                        {
                            short childType = child.GetTokenType();
                            if (childType == 35 || childType == 36)
                            {
                                // The separator goes only between items, so two children get one
                                // separator and a single child gets none.
                                if (text.Length != 0)
                                {
                                    text += StringDecoder.DecodeString(312691584);
                                }

                                text += child.GetStringValue();
                            }
                            else
                            {
                                throw ErrorFactory.CreateShortError(childType);
                            }
                        }

                        argument = new TextToken(text);
                    }

                    // The last character of the function name is dropped before the name is
                    // stored. A function with no children gets an empty argument list.
                    string name = context.GetFunctionName();
                    if (argument != null)
                    {
                        list.Add(new FunctionValue(name.Substring(0, name.Length - 1), new ValueBase[] { argument }));
                        continue;
                    }

                    list.Add(new FunctionValue(name.Substring(0, name.Length - 1), Array.Empty<ValueBase>()));
                    continue;
                default:
                    throw ErrorFactory.CreateShortError(context.GetTokenType());
            }
        }

        return list;
    }

    public override ValueBase CreateRoot()
    {
        return new OptionList();
    }
}
