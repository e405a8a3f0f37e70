/// <summary>
/// Runs four step objects over the context until a full pass changes nothing, returning early when
/// r() is false or g() is true. Each pass runs the first three steps in order; the final step runs
/// on the first pass and later only when an earlier step reported a change, and its own result can
/// also extend the loop.
/// </summary>
internal static class FUQ
{
    internal static void d(dU5 context, bool option)
    {
        context.u(false);

        if (!context.r() || context.g())
            return;

        bool changed, firstPass;
        VU0 thirdStep = new VU0();
        bUq secondStep = new bUq();
        mUq firstStep = new mUq();
        UU0 finalStep = new UU0();

        changed = false;
        firstPass = true;
        do
        {
            changed = false;
            changed = changed | firstStep.v(context, option);
            changed = changed | secondStep.v(context, option);
            changed = changed | thirdStep.v(context, option);
            if (firstPass || changed)
            {
                changed = changed | finalStep.v(context, option);
                firstPass = false;
            }
        } while (changed);
    }
}
