/*
 * Controls whitespace handling while walking inline structured document tags, using the inline SDT
 * walker behavior. It stops descending at drawing boundaries or inline stories, and it turns every
 * whitespace character into a plain space before the base class renders it.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing.Core.Behaviors.SignificantWhitespacers;
using ZenbeMex.Drawing.Core.Behaviors;
namespace ZenbeMex.Drawing.Core.Behaviors.SignificantWhitespacers
{
    internal class StructuredDocumentTagSignificantWhitespacer : SignificantWhitespacer
    {
        internal StructuredDocumentTagSignificantWhitespacer(WalkerForModeler walker)
            : base(walker, WalkerBehavior.MeInlineSdtBehaviorInstance)
        {
        }

        protected override bool ChildrenShouldBeExamined(Node node, Node segmentEnd)
        {
            // Children are skipped when the segment end lies across a drawing boundary or is an
            // inline story; any other end allows descent.
            if (NodeUtil.IsAcrossDrawingBoundary(segmentEnd) || segmentEnd is InlineStory)
                return false;
            return true;
        }

        protected override StringBuilder RenderSignificantLayoutCharacter(StringBuilder sb, char renderedCharacter, int charIndex)
        {
            // For example, a tab or line break becomes ' ' while 'a' passes through unchanged.
            char charToRender = Char.IsWhiteSpace(renderedCharacter) ? '\u0020' : renderedCharacter;
            return base.RenderSignificantLayoutCharacter(sb, charToRender, charIndex);
        }

        protected override OleCharacterChunk RenderClosedShape(OleCharacterChunk lastChunk, ShapeSubsetChunk renderedShape, int charIndex)
        {
            return base.RenderClosedShape(lastChunk, renderedShape, charIndex);
        }
    }
}
