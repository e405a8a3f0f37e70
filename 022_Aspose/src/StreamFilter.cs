/*
 * Abstract filter with one method wrapping a stream and another acting on a resource writer.
 */
using System.IO;

internal abstract class StreamFilter {
    [AutoporterFlag(true)]
    internal abstract Stream Apply(Stream stream);
    [AutoporterFlag(true)]
    internal abstract void Apply(ImageResourceWriter writer);
}
