/*
 * Rewrites run formatting across a node range: each shape, run or special character gets its run
 * properties replaced by ApplyFormat's result, and each structured document tag gets its contents
 * run properties replaced the same way; other node types are left alone. The base format and key
 * array are fixed at construction, and the interface visit entry simply delegates to the
 * overridable VisitChildren.
 */
using ZenbeMex;
namespace ZenbeMex
{
    internal partial class InlineShapeVisitor : IInlineVisitor
    {
        private readonly RunFormat baseFormat;
        private readonly int[] attributeKeys;
        /// <summary>
        /// Takes the base format from the inline itself and pairs it with a fixed key array.
        /// </summary>
        internal InlineShapeVisitor(ZenbeMex.Inline inline) : this(inline.GetRunFormat(), new int[] { 265, 130 })
        {
        }
        protected InlineShapeVisitor(RunFormat format, int[] keys)
        {
            baseFormat = format;
            attributeKeys = keys;
        }
        void IInlineVisitor.Visit(BarcodeResult range)
        {
            VisitChildren(range);
        }
        protected virtual void VisitChildren(BarcodeResult range)
        {
            foreach (ZenbeMex.Node node in range)
            {
                ZenbeMex.NodeType type = node.NodeType;
                switch (type)
                {
                    case ZenbeMex.NodeType.Shape:
                    case ZenbeMex.NodeType.Run:
                    case ZenbeMex.NodeType.SpecialChar:
                        NoteNode note = (NoteNode)node;
                        note.SetRunProperties(ApplyFormat(note.GetRunProperties(), node));
                        break;
                    case ZenbeMex.NodeType.StructuredDocumentTag:
                        ZenbeMex.Markup.StructuredDocumentTag tag = (ZenbeMex.Markup.StructuredDocumentTag)node;
                        tag.SetContentsRunProperties(ApplyFormat(tag.GetContentsRunProperties(), node));
                        break;
                }
            }
        }
    }
}
