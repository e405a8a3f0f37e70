/*
 * Builds a NodeList expression from a linked chain of value nodes, selecting the item type by each
 * node's short code. Code 41 becomes a FunctionExpression with one TextIdentifier argument joined
 * from its child nodes, or with no arguments when it has no children. Any code not handled throws
 * the error created by CharTables.
 */
using System;

internal sealed class FunctionParser : OperandBuilder
{
  public override string Keyword() => ResourceStrings2.GetString(-923359733);

  public override CssProperty GetValueType() => CssProperty.Src;

  public override bool IsConstant() => false;

  public override CodedValue CreateExpression(IValueAccessor node, StyleResolver resolver)
  {
    string text;
    NodeList list = new NodeList();
    // Walks the chain through GetNext until it reaches null, so a null start yields an empty list.
    for (; node != null; node = node.GetNext())
    {
      switch (node.GetShortValue())
      {
        case 0:
          list.Add(new NamedRecord3(node));
          continue;
        case 24:
        case 36:
          list.Add(new StringToken2(node.GetDescription()));
          continue;
        case 41:
          string name = node.GetTitle();
          TextIdentifier identifier = null;
          if (node.GetSibling() != null)
          {
            text = string.Empty;
            // Children are joined with a separator string. A separator is added only after text
            // has been collected: children "a" and "b" give "a", the separator, then "b".
            for (IValueAccessor child = node.GetSibling(); child != null; child = child.GetNext())
            {
              switch (child.GetShortValue())
              {
                case 35:
                case 36:
                  if (text.Length != 0)
                    text += ResourceStrings2.GetString(-923334665);
                  text += child.GetDescription();
                  break;
                default:
                  throw CharTables.CreateShortError(child.GetShortValue());
              }
            }
            identifier = new TextIdentifier(text);
          }
          if (identifier != null)
          {
            // Drops the title's last character to form the name, so a title of length n gives n-1
            // characters and an empty title makes Substring throw.
            list.Add(new FunctionExpression(name.Substring(0, name.Length - 1), new CodedValue[1]
            {
              identifier
            }));
            continue;
          }
          list.Add(new FunctionExpression(name.Substring(0, name.Length - 1), Array.Empty<CodedValue>()));
          continue;
        default:
          throw CharTables.CreateShortError(node.GetShortValue());
      }
    }
    return list;
  }

  public override CodedValue CreateDefault() => new NodeList();
}
