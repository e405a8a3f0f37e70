/*
 * Wraps one Aspose.Slides table cell as a comparison node. It keeps the cell's style-change list,
 * style, change type, stored spans, bounds and child nodes in fields that its overridden read and
 * write methods expose. The cell's text frame supplies the displayed text and the key used to
 * match cells.
 */
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;

    using Aspose.Slides;

    internal sealed class CellComparisonItem : ParagraphStyleBase
    {
        private readonly ICell cell;
        private System.Collections.Generic.List<StyleChangeInfo> styleChangeList;
        private ChartTitleStyle style;
        private ChangeType changeType;
        private int rowSpan;
        private int colSpan;
        private List<ComparisonNode3> childs;
        private RectangleF absoluteBounds;

        /// <summary>
        /// Order matters here: the cell field is assigned before AddChilds runs, because AddChilds
        /// reads the cell's paragraphs. The two WriteChildren calls pick different overloads by
        /// list type, one for style changes and one for child nodes.
        /// </summary>
        internal CellComparisonItem(ICell cell)
        {
            this.WriteChildren(new List<StyleChangeInfo>());
            this.WriteStyleTarget((ChartTitleStyle)new ComparisonCellStyle(cell));
            this.cell = cell;
            this.WriteChangeType(ChangeType.None);
            this.WriteChildren(new List<ComparisonNode3>());

            this.AddChilds();
        }

        /// <summary>
        /// Style and change type are not set here, so they keep their field defaults. No paragraph
        /// children are added either.
        /// </summary>
        internal CellComparisonItem()
        {
            this.WriteChildren(new List<StyleChangeInfo>());

            // A new presentation is created only to host a throwaway 1x1 table, 100 wide and 50
            // high, whose single cell becomes the wrapped cell.
            Presentation presentation = new Presentation();
            double[] widths = new double[1];
            double[] heights = new double[1];

            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = 100;
            }

            for (int i = 0; i < heights.Length; i++)
            {
                heights[i] = 50;
            }

            ITable table = presentation.Slides[0].Shapes.AddTable(0, 0, widths, heights);
            this.cell = table[0, 0];
            this.WriteChildren(new List<ComparisonNode3>());
        }

        internal sealed override List<StyleChangeInfo> ReadStyleChanges()
        {
            return this.styleChangeList;
        }

        internal sealed override void WriteChildren(List<StyleChangeInfo> value)
        {
            this.styleChangeList = value;
        }

        /// <summary>
        /// A new wrapper is made on each call, around the cell's live text frame.
        /// </summary>
        public override TextFrameBase ReadTextFrame()
        {
            return new TextFrameWrapper2(this.cell.TextFrame);
        }

        internal sealed override ChartTitleStyle ReadStyleTarget()
        {
            return this.style;
        }

        internal sealed override void WriteStyleTarget(ChartTitleStyle value)
        {
            this.style = value;
        }

        public override string GetDisplayText()
        {
            return "Cell";
        }

        internal sealed override ChangeType ReadChangeType()
        {
            return this.changeType;
        }

        internal sealed override void WriteChangeType(ChangeType value)
        {
            this.changeType = value;
        }

        /// <summary>
        /// CellRowSpan and CellColSpan read the spans from the cell itself, while RowSpanValue and
        /// ColSpanValue return separately stored numbers that only their setters change.
        /// </summary>
        internal override int CellRowSpan()
        {
            return this.cell.RowSpan;
        }

        internal override int CellColSpan()
        {
            return this.cell.ColSpan;
        }

        internal override int RowSpanValue()
        {
            return this.rowSpan;
        }

        internal override void SetRowSpanValue(int value)
        {
            this.rowSpan = value;
        }

        internal override int ColSpanValue()
        {
            return this.colSpan;
        }

        internal override void SetColSpanValue(int value)
        {
            this.colSpan = value;
        }

        internal sealed override List<ComparisonNode3> ReadChildren()
        {
            return this.childs;
        }

        internal sealed override void WriteChildren(List<ComparisonNode3> value)
        {
            this.childs = value;
        }

        /// <summary>
        /// Adds to whatever list ReadChildren returns, so the children list must have been set
        /// first.
        /// </summary>
        internal override void AttachChild(ComparisonNode3 child)
        {
            this.ReadChildren().Add(child);
        }

        /// <summary>
        /// Adds one paragraph item for each paragraph in the cell's text frame, in the text frame's
        /// order.
        /// </summary>
        private void AddChilds()
        {
            foreach (IParagraph paragraph in this.cell.TextFrame.Paragraphs)
            {
                childNodes.Add(new ParagraphComparisonItem(paragraph));
            }
        }

        internal override object ReadSource()
        {
            return this.cell;
        }

        /// <summary>
        /// The key is the cell's whole text, so two cells with the same text get the same key, and
        /// empty cells share the same key.
        /// </summary>
        internal override string GetKey()
        {
            return this.ReadTextFrame().GetText();
        }

        /// <summary>
        /// Bounds are not computed from the cell; they stay empty until WriteBounds stores a value.
        /// </summary>
        internal override RectangleF ReadBounds()
        {
            return this.absoluteBounds;
        }

        internal override void WriteBounds(RectangleF value)
        {
            this.absoluteBounds = value;
        }
    }
