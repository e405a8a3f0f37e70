/*
 * Splits a 'background' shorthand value into five longhand parts: attachment, color, image,
 * position and repeat. CollectBorderRules first reads each longhand property's keyword table from
 * the resolver. It then sorts every node of the value chain into one list per longhand, using the
 * node's depth code and, for keywords, a table lookup. Each list is written through tib with the
 * same important flag. A color list that is still empty receives a string node built from a table
 * entry before the writes.
 */
using System.Collections.Generic;

///<summary>
/// 'background' shorthand property decomposer
///</summary>
internal sealed class BackgroundShorthandHandler : ParameterWriterBase
{
    //methods
    public BackgroundShorthandHandler()
    {
    }

    //properties
    public override string GetName()
    {
        return StringTable.GetString(1522936877);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Background;
    }

    public override bool IsInherited()
    {
        return false;
    }

    //methods
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        // Each cast expects the resolver to return that concrete property type for the key. Any
        // other type throws InvalidCastException.
        NamedDictionary<ValueCodeBase> attachments = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BackgroundAttachment)).GetEntries();
        NamedDictionary<ValueCodeBase> colors = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BackgroundColor)).GetEntries();
        NamedDictionary<ValueCodeBase> images = ((LinearGradientParser)resolver.GetPropertyByKey(CssProperty2.BackgroundImage)).GetEntries();
        NamedDictionary<ValueCodeBase> positions = ((TokenResolver)resolver.GetPropertyByKey(CssProperty2.BackgroundPosition)).GetEntries();
        NamedDictionary<ValueCodeBase> repeats = ((PropertyBase)resolver.GetPropertyByKey(CssProperty2.BackgroundRepeat)).GetEntries();

        List<INodeTree> attachmentValues = new List<INodeTree>();
        List<INodeTree> colorValues = new List<INodeTree>();
        List<INodeTree> imageValues = new List<INodeTree>();
        List<INodeTree> positionValues = new List<INodeTree>();
        List<INodeTree> repeatValues = new List<INodeTree>();

        // DetachChain yields the value's nodes as separate items, and GetDepth picks the list each
        // node goes to.
        foreach (INodeTree node in OperandBase.DetachChain(value))
        {
            switch (node.GetDepth())
            {
                // A depth 12 node goes into all five lists, so it is written for every longhand.
                case 12:
                    attachmentValues.Add(node);
                    colorValues.Add(node);
                    imageValues.Add(node);
                    positionValues.Add(node);
                    repeatValues.Add(node);
                    break;
                case 35:
                    // Keywords are lowered, so matching ignores case. The tables are tried in a
                    // fixed order (attachment, color, image, position, repeat), and a keyword
                    // known to several tables goes only to the first match.
                    string keyword = node.GetLabel().ToLowerInvariant();
                    if (attachments.Get(keyword) != null)
                    {
                        attachmentValues.Add(node);
                    }
                    else if (colors.Get(keyword) != null)
                    {
                        colorValues.Add(node);
                    }
                    else if (images.Get(keyword) != null)
                    {
                        imageValues.Add(node);
                    }
                    else if (positions.Get(keyword) != null)
                    {
                        positionValues.Add(node);
                    }
                    else if (repeats.Get(keyword) != null)
                    {
                        repeatValues.Add(node);
                    }
                    else if (StringTable.GetString(1522926965) != keyword)
                    {
                        throw CreateShort(node.GetDepth());
                    }
                    break;
                case 27:
                    colorValues.Add(node);
                    break;
                case 24:
                case 41:
                    imageValues.Add(node);
                    break;
                // Depth codes 13 through 23 all count as position values.
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    positionValues.Add(node);
                    break;
                // Depth 4 nodes are skipped; any depth not listed throws.
                case 4:
                    break;
                default:
                    throw CreateShort(node.GetDepth());
            }
        }
        // Color is the only longhand given a fallback; the other four lists may be written empty.
        if (colorValues.Count == 0)
        {
            colorValues.Add(OperandBase.CreateString(null, StringTable.GetString(1522935026)));
        }
        tib(writer, StringTable.GetString(1522936860), attachmentValues, important);
        tib(writer, StringTable.GetString(1522937072), colorValues, important);
        tib(writer, StringTable.GetString(1522937065), imageValues, important);
        tib(writer, StringTable.GetString(1522937030), positionValues, important);
        tib(writer, StringTable.GetString(1522937016), repeatValues, important);
    }
}
