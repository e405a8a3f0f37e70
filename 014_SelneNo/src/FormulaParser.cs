/// <summary>
/// Resolves the src property from a node chain into a ValueList. Kinds 24 and 36 become
/// StringLiterals, kind 41 becomes a FunctionExpression, kind 0 is wrapped in neh, and any other
/// kind throws. The default value is an empty ValueList, and the property is not inherited.
/// </summary>
internal sealed class FormulaParser : PropertyRule
{
    public FormulaParser()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName() => StringTable.GetString(1522946784);
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetBreakKind() => CssProperty2.Src;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited() => false;

    public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
    {
        var values = new ValueList();
        // A null start node gives an empty list.
        for (; node != null; node = node.GetFirstChild())
        {
            var kind = node.GetDepth();
            switch (kind)
            {
                case 24:
                case 36:
                    values.ckhk(new StringLiteral(node.GetLabel()));
                    break;
                case 41:
                {
                    TextValue argument = null;
                    if (node.GetNext() != null)
                    {
                        string text = string.Empty;
                        // Arguments start at GetNext and follow GetFirstChild. Only kinds 35 and
                        // 36 are allowed, and their labels are joined with a fixed separator into
                        // one TextValue. Example: labels a and b give a, separator, b.
                        for (var child = node.GetNext(); child != null; child = child.GetFirstChild())
                        {
                            var childKind = child.GetDepth();
                            switch (childKind)
                            {
                                case 35:
                                case 36:
                                    if (text.Length != 0) text += StringTable.GetString(1522931482);
                                    text += child.GetLabel();
                                    break;
                                default:
                                    throw ErrorFactory.azbe(childKind);
                            }
                        }
                        argument = new TextValue(text);
                    }

                    // The path's last character is cut off to form the name; for example, a
                    // five-character path yields its first four characters. With no argument node,
                    // the expression gets an empty argument array.
                    var path = node.GetPath();
                    if (argument != null)
                    {
                        values.ckhk(new FunctionExpression(path.Substring(0, path.Length - 1), new ValueCodeBase[] { argument }));
                    }
                    else
                    {
                        values.ckhk(new FunctionExpression(path.Substring(0, path.Length - 1), new ValueCodeBase[0]));
                    }
                    break;
                }
                case 0:
                    values.ckhk(new neh(node));
                    break;
                default:
                    throw ErrorFactory.azbe(node.GetDepth());
            }
        }

        return values;
    }
    public override ValueCodeBase GetDefaultValue() => new ValueList();
}
