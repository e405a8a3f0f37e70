/*
 * Counter that also carries a HeaderRecord3 target through a plain get and set pair, with no null
 * checks.
 */
using ZenviNor.FileFormats.Wmf;
using ZenviNor.FileFormats.Wmf.MetaObjects;
using azp;

internal sealed class TargetHolder6 : CounterBase
{
    private HeaderRecord3 target;

    public HeaderRecord3 GetTarget()
    {
        return target;
    }

    public void SetTarget(HeaderRecord3 value)
    {
        target = value;
    }
}
