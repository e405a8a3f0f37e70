/// <summary>
/// After a successful base mark, also flags the run as ready; a failed mark leaves readiness
/// untouched.
/// </summary>
internal abstract class DirtyMarkingFilter : BaseHandler
{
    public override bool TryMarkDirty(GlyphRun2 run)
    {
        bool result = base.TryMarkDirty(run);
        if (result && !run.IsReady())
        {
            run.SetReady(true);
        }

        return result;
    }
}
