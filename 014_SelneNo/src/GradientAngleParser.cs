/*
 * Turns a gradient function node into a FunctionValue whose arguments are a direction label, an
 * angle and then the color stops. CreateTypedResolver accepts only one function name.
 * ParseGradient reads an optional direction through ParseDirection and then reads stops through
 * ParseStop until the operands run out; fewer than two stops throws. A DecodeException2 from a
 * nested parser means the node is not of that kind, and the code moves on rather than failing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Parses the direction and the color stops of a gradient function.
/// </summary>
internal abstract class GradientAngleParser : ResolverBase
{
    private readonly LeadingPartParser m_leadingParser = new LeadingPartParser();
    private readonly TrailingPartParser m_trailingParser = new TrailingPartParser();
    private readonly AngleValueParser m_angleParser = new AngleValueParser();

    protected GradientAngleParser()
    {
    }

    protected override ValueBase CreateTypedResolver(Context2 node, ParseContext context)
    {
        string name = node.GetSymbol().ToLowerInvariant();
        // The last character of the lower-cased symbol is dropped before the name check; an empty
        // symbol makes Substring throw ArgumentOutOfRangeException.
        name = name.Substring(0, name.Length - 1);
        if (name == StringDecoder.DecodeString(312678390))
        {
            return ParseGradient(name, node, context);
        }

        throw ErrorFactory.CreateShortError(node.Kind());
    }

    private ValueBase ParseGradient(string name, Context2 node, ParseContext context)
    {
        var current = node.GetOperand();
        if (current == null)
        {
            throw CreateFontFromKey(name);
        }

        var values = new List<ValueBase>();
        int stopCount = 0;

        current = ParseDirection(name, current, context, out LabelAnchor? anchor, out LengthValue angle);
        if (anchor.HasValue)
        {
            values.Add(new TextToken(anchor.Value.ToString()));
            values.Add(angle);
            if (current != null)
            {
                current = current.Next();
            }
        }
        else
        {
            // Without a direction, the result still starts with an Angle label and a LengthValue
            // of 180, built with the same second argument 11 that ParseDirection uses, so every
            // result has the same two leading arguments.
            values.Add(new TextToken(LabelAnchor.Angle.ToString()));
            values.Add(new LengthValue(180f, 11));
        }

        while (current != null)
        {
            // A node that cannot be read as a color comes back unchanged with a null stop. The
            // Next call below then steps past it, so unreadable operands are dropped rather than
            // counted.
            current = ParseStop(name, current, context, out KilPair stop);
            if (stop != null)
            {
                values.Add(stop);
                stopCount++;
            }

            if (current != null)
            {
                current = current.Next();
            }
        }

        // Only stops that were actually built are counted, so one color followed by an unreadable
        // operand still throws.
        if (stopCount < 2)
        {
            throw CreateFontFromKey(name);
        }

        return new FunctionValue(name, values.ToArray());
    }

    private Context2 ParseDirection(string name, Context2 node, ParseContext context, out LabelAnchor? anchor, out LengthValue angle)
    {
        anchor = null;
        angle = null;

        try
        {
            angle = (LengthValue)m_angleParser.CreateExpression(node, context);
            anchor = LabelAnchor.Angle;
            node = node.Next();
        }
        catch (DecodeException2)
        {
        }

        // In the keyword form, each word of the node's text sets left or top to true or false, and
        // a later word overrides an earlier one.
        if (angle == null && node.Kind() == 47)
        {
            float? degrees = null;
            bool? left = null;
            bool? top = null;

            foreach (string part in node.GetText().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string word = part.ToLowerInvariant();
                if (word == StringDecoder.DecodeString(312694368))
                {
                    left = true;
                }
                else if (word == StringDecoder.DecodeString(312694361))
                {
                    top = true;
                }
                else if (word == StringDecoder.DecodeString(312694383))
                {
                    top = false;
                }
                else if (word == StringDecoder.DecodeString(312694391))
                {
                    left = false;
                }
            }

            // The keyword node is consumed even when no word matched; anchor then stays null and
            // the caller adds the default direction.
            node = node.Next();

            // When both axes are set, the result is a corner anchor with a null angle. A single
            // axis gives an Angle anchor of 270 or 90 for left, or 0 or 180 for top.
            if (left.HasValue && top.HasValue)
            {
                if (left.Value && top.Value)
                {
                    anchor = LabelAnchor.TopLeft;
                }
                else if (!left.Value && top.Value)
                {
                    anchor = LabelAnchor.TopRight;
                }
                else if (left.Value && !top.Value)
                {
                    anchor = LabelAnchor.BottomLeft;
                }
                else
                {
                    anchor = LabelAnchor.BottomRight;
                }
            }
            else if (left.HasValue)
            {
                degrees = left.Value ? 270f : 90f;
                anchor = LabelAnchor.Angle;
            }
            else if (top.HasValue)
            {
                degrees = top.Value ? 0f : 180f;
                anchor = LabelAnchor.Angle;
            }

            if (degrees.HasValue)
            {
                angle = new LengthValue(degrees.Value, 11);
            }
        }

        return node;
    }

    private Context2 ParseStop(string name, Context2 node, ParseContext context, out KilPair stop)
    {
        stop = null;
        LineStyleBase color = null;
        LineStyleBase position = null;

        try
        {
            // A stop needs a color. If the leading parser fails, the node is returned unread and
            // stop stays null.
            color = (LineStyleBase)m_leadingParser.CreateExpression(node, context);
            node = node.Next();
        }
        catch (DecodeException2)
        {
            return node;
        }

        // The position is optional. When it fails, position stays null and the returned node is
        // the one after the color, which the caller's Next then steps past.
        try
        {
            if (node != null)
            {
                position = (LineStyleBase)m_trailingParser.CreateExpression(node, context);
                node = node.Next();
            }
        }
        catch (DecodeException2)
        {
        }

        stop = KilPair.Create(color, position);
        return node;
    }

    private sealed class LeadingPartParser : ColorSpecBase
    {
    }

    private sealed class AngleValueParser : OperatorMapper
    {
    }

    private sealed class TrailingPartParser : IListItemBase2
    {
    }
}
