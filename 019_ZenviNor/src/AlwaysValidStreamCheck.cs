/*
 * Accepts every record and stream, returning true without reading or writing anything.
 */
using System.IO;

internal sealed class AlwaysValidStreamCheck : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        return true;
    }
}
