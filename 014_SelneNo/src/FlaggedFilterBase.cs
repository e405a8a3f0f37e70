/// <summary>
/// Keeps the base acceptance result and, when it accepts a source whose axbp() is false, first
/// calls axbq(true) on it.
/// </summary>
internal abstract class FlaggedFilterBase : ElementSearchBase
{
    internal FlaggedFilterBase(RecordBase2 record, RuleOptions options)
        : base(record, options)
    {
    }

    public override bool Accepts(ScanSource articleType)
    {
        var parseRes = base.Accepts(articleType);
        if (parseRes && !articleType.axbp())
        {
            articleType.axbq(true);
        }

        return parseRes;
    }
}
