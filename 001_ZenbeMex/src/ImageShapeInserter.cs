/*
 * Handles inline image-description blocks: FindMatch consumes the whole block and reports success,
 * and AcceptVisitor builds an inline image Shape on the writer's document. The shape gets alt
 * text, source name, an optional target location and a bracketed name. ResourceLoader3 then sizes
 * it from the linked image before the builder inserts it. IsMatchingContext accepts a block only
 * after a previous node that BracketedLinkRule pairs with it.
 */
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ImageShapeInserter : NameBoundReference
{
    public ImageShapeInserter()
    {
    }

    internal override bool ShouldSkipText(string name, int shapeType)
    {
        return false;
    }

    internal override bool FindMatch(Block2 block)
    {
        // Text names are never skipped, so any block reaching this point is taken whole.
        ConsumeBlock(block);
        return true;
    }

    internal override void AcceptVisitor(MarkdownWordWriter writer)
    {
        Document document = writer.GetBuilder().Document;
        Shape shape = new Shape(document, ZenbeMex.Drawing.ShapeType.Image)
        {
            WrapType = ZenbeMex.Drawing.WrapType.Inline
        };
        shape.SetShapeAttr(897, GetAltText());
        shape.ImageData.SourceFullName = GetTarget().GetSourceFullName();
        // Attribute 4103 is set only for a location other than the empty string; 897 above always
        // gets the alt text.
        if (GetTarget().GetTargetLocation() != string.Empty)
        {
            shape.SetShapeAttr(4103, GetTarget().GetTargetLocation());
        }
        shape.Name = GetBracketedName();
        ResourceLoader3 resourceLoader = new ResourceLoader3(document.ResourceLoadingCallback, document.WarningCallback);
        // Runs after SourceFullName is assigned and before insertion, using the document's own
        // loading and warning callbacks.
        resourceLoader.ApplyLinkedImageSize(shape);
        writer.GetBuilder().InsertNode(shape);
    }

    internal static bool IsMatchingContext(ChainedNode node, Block3 block)
    {
        ContextItem previous = node.GetPreviousNode();
        if (previous == null)
        {
            // Without a previous node there is nothing to pair with, so the context never matches.
            return false;
        }
        return BracketedLinkRule.MatchesBrackets(previous, block);
    }

    [SpecialName]
    internal override BlockType GetNodeKind()
    {
        return BlockType.ImageDescription;
    }

    [SpecialName]
    internal override BlockLevel GetNodeFlag()
    {
        return BlockLevel.Inline;
    }

    [SpecialName]
    protected override string GetName()
    {
        return StringTable2.Lookup(-2076248908);
    }
}
