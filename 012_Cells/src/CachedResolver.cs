/*
 * Resolves a cell result through the ChartSeriesBuilder returned by bcvt() and caches it in the
 * anmd entry, so later calls return the stored value at once. The builder receives an index read
 * from anme at offset anmf + 2.
 */
using System;

internal sealed class CachedResolver : ResolverBase {
    public override Cell2 ResolveResult(EvalContext context) {
        if (this.anmd != null) {
            if (this.anmd.afmf != null) {
                return this.anmd.afmf;
            }
        }
        else {
            this.anmd = new CacheEntry();
        }
        int startIndex = BitConverter.ToInt32(this.anme, this.anmf + 2);
        if (context.akqh.ytk.bcvt() != null) {
            ChartSeriesBuilder builder = (ChartSeriesBuilder) context.akqh.ytk.bcvt();
            if (builder.Flagged) {
                this.anmd.afmf = builder.ComputeCandidateCost(startIndex, context);
            }
            else {
                this.anmd.afmf = builder.EvaluateReference(startIndex, context);
            }
            return this.anmd.afmf;
        }
        // With no builder, null is stored, so the next call tries again.
        this.anmd.afmf = null;
        return null;
    }
}
