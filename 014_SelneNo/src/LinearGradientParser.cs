/*
 * Resolves a linear-gradient function into a FunctionExpression whose arguments are a direction
 * name, an angle and then the color stops in order. ResolveExtended checks the function name, and
 * ParseLinearGradient walks the argument nodes, first through ParseDirection and then repeatedly
 * through ParseColorStop. The three nested parsers add nothing to their base classes and are used
 * to try reading an angle, a color and a stop position. A CodecException2 from them means that
 * part is absent, not that the input is invalid.
 */
using System;
using System.Collections.Generic;
using Aspose.Css.Model.Type;

/// <summary>
/// Parses linear gradient functions.
/// </summary>
internal abstract class LinearGradientParser : ResolverBase
{
    private readonly FirstPositionParser firstPositionParser = new FirstPositionParser();

    private readonly SecondPositionParser secondPositionParser = new SecondPositionParser();

    private readonly AngleParser angleParser = new AngleParser();

    protected LinearGradientParser()
    {
    }

    protected override ValueCodeBase ResolveExtended(INodeTree node, StyleResolver resolver)
    {
        // The last character of the lowercased path is dropped before comparing with the expected
        // function name; any other name throws with the node's kind.
        string name = node.GetPath().ToLowerInvariant();
        name = name.Substring(0, name.Length - 1);
        if (name == StringTable.GetString(1522944785))
        {
            return ParseLinearGradient(name, node, resolver);
        }

        throw ErrorFactory.CreateUnexpectedValue(node.GetDepth());
    }

    private ValueCodeBase ParseLinearGradient(string name, INodeTree node, StyleResolver resolver)
    {
        // Arguments start at the node after the function node, and having none at all is an error.
        INodeTree current = node.GetNext();
        if (current == null)
        {
            throw CreateString(name);
        }

        List<ValueCodeBase> values = new List<ValueCodeBase>();
        int stopCount = 0;
        GradientDirection? direction;
        NumericValue angle;
        current = ParseDirection(name, current, resolver, out direction, out angle);
        if (direction.HasValue)
        {
            values.Add(new TextValue(direction.Value.ToString()));
            values.Add(angle);
            // The node returned by ParseDirection is skipped as well, so the stops start one node
            // further on.
            if (current != null)
            {
                current = current.GetFirstChild();
            }
        }
        else
        {
            // Without a direction the default is an angle of 180 in unit 11, the same unit used
            // for angles built from keywords.
            values.Add(new TextValue(GradientDirection.Angle.ToString()));
            values.Add(new NumericValue(180f, 11));
        }

        while (current != null)
        {
            CombinedNode stop;
            current = ParseColorStop(name, current, resolver, out stop);
            if (stop != null)
            {
                values.Add(stop);
                stopCount++;
            }

            // A node that is not a color stop is passed over here, because ParseColorStop returns
            // it unchanged.
            if (current != null)
            {
                current = current.GetFirstChild();
            }
        }

        // At least two color stops are required.
        if (stopCount < 2)
        {
            throw CreateString(name);
        }

        return new FunctionExpression(name, values.ToArray());
    }

    /// <summary>
    /// Tries an angle first. If that fails and the node has kind 47, its space-separated words set
    /// isLeft and isTop, with a later word overriding an earlier one, and the node is consumed even
    /// if no word matched.
    /// </summary>
    private INodeTree ParseDirection(string name, INodeTree node, StyleResolver resolver, out GradientDirection? direction, out NumericValue angle)
    {
        direction = null;
        angle = null;
        try
        {
            angle = (NumericValue)angleParser.Resolve(node, resolver);
            direction = GradientDirection.Angle;
            node = node.GetFirstChild();
        }
        catch (CodecException2)
        {
        }

        if (angle == null && node.GetDepth() == 47)
        {
            float? degrees = null;
            bool? isLeft = null;
            bool? isTop = null;
            foreach (string part in node.GetLabel().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string keyword = part.ToLowerInvariant();
                if (keyword == StringTable.GetString(1522928303))
                {
                    isLeft = true;
                }
                else if (keyword == StringTable.GetString(1522928310))
                {
                    isTop = true;
                }
                else if (keyword == StringTable.GetString(1522928312))
                {
                    isTop = false;
                }
                else if (keyword == StringTable.GetString(1522928272))
                {
                    isLeft = false;
                }
            }

            node = node.GetFirstChild();
            // Both flags together give a corner direction. One flag alone gives an angle: isLeft
            // true gives 270 and false gives 90, isTop true gives 0 and false gives 180.
            if (isLeft.HasValue && isTop.HasValue)
            {
                if (isLeft.Value && isTop.Value)
                {
                    direction = GradientDirection.TopLeft;
                }
                else if (!isLeft.Value && isTop.Value)
                {
                    direction = GradientDirection.TopRight;
                }
                else if (isLeft.Value && !isTop.Value)
                {
                    direction = GradientDirection.BottomLeft;
                }
                else
                {
                    direction = GradientDirection.BottomRight;
                }
            }
            else if (isLeft.HasValue)
            {
                degrees = isLeft.Value ? 270f : 90f;
                direction = GradientDirection.Angle;
            }
            else if (isTop.HasValue)
            {
                degrees = isTop.Value ? 0f : 180f;
                direction = GradientDirection.Angle;
            }

            if (degrees.HasValue)
            {
                angle = new NumericValue(degrees.Value, 11);
            }
        }

        return node;
    }

    /// <summary>
    /// A color is required, and if it cannot be read the node is returned unchanged with stop null.
    /// A position is optional and consumes its node only when it parses; otherwise the stop is
    /// built with position still null.
    /// </summary>
    private INodeTree ParseColorStop(string name, INodeTree node, StyleResolver resolver, out CombinedNode stop)
    {
        stop = null;
        TypedRecord color = null;
        TypedRecord position = null;
        try
        {
            color = (TypedRecord)firstPositionParser.Resolve(node, resolver);
            node = node.GetFirstChild();
        }
        catch (CodecException2)
        {
            return node;
        }

        try
        {
            if (node != null)
            {
                position = (TypedRecord)secondPositionParser.Resolve(node, resolver);
                node = node.GetFirstChild();
            }
        }
        catch (CodecException2)
        {
        }

        stop = CombinedNode.Create(color, position);
        return node;
    }

    private sealed class SecondPositionParser : CssProperty
    {
    }

    /// <summary>
    /// Adds nothing to CssColorParser; ParseColorStop uses it to read the color of each stop.
    /// </summary>
    private sealed class FirstPositionParser : CssColorParser
    {
    }

    private sealed class AngleParser : AnglePropertyBase
    {
    }
}
