/// <summary>
/// Puts the two endpoints of a node's segment in a fixed order by their Euclidean distance from the
/// view point. When the label's fidt call yields a flag, a true flag leaves the first point the one
/// at least as far away, and a false flag makes it the strictly nearer one. Coordinates are swapped
/// in place on the existing point objects. For example, distances 5 and 3 with a false flag swap,
/// leaving the first point at distance 3. Nothing changes when fidt returns false.
/// </summary>
internal sealed class SegmentOrienter : IVisitor4 {
    private readonly DrawingExportContext exportContext;
    private readonly Vector3D2 viewPoint;
    internal SegmentOrienter(DrawingExportContext a, Vector3D2 b) {
        exportContext = a;
        viewPoint = b;
    }
    public void Visit(VisitableNode a) {
        var j = a.csab.efct()[0];
        var k = a.csab.efct()[1];
        var l = System.Math.Sqrt((j - viewPoint).MagnitudeSquared());
        var m = System.Math.Sqrt((k - viewPoint).MagnitudeSquared());
        var n = l - m;
        var o = n;
        bool p;
        if (exportContext.GetLabel().fidt(out p)) {
            if ((p && o < 0) || (!p && o >= 0)) {
                var q = a.csab.efct()[0].GetX();
                var r = a.csab.efct()[0].GetY();
                var s = a.csab.efct()[0].GetZ();

                a.csab.efct()[0].SetX(a.csab.efct()[1].GetX());
                a.csab.efct()[0].SetY(a.csab.efct()[1].GetY());
                a.csab.efct()[0].SetZ(a.csab.efct()[1].GetZ());

                a.csab.efct()[1].SetX(q);
                a.csab.efct()[1].SetY(r);
                a.csab.efct()[1].SetZ(s);
            }
        }
    }
}
