/*
 * Builds a list of SheetImageRenderer2 objects, one per AddEntry call, for a worksheet range or a
 * whole worksheet. Each renderer gets an index that starts at zero and rises by one per call.
 * GetEntries hands back the live list itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal sealed class EntryCollector
{
    private readonly System.Collections.Generic.List<SheetImageRenderer2> renderers;

    private int nextIndex;

    public EntryCollector()
    {
        this.renderers = new System.Collections.Generic.List<SheetImageRenderer2>();
    }

    public System.Collections.Generic.List<SheetImageRenderer2> GetEntries()
    {
        return this.renderers;
    }

    public void AddEntry(Aspose.Cells.Worksheet worksheet, Aspose.Cells.Range range)
    {
        // The loop body runs exactly once, with i equal to nextIndex, so each call adds a single
        // renderer.
        for (int i = this.nextIndex; i < this.nextIndex + 1; i++)
        {
            this.renderers.Add(new SheetImageRenderer2(i, worksheet, range));
        }
        this.nextIndex = this.nextIndex + 1;
    }

    public void AddEntry(Aspose.Cells.Worksheet worksheet)
    {
        for (int i = this.nextIndex; i < this.nextIndex + 1; i++)
        {
            this.renderers.Add(new SheetImageRenderer2(i, worksheet));
        }
        this.nextIndex = this.nextIndex + 1;
    }
}
