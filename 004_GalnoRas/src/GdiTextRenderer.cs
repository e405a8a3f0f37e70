/*
 * Draws glyphs at explicit positions by calling the native GDI+ GdipDrawDriverString directly.
 * DrawString first flattens the runs into glyph identifiers and per-glyph points. It then reads
 * the native handles of the Graphics, Font and Brush from private System.Drawing fields by
 * reflection and passes both arrays to the native call.
 */
using System.Drawing;

[LabelAttribute2("No GDI in Java")]
internal static class GdiTextRenderer
{
    /// <summary>
    /// P/Invoke binding. The caller passes flags 0 and a null matrix, and ignores the returned
    /// status.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Gdiplus.dll", EntryPoint = "GdipDrawDriverString", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    private static extern int GdipDrawDriverString(
                System.IntPtr nativeGraphics,
                ushort[] text,
                int length,
                System.IntPtr font,
                System.IntPtr brush,
                PointF[] positions,
                int flags,
                System.IntPtr matrix
    );

    public static void DrawString(System.Drawing.Graphics graphics1, System.Drawing.Font font1, System.Drawing.Brush brush1, SizedFont dim, CodePointRun[] tfr, System.Drawing.PointF pos)
    {
        int i;
        IndexList chl = new IndexList();
        ushort[] chs;
        PointFList poss = new PointFList();

        System.Drawing.PointF curPos = pos;
        // Each glyph is placed at the pen X plus its offset, and at the pen Y minus its stride
        // value, so positive values move the glyph up. The pen then moves only along X. Example:
        // with pen (10, 20), if GetCharOffset gives 2 for the offset, 1 for the stride and 5 for
        // the advance, the glyph sits at (12, 19) and the pen moves to (15, 20).
        foreach (CodePointRun tf in tfr)
        {
            foreach (Segment observedText in tf.GetParts())
            {
                chl.Add(observedText.GetIdentifier());
                poss.Add(new System.Drawing.PointF(curPos.X + dim.GetCharOffset((int)observedText.GetOffset()), curPos.Y - dim.GetCharOffset((int)observedText.GetStride())));
                curPos = new System.Drawing.PointF(curPos.X + dim.GetCharOffset((int)observedText.GetPriority()), curPos.Y);
            }
        }

        // Identifiers are narrowed to 16 bits for the native call; index i in chs lines up with
        // index i in poss.
        chs = new ushort[chl.Count];
        for (i = 0; i < chl.Count; i++)
            chs[i] = (ushort)chl[i];

        // reflect to get internal fields
        var graphicsNative = (System.IntPtr)typeof(System.Drawing.Graphics).GetField("nativeGraphics", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(graphics1);
        // GetField returns null if the field name is absent, and the unboxing cast then throws
        // NullReferenceException.
        var fontNative = (System.IntPtr)typeof(System.Drawing.Font).GetField("nativeFont", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(font1);
        var brushNative = (System.IntPtr)typeof(System.Drawing.Brush).GetField("nativeBrush", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(brush1);

        GdipDrawDriverString(graphicsNative, chs, chs.Length, fontNative, brushNative, poss.ToArray(), 0, System.IntPtr.Zero);
    }
}
