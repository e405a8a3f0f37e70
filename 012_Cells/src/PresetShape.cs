/*
 * Builds a BentConnector3 drawing from a fixed path shared by every instance plus one adjust
 * value. BuildShape chooses that value and packs it with the static points, commands and segments
 * into a ShapeGeometry3. It then sizes the drawing from birh, applies its settings and passes a
 * layout rectangle.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

internal sealed class PresetShape : ShapeBase2 {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int[] adjustValues;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] pathPoints = new Point[] { new Point(0, 0), new Point(-2147483648, 0), new Point(-2147483648, 0x5460), new Point(0x5460, 0x5460) };
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ushort[] pathCommands = new ushort[] { 3, 0x8000 };
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SegmentType[] pathSegments;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Point[] connectionSites = new Point[0];

    static PresetShape() {
        SegmentType[] segments = new SegmentType[] { new SegmentType(0x2000, 0x147, 0, 0) };
        pathSegments = segments;
    }

    internal PresetShape(Canvas canvas, float left, float top, ElementContext context) : base(canvas, left, top, context) {
        // This default holds until BuildShape replaces the array.
        this.adjustValues = new int[] { 0x2a30 };
    }

    internal override void BuildShape() {
        ArrayList adjustments = this.birh.rkv.amgj;
        int[] values = new int[1];
        if (adjustments.Count > 0) {
            // Only the first adjustment is read, and only when its aygn() is 0x147, the same code
            // used in pathSegments. For example, aygn() 0x147 with aygm() 5000 gives 5000, while
            // any other code or an empty list gives 0x2a30.
            values[0] = ((ShapeAdjustment) adjustments[0]).aygn() == 0x147 ? Convert.ToInt32(((ShapeAdjustment) adjustments[0]).aygm()) : 0x2a30;
        }
        else {
            values[0] = 0x2a30;
        }
        this.adjustValues = values;
        Guide[] guides = null;
        ShapeGeometry3 geometry = new ShapeGeometry3(pathPoints, pathCommands, pathSegments, this.adjustValues, guides, 0x5460, 0x5460, -2147483648, -2147483648, connectionSites);
        int left = (int) this.birh.rlq();
        int top = (int) this.birh.rlr();
        int width = (int) this.birh.rlo();
        int height = (int) this.birh.rlp();
        ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BentConnector3, left, top, width, height, this.birh.rlw().nzp(), this.birh.rlw().nzt(), this.birh.rlv().arxa(), geometry);
        drawing.uet((float) this.birh.rls());
        drawing.ueu(this.birh.rmu());
        drawing.uet(this.birh.rmt());
        // The origin comes from birj and birk, while the width and height match the drawing's.
        System.Drawing.RectangleF layout = new System.Drawing.RectangleF(this.birj, this.birk, this.birh.rlo(), this.birh.rlp());
        drawing.uet(this.bird, this.birh, layout);
    }
}
