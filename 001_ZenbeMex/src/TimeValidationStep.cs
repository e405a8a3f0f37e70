/*
 * Validates field times during layout when the options ask for it and returns the updater's
 * result, with its failure flag recorded. When validation fails and fallback is enabled, it logs a
 * warning and uses the base computation instead.
 */
using System.Linq;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Settings;

internal sealed class TimeValidationStep : PageLayoutJob
{
    public TimeValidationStep(LayoutContext4 d, DrawingOptions e)
        : base(d, e)
    {
    }

    protected override ShapeGroup ComputeResult()
    {
        if (GetOptions().ValidateTimes())
        {
            using (NodeKindFilter x = new NodeKindFilter(GetDocument(), GetContext().Extent(), GetOptions().GetNodeKinds()))
            {
                // Failures are tracked when either fallback or reporting needs them.
                FieldUpdater2 f = new FieldUpdater2(GetContext(), GetOptions().FallBackOnFailure() || GetOptions().ReportFailures(), x);
                f.Run();

                // A failure with fallback enabled is not recorded; control leaves the using block,
                // so the filter is disposed before the base computation runs.
                if (f.HasFailed() == true && GetOptions().FallBackOnFailure() == true)
                {
                    LogFallback();
                }
                else
                {
                    SetFailed(f.HasFailed());
                    return f.GetResult();
                }
            }
        }

        return base.ComputeResult();
    }

    private void LogFallback()
    {
        GetContext().Layout().Log(LogLevel.Warning, LogCategory.Layout, StringTable2.Lookup(-2076961609));
    }
}
