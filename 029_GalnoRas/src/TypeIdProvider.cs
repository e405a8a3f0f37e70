/*
 * Locator for its own type whose constructor looks up an instance constructor for the Aspose.Cells
 * Workbook type, and whose GetKeys returns four long values.
 */
using System.Collections.Generic;

internal sealed class TypeIdProvider : InstanceLocator<TypeIdProvider>
{
    public TypeIdProvider()
    {
        this.FindInstanceConstructor<Aspose.Cells.Workbook>();
    }

    protected override long[] GetKeys()
    {
        return new List<long>
        {
            0L,
            0L,
            0L,
            0L
        }.ToArray();
    }
}
