using System.Diagnostics;

using ZenbeMex;
using ZenbeMex.Tables;

using System;
using System.Text;

/// <summary>
/// Extracts only the text from the document.
/// </summary>
internal class PlainTextVisitor : DocumentVisitor
{
    /// <summary>
    /// Gets or sets _builder.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StringBuilder _builder;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlainTextVisitor"/> class.
    /// </summary>
    protected PlainTextVisitor()
    {
        // The constructor is protected, so only subclasses can create a visitor. Text accumulates
        // across visits until ResetText is called.
        this._builder = new StringBuilder();
    }

    /// <summary>
    /// Called when the visitor finishes visiting a <see cref="Cell"/> node.
    /// </summary>
    /// <param name="cell"> The <see cref="Cell"/> node that was visited. </param>
    /// <returns> The <see cref="VisitorAction"/> to be performed after visiting the <see cref="Cell"/> node. </returns>
    public override VisitorAction VisitCellEnd(Cell cell)
    {
        // '\a' matches ZenbeMex ControlChar.Cell. Because a row end also appends '\a', the
        // last cell of a row is followed by two of them.
        this._builder.Append('\a');

        return base.VisitCellEnd(cell);
    }

    /// <summary>
    /// Called when the visitor finishes visiting a <see cref="Row"/> node.
    /// </summary>
    /// <param name="row"> The <see cref="Row"/> node that was visited. </param>
    /// <returns> The <see cref="VisitorAction"/> to be performed after visiting the <see cref="Row"/> node. </returns>
    public override VisitorAction VisitRowEnd(Row row)
    {
        this._builder.Append('\a');

        return base.VisitRowEnd(row);
    }

    /// <summary>
    /// Called when the visitor finishes visiting a <see cref="Paragraph"/> node.
    /// </summary>
    /// <param name="paragraph"> The <see cref="Paragraph"/> node that was visited. </param>
    /// <returns> The <see cref="VisitorAction"/> to be performed after visiting the <see cref="Paragraph"/> node. </returns>
    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        // There is no line break after the last paragraph of a cell, because the cell adds '\a'.
        // There is none after the last paragraph of a section, because the next section adds its
        // own. An empty paragraph gets none either. Count counts child nodes, so a paragraph
        // holding any child node counts as non-empty.
        if (!paragraph.IsEndOfCell && !paragraph.IsEndOfSection && paragraph.Count > 0)
            this._builder.AppendLine();

        //Add an extra line break after a non-empty paragraph that belongs to a header or footer.
        if (paragraph.Count > 0 && paragraph.ParentNode != null && paragraph.ParentNode.NodeType == NodeType.HeaderFooter)
        {
            this._builder.AppendLine();
        }
        return base.VisitParagraphEnd(paragraph);
    }

    /// <summary>
    /// Called when the visitor finishes visiting a <see cref="Run"/> node.
    /// </summary>
    /// <param name="run"> The <see cref="Run"/> node that was visited. </param>
    /// <returns> The <see cref="VisitorAction"/> to be performed after visiting the <see cref="Run"/> node. </returns>
    public override VisitorAction VisitRun(Run run)
    {
        // Page and section breaks ('\f') are dropped. Line breaks ('\v') and column breaks
        // ('\x0e') become Environment.NewLine, as in the ZenbeMex ControlChar values.
        string txt = run.Text.Replace("\f", "").Replace("\v", System.Environment.NewLine).Replace("\x0e", System.Environment.NewLine);
        this._builder.Append(txt);

        return base.VisitRun(run);
    }

    /// <summary>
    /// Called when the visitor starts visiting a <see cref="Section"/> node.
    /// </summary>
    /// <param name="section"> The <see cref="Section"/> that was visited. </param>
    /// <returns> The <see cref="VisitorAction"/> to be performed before accepting the node without visiting. </returns>
    public override VisitorAction VisitSectionStart(Section section)
    {
        // Separate a section from the previous one with a line break.
        if (section.PreviousSibling != null)
            this._builder.AppendLine();

        return base.VisitSectionStart(section);
    }

    /// <summary>
    /// Gets the collected text.
    /// </summary>
    /// <returns> The <see cref="System.String"/>. </returns>
    public string GetText()
    {
        // Calling this does not clear the text, so repeated calls return everything collected so
        // far.
        return this._builder.ToString();
    }

    /// <summary>
    /// Clears text.
    /// </summary>
    protected void ResetText()
    {
        // A new builder is created, so text returned earlier by GetText is not affected.
        this._builder = new StringBuilder();
    }
}
