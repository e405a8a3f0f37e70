/*
 * A writer base whose stream wrapping returns the given stream unchanged.
 */
using System.IO;

abstract class PassThroughFilter : PartWriterBase
{
    protected PassThroughFilter()
    {
    }

    protected override Stream WrapStream(Stream stream)
    {
        return stream;
    }
}
