/*
 * Reads an element from the stream and turns it into text box properties, or returns null when the
 * read object is not an Elem. Left and top internal margins come from two float attributes, with 1
 * passed as the default. Both margins are then forced to zero when the element's named child
 * carries one specific type and value pair.
 */
using ZenbeMex.Drawing;

namespace ZenbeMex.PELNELIN;

internal sealed class DrawingText : NodeBase<TextBoxProps>
{
    public DrawingText(Elem e, NodeFactory f) : base(e, f) { }

    protected override TextBoxProps LoadCore(Method m, string no)
    {
        if (base.Stream.ReadObject(m) is Elem parent)
        {
            var props = new TextBoxProps();
            props.InternalMarginLeft = (float)parent.AttrFloat(YFP.O(-745877584), 1d);
            props.InternalMarginTop = (float)parent.AttrFloat(YFP.O(-745880982), 1d);

            // The zeroing overrides whatever the attributes supplied, so a matching child always
            // yields 0 margins.
            if (IsNodeForLabelDrawingText(parent))
            {
                props.InternalMarginLeft = 0f;
                props.InternalMarginTop = 0f;
            }
            
            return props;
        }

        return null;
    }

    private static bool IsNodeForLabelDrawingText(Elem node)
    {
        string expectedValue = YFP.O(-745768569);
        string expectedType = YFP.O(-745719714);

        var bodyPr = node.FirstChildNamedElement<Elem>(YFP.O(-745768557), false);
            
        // The null-conditional calls leave both values null when the child is missing, so the node
        // then never matches unless expectedType itself is null.
        var attrType = bodyPr?.AttrEnum(YFP.O(-745917933), expectedType);
        var attrValue = bodyPr?.AttrValue(YFP.O(-745837538));

        return attrType == expectedType && attrValue == expectedValue;
    }
}
