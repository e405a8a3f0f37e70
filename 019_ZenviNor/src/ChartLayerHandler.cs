/*
 * Keeps a PatternFill as its editable root and moves text data between it and a PSD resource
 * block. Attach stores the block and loads its text items into the pattern, and Reset writes the
 * pattern's text properties back to that stored block. Populate appends text layers built from the
 * pattern to a block's existing children.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class ChartLayerHandler : Processor
{
    private PatternFill pattern;
    private PsdResourceBlock block;

    public ChartLayerHandler()
    {
        pattern = new PatternFill();
        pattern.SetTitle(ResourceStrings2.GetString(-923671277));
    }

    public override void Populate(PsdResourceBlock target)
    {
        List<ContainerSegment> children = new List<ContainerSegment>(target.GetChildren());
        PsdDescriptorMapper.AppendTextLayers(pattern, children);
        target.SetChildren(children.ToArray());
    }

    public override int GetDepth()
    {
        return 2;
    }

    public override void Render(int[] pixels, ZenviNor.Rectangle area, int stride, ArgbColor4 color, ImageSource source)
    {
    }

    public override void Reset()
    {
        PsdDescriptorMapper.WriteTextProperties(pattern, block);
    }

    public override ChangeNotifier4 GetRoot()
    {
        return pattern;
    }

    public override void SetRoot(ChangeNotifier4 root)
    {
        // Roots other than a PatternFill, including null, raise FormatException, so the field
        // always holds a PatternFill.
        if (root == null || !(root is PatternFill))
            throw new FormatException(ResourceStrings2.GetString(-923794788));
        pattern = (PatternFill)root;
    }

    public override void Attach(ContainerSegment segment)
    {
        block = (PsdResourceBlock)segment;
        PsdDescriptorMapper.ReadTextItems(pattern, segment);
    }
}
