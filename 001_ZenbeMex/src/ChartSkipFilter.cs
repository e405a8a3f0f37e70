/// <summary>
/// A PartFilterBase whose ShouldSkipPart returns false for every name and part, so it skips no
/// part. It also has two static helpers that get the writer's page builder from NodeListener, cast
/// it to IPageBuilder and apply the primary or secondary MathObjectReader layout to it.
/// </summary>
internal sealed class ChartSkipFilter : PartFilterBase
{
    internal ChartSkipFilter(DocumentWriter3 writer, ChannelWriterBase channel, FieldNodeVisitor visitor)
      : base(writer, channel, visitor)
    {
    }

    protected override bool ShouldSkipPart(string name, IValidatable part) => false;

    internal static void ApplyPrimaryLayout(DocumentWriter3 writer)
    {
        MathObjectReader.ApplyPrimary((IPageBuilder)NodeListener.GetPageBuilder(writer));
    }

    internal static void ApplySecondaryLayout(DocumentWriter3 writer)
    {
        MathObjectReader.ApplySecondary((IPageBuilder)NodeListener.GetPageBuilder(writer));
    }
}
