/*
 * Progress notifier for the processing stage; when both checks pass, its constructor sets clac to
 * the number of paragraph nodes found under bndd.
 */
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class ParagraphCountLoader : DocumentLoadingNotifier
{
    internal ParagraphCountLoader(DocumentBase document, LoadOptions options) : base(document, options.ProgressCallback, LoadingStageType.Processing, 0)
    {
        if (this.bndq() && this.CanNotify())
        {
            this.clac = this.bndd.GetChildNodes(NodeType.Paragraph, true).Count;
        }
    }
}
