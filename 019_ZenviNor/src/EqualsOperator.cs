using System.Runtime.CompilerServices;

/// <summary>
/// Sets the data source flag when the hash of its stream equals the hash of the context's source.
/// </summary>
internal sealed class EqualsOperator : DrawingProcessor
{
    [SpecialName]
    internal override GuardLevel CreateContext()
    {
        return GuardLevel.Strict;
    }

    internal override void Draw(DrawingExportContext context, DataSource source)
    {
        // Both states must succeed before any stream is read; otherwise the flag is cleared.
        if (context.ProcessState(ContextFlag.Source) && context.ProcessState(ContextFlag.Target))
        {
            // The two streams are compared by their encoded hashes, so matching content sets the
            // flag whatever stream objects are used.
            string sourceHash = PageSampleAggregator.EncodeStreamBlob(source.GetStream());
            string contextHash = PageSampleAggregator.EncodeStreamBlob(context.OpenSource());
            source.SetFlag(sourceHash.Equals(contextHash));
            return;
        }
        source.SetFlag(false);
    }
}
