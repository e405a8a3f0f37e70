/*
 * Represents one paragraph of diagram text as a node in the comparison tree, holding its text,
 * parent link, style, change type and style-change records, and turning the text into an
 * Aspose.Diagram Txt object on request.
 */
namespace GalnoRas.Comparison.Diagram
{
    using Aspose.Diagram;
    using GalnoRas.Comparison.Options;
    using GalnoRas.Comparison.Result;
    
    internal class ComparisonParagraph : ITextNode, IComparisonNode2
    {
        public string ComparisonNodeType
        {
            get { return "Paragraph"; }
        }

        public IComparisonNode2 Parent { get; set; }
        public IComparisonNode2 VirtualParent { get; set; }

        public string Text { get; set; }
        public IStyledText Style { get; set; }

        /// <summary>
        /// A new node starts with a fresh default style, an empty style-change array and an empty
        /// update status, while Index, NodePosition and Type keep their default values.
        /// </summary>
        internal ComparisonParagraph(string text, IComparisonNode2 parent)
        {
            Text = text;
            Style = new ComparisonTextStyle();
            StyleChangeInfo = new StyleChangeInfo[] { };
            StatusForUpdate = "";
            Parent = parent;
        }

        public IComparisonNode2 Clone()
        {
            // Array.Clone gives a new array over the same elements, and VirtualParent is not set,
            // so the copy's VirtualParent is null.
            var paragraph = new ComparisonParagraph(Text, Parent)
            {
                Index = Index,
                Type = Type,
                StyleChangeInfo = (StyleChangeInfo[])StyleChangeInfo.Clone(),
                NodePosition = NodePosition,
                Parent = Parent,
                StatusForUpdate = this.StatusForUpdate,
                Style = Style.Clone()
            };

            return paragraph;
        }

        public int Index { get; set; }

        public int NodePosition { get; set; }

        public string StatusForUpdate { get; set; }
        public ChangeType Type { get; set; }
        public StyleChangeInfo[] StyleChangeInfo { get; set; }

        /// <summary>
        /// Each call builds a new Txt from Text alone, so Style is not carried into the returned
        /// object.
        /// </summary>
        public object GetAsposeObject()
        {
            return new Txt(Text);
        }
    }
}
