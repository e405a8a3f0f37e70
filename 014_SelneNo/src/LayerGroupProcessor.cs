/*
 * Each Read empties the texts list, passes every item from GetItems to axru, then returns
 * ImageRowCounter.CountCompressedRows over the texts list, the mesh and the argument. The
 * constructor rejects a null load context.
 */
using System;
using System.Collections.Generic;

[Configuration(FormatKind.Multithreaded)]
internal sealed partial class LayerGroupProcessor : ArrayBackedBase<ObjectArrayList>
{
    private readonly List<ByteText> texts = new List<ByteText>();

    private readonly LoadContext2 context;

    public LayerGroupProcessor(LoadContext2 a, bool b, object[] c, PixelDecoder g)
        : base(b, c, g)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522703452));
        }
        context = a;
    }

    public override int Read(int a)
    {
        // Cleared first so texts from earlier calls do not carry into this count.
        texts.Clear();
        foreach (ObjectArrayList item in GetItems())
        {
            axru(item);
        }
        return ImageRowCounter.CountCompressedRows(texts, GetMesh(), a);
    }
}
