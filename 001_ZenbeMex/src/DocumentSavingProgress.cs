/*
 * Reports save progress as steps over the document's paragraph count and passes each update to the
 * save options' progress callback. Nothing is reported unless a callback is set and both the base
 * check and the save format allow progress.
 */
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class DocumentSavingProgress : ProgressCallbackBase<IDocumentSavingCallback, DocumentSavingArgs>
{
    private readonly int mTotalSteps;
    private int mCurrentStep;
    private readonly SaveFormat mSaveFormat;

    internal DocumentSavingProgress(DocumentBase document, SaveOptions saveOptions, SavingStageType stageType)
        : base(document, saveOptions.ProgressCallback, (int)stageType)
    {
        mSaveFormat = saveOptions.SaveFormat;
        // mTotalSteps stays 0 when progress is off, so the paragraphs are not counted.
        if (HasCallback() && IsEnabled())
        {
            mTotalSteps = Document.GetChildNodes(NodeType.Paragraph, true).Count;
        }
    }

    internal void ReportStart()
    {
        ReportStart(1);
    }

    internal void ReportStart(int steps)
    {
        // Adds steps minus one here because Report adds the last one: from step 3, ReportStart(4)
        // ends at 7.
        mCurrentStep += steps - 1;
        Report(false);
    }

    internal void ReportEnd()
    {
        Report(true);
    }

    protected override void NotifyCallback(DocumentSavingArgs args)
    {
        if (args == null)
        {
            return;
        }
        Callback.Notify(args);
    }

    protected override bool IsEnabled()
    {
        return base.IsEnabled() && SaveFormatHelper.SupportsProgress(mSaveFormat);
    }

    private void Report(bool isEnd)
    {
        if (!IsEnabled() || !HasCallback())
        {
            return;
        }
        SaveStageWeights weights = new SaveStageWeights();
        // An end report jumps straight to the total, whatever steps came before it.
        mCurrentStep = isEnd ? mTotalSteps : mCurrentStep + 1;
        ColumnSpec2 progress = CreateProgress(mCurrentStep, mTotalSteps, weights);
        NotifyCallback(progress != null ? new DocumentSavingArgs(progress, weights) : null);
    }
}
