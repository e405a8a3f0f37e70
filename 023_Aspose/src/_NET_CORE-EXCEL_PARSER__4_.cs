/*
 * A check that returns true for every record and stream without reading either.
 */
using System.IO;

internal sealed class AlwaysValidFilter : ValueSerializer {
    public AlwaysValidFilter() { }

    internal override bool Validate(RecordBase4 record, Stream stream) {
        return true;
    }
}
