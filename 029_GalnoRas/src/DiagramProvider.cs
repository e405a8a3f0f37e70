/*
 * Passes Aspose.Diagram's Diagram type to the locator base at construction. GetFileTypeFlags
 * supplies four fixed numeric values, built as a list and returned as a new array on each call.
 */
using System.Collections.Generic;
using Aspose.Diagram;

internal sealed class DiagramProvider : InstanceLocator<DiagramProvider>
{
    public DiagramProvider()
    {
        FindInstanceConstructor<Diagram>();
    }

    protected override long[] GetFileTypeFlags()
    {
        var root = new List<long>
        {
            1552265854753358227L,
            4590522774303592485L,
            3405699712635075033L,
            6805410243698338944L
        };

        return root.ToArray();
    }
}
