using System.Windows.Forms;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed partial class TableContext
{
    /// <summary>
    /// Initializes this instance without the revisions view.
    /// </summary>
    /// <param name="table"></param>
    internal TableContext(Table table)
        : this(table, false, false)
    {
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="table">Context - the table we are formatting or rendering.</param>
    /// <param name="useRevisionsView">Set to true to calculate width incorporating the revisions view.
    /// Set to false to calculate width as if there are no revisions in the tree at all.</param>
    /// <param name="isPreferred">Passed on to the auto-fit calculation.</param>
    internal TableContext(Table table, bool useRevisionsView, bool isPreferred = false)
    {
        // true selects RevisionsView.Final and false selects RevisionsView.Original.
        mUseRevisionsView = useRevisionsView ? RevisionsView.Final : RevisionsView.Original;

        // The revisions view and the auto-fit info are both assigned before CalculateWidths runs,
        // so it can read either of them.
        mAutoFitInfo = CalculateAutoFitInfo(table, isPreferred);
        CalculateWidths(table);
    }

    private int[] mColumnWidths;
    private int mColspan;
    private int[] mCellWidths;
    private int mStartCell;
    private int mBreakCell;
    private int mCellCount;
    private int mColumnCount;
    private readonly RevisionsView mUseRevisionsView;
    private int mWorkingWidth;
    private readonly AutoFitInfo mAutoFitInfo;
}
