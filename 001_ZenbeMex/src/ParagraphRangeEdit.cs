using System.Collections.Generic;
using ZenbeMex;

internal sealed class ParagraphRangeEdit : IContentSink
{
    private readonly IEnumerable<Node> startRuns;
    private readonly Paragraph insertAfterParagraph;
    private readonly Paragraph backwardImportParagraph;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParagraphRangeEdit"/> class.
    /// </summary>
    /// <param name="startRunCollection">Start run collection.</param>
    /// <param name="paragraphToBeInsertedAfter">Paragraph to be inserted after.</param>
    /// <param name="paragraphAtPositionOfBackwardImport">Paragraph at position of backward import.</param>
    internal ParagraphRangeEdit(IEnumerable<Node> startRunCollection, Paragraph paragraphToBeInsertedAfter, Paragraph paragraphAtPositionOfBackwardImport)
    {
        startRuns = startRunCollection;
        insertAfterParagraph = paragraphToBeInsertedAfter;
        backwardImportParagraph = paragraphAtPositionOfBackwardImport;
    }

    void IContentSink.Apply(NodeRange context)
    {
        // The selection is built per call from the stored runs and paragraph.
        NodeSelection nodeg = new NodeSelection(startRuns, insertAfterParagraph);
        // Both ends are resolved to their enclosing paragraphs before editing.
        Paragraph beginPara = (Paragraph)context.StartPoint().GetNode().GetAncestor(NodeType.Paragraph);
        Paragraph endPara = (Paragraph)context.EndPoint().GetNode().GetAncestor(NodeType.Paragraph);

        ParagraphEditor.ApplyToRange(context, beginPara, endPara, nodeg, backwardImportParagraph);
    }
}
