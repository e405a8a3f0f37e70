/*
 * Splits a list-style shorthand value into three longhand values. The kind of each detached node
 * decides where it goes: kind 12 goes to all three lists, and a kind 35 keyword goes to every list
 * whose lookup knows its lower-cased text. Kinds 24, 36 and 41 go only to the image list, and
 * other kinds are dropped. Each list is then written through the base ApplyValue with the same
 * important flag.
 */
using System.Collections.Generic;

/// <summary>
/// Splits the list-style shorthand into its type, position and image parts.
/// </summary>
internal sealed class ListMarkerRenderer : PropertyBinderBase
{
    public override string GetName() => StringDecoder.DecodeString(312702184);

    public override CssProperty GetKind() => CssProperty.ListStyle;

    public override bool IsEmptyAllowed() => false;

    public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
    {
        // The lookups come from the parsers registered for the three longhand properties; the
        // image parser is cast to GradientAngleParser.
        var typeLookup = ((NamedValueReader)context.csho(CssProperty.ListStyleType)).GetLookup();
        var positionLookup = ((NamedValueReader)context.csho(CssProperty.ListStylePosition)).GetLookup();
        var imageLookup = ((GradientAngleParser)context.csho(CssProperty.ListStyleImage)).GetLookup();

        var typeNodes = new List<Context2>();
        var positionNodes = new List<Context2>();
        var imageNodes = new List<Context2>();

        foreach (var node in ExpressionNode.Detach(value))
        {
            switch (node.Kind())
            {
                case 12:
                    typeNodes.Add(node);
                    positionNodes.Add(node);
                    imageNodes.Add(node);
                    break;
                case 35:
                    var keyword = node.GetText().ToLowerInvariant();
                    if (typeLookup.ceqg(keyword) != null)
                    {
                        typeNodes.Add(node);
                    }
                    if (positionLookup.ceqg(keyword) != null)
                    {
                        positionNodes.Add(node);
                    }
                    if (imageLookup.ceqg(keyword) != null)
                    {
                        imageNodes.Add(node);
                    }
                    break;
                case 24:
                case 36:
                case 41:
                    imageNodes.Add(node);
                    break;
            }
        }

        // An image part is always written: when none was found, a single identifier node built
        // from a fixed string takes its place. The type and position lists may still be empty.
        if (imageNodes.Count == 0)
        {
            imageNodes.Add(ExpressionNode.CreateIdentifier(null, StringDecoder.DecodeString(312695084)));
        }

        ApplyValue(writer, StringDecoder.DecodeString(312702118), typeNodes, important);
        ApplyValue(writer, StringDecoder.DecodeString(312702080), positionNodes, important);
        ApplyValue(writer, StringDecoder.DecodeString(312702201), imageNodes, important);
    }
}
