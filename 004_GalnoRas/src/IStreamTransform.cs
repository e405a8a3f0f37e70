/*
 * Transforms a Stream according to a ShardLayout, returning a Stream.
 */
using System.IO;

internal interface IStreamTransform
{
    System.IO.Stream Transform(System.IO.Stream p0, ShardLayout p1);
}
