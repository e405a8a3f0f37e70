/*
 * Reads every row of a loader that LoaderFactory3 builds from the shape state and context, then
 * returns that loader's stream. ReadRow positions the cursor on a row and pulls chunks from the
 * source until the row's bytes are used up.
 */
using System;

internal sealed class ItemArranger
{
    public static PixelDataReader ArrangeItems(PostScriptContext context, ShapeStateBase shapeState)
    {
        var source = LoaderFactory3.CreateLoader(shapeState, context);
        var depth = source.OpenStream().GetDepth();
        // The non-short-circuit & evaluates both calls; rows run from depth - 1 down to 0 only
        // when the state is reversed and the stream is planar.
        if (context.PsState.IsReversed() & source.OpenStream().GetPlanarFlag())
        {
            for (int i = depth - 1; i >= 0; i--)
            {
                ReadRow(i, source);
            }
        }
        else
        {
            for (int i = 0; i < depth; i++)
            {
                ReadRow(i, source);
            }
        }

        return source.OpenStream();
    }

    private static void ReadRow(int row, IStreamSource source)
    {
        var reader = source.OpenStream();
        reader.SetCursorRows(row);

        var totalRead = 0;
        var read = 0;
        while (totalRead < reader.GetRowBytes())
        {
            int remaining = reader.GetRowBytes() - totalRead;
            read = source.GetStreamSize(remaining);
            // A zero-size chunk ends the row early, so the loop cannot spin.
            if (read == 0)
            {
                break;
            }

            totalRead += read;
        }

        // Once the row is read, a stream with nothing more left throws.
        if (!reader.HasMore()) throw new ArgumentException(StringDecoder.DecodeString(312950609));
    }
}
