/*
 * Receives the pixel data of one rectangle, whole or in pieces, and once it is complete decodes it
 * with DefaultCodec. The result is written through a DrawCommandBuilder as a start-of-frame
 * segment followed by row or plane commands. Pieces smaller than bounds go to cikg, and decoding
 * runs on buffer's items when the piece reaching the bottom-right corner arrives, so that piece
 * must come last.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed partial class PartialRawDataLoader2 : DisposableObject, IRegionLoader, IPartialRawDataLoader
{
    private readonly BigEndianWriter3 writer;
    private readonly ImageContext context;
    private readonly Rectangle bounds;
    private readonly MemoryTracker memoryTracker;
    /// <summary>
    /// Disposed and cleared in ReleaseManagedResources.
    /// </summary>
    private RasterBuffer2<byte> buffer;

    public PartialRawDataLoader2(BigEndianWriter3 writer, ImageContext context, Rectangle rectangle, MemoryTracker memoryTracker)
    {
        this.writer = writer;
        this.context = context;
        bounds = rectangle;
        this.memoryTracker = memoryTracker;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Writes the start-of-frame segment before the data commands and runs everything with
    /// ExecuteAll. When ddxh() is 0 it writes one row command for each index below ddxd(), so rows
    /// and rowsBitsPerSample need at least that many entries; otherwise all rows go into a single
    /// plane command.
    /// </summary>
    public static void DecodeTiles(IList<byte>[] rows, int[] rowsBitsPerSample, BigEndianWriter3 writer, ImageContext context)
    {
        var write = new DrawCommandBuilder(writer);

        write.Add(JpegSegment.CreateStartOfFrame(context.ddwv(), context.ddwx(), context.ddwz(), context.ddxd(), context.ddxn(), context.ddxp()));
        if (context.ddxh() == 0)
        {
            for (var h = 0; h < context.ddxd(); h++)
            {
                write.AddRowCommand(h, rows[h], rowsBitsPerSample[h], context);
            }
        }
        else
        {
            write.AddPlaneCommand(rows, rowsBitsPerSample, context);
        }

        write.ExecuteAll();
    }

    public void Process(Rectangle destinationRectangle, byte[] rectangleData, Point sourcePoint, Point destPoint, LoadOptions loadOptions)
    {
        // Forwards to the four-argument overload.
        Process(destinationRectangle, rectangleData, sourcePoint, destPoint);
    }

    public void Process(Rectangle destinationRectangle, byte[] rectangleData, Point sourcePoint, Point destPoint)
    {
        // A piece equal to bounds is decoded directly without going through buffer.
        if (destinationRectangle == bounds)
        {
            DecodeRegion(rectangleData);
            return;
        }

        cikg(rectangleData, destinationRectangle);
        // Only the piece whose right and bottom edges match bounds triggers decoding.
        if (destinationRectangle.Right == bounds.Right && destinationRectangle.Bottom == bounds.Bottom)
        {
            DecodeRegion(buffer.GetItems());
        }
    }

    /// <summary>
    /// Clean up any managed resources held by this instance.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Clearing the field makes a second release call skip the dispose.
        if (buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
        base.ReleaseManagedResources();
    }

    private void DecodeRegion(IList<byte> source)
    {
        var dcmp = new DefaultCodec();

        // The codec gets memoryTracker as its State and returns one buffer per entry. These are
        // copied into an IList<byte> array for DecodeTiles, and the bits-per-sample array, sized
        // by ddxd(), is left at zeros.
        dcmp.State = memoryTracker;
        // Decode Data
        RasterBuffer2<byte>[] generatedSrc = dcmp.xfw(source, 0, context, bounds);
        
        var rows = new IList<byte>[generatedSrc.Length];

        for (var i = 0; i < generatedSrc.Length; i++)
        {
            rows[i] = generatedSrc[i];
        }

        var rowsBitsPerSample = new int[context.ddxd()];
        try
        {
            DecodeTiles(rows, rowsBitsPerSample, writer, context);
        }
        finally
        {
            // Decoded buffers are freed only after DecodeTiles has written them, and also
            // when it throws.
            foreach (var generatedSrcI in generatedSrc)
            {
                ((IDisposable)generatedSrcI).Dispose();
            }
        }
    }
}
