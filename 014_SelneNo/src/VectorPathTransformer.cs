/*
 * Applies image rotation and cropping to vector path data by rewriting the three points of each
 * Bezier knot record; other record types are left unchanged. Points are held as (Y, X) pairs
 * scaled by 16777214. They are swapped to (X, Y) for the math and swapped back when stored. When
 * the data is a VectorPathDataBase, both operations check HasChanged first and call SaveOriginal
 * afterwards only if it had not already changed. Resizing is unsupported and SetBackground does
 * nothing.
 */
using System;
using SelneNo;

[Tag]
internal sealed class VectorPathTransformer : IImageTransform {
    private SelneNo.FileFormats.Core.VectorPaths.IVectorPathData pathData;
    private int width;
    private int height;

    public VectorPathTransformer(SelneNo.FileFormats.Core.VectorPaths.IVectorPathData pathData, int width, int height) {
        this.pathData = pathData;
        this.width = width;
        this.height = height;
    }

    public void Rotate(SelneNo.RotateFlipType rotateFlipType) {
        // Read before any point changes, so the original is saved only on the first modification.
        bool wasChanged = IsPathDataChanged();
        var records = pathData.Paths;
        var transform = new RotationTransform2(0f, 0f);
        // Computed once for the full extent and added to every rotated point.
        SelneNo.Point offset = RotationTransform2.GetRotatedOffset(16777214, 16777214, rotateFlipType);
        for (var i = 0; i < records.Length; i++) {
            var record = records[i];
            if (record is SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord knot) {
                var points = knot.Points;
                var rotated = new SelneNo.Point[3];
                for (var j = 0; j < 3; j++) {
                    var point = new SelneNo.Point(points[j].Y, points[j].X);
                    transform.PointToTransform = point;
                    transform.Rotate(rotateFlipType);
                    point = SelneNo.Point.Round(transform.TransformedPoint);

                    var shifted = new SelneNo.Point(point.Y + offset.Y, point.X + offset.X);
                    rotated[j] = shifted;
                }

                knot.Points = rotated;
            }
        }

        if (!wasChanged) 
            SavePathDataOriginal();
    }

    public void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType) {
        throw new NotSupportedException();
    }

    public void Resize(double newWidth, double newHeight, SelneNo.ResizeType resizeType) {
        throw new NotSupportedException();
    }

    public void SetBackground(float angle, bool resizeProportionally, SelneNo.Color backgroundColor) {}

    public void Crop(SelneNo.Rectangle rectangle) {
        bool wasChanged = IsPathDataChanged();
        var records = pathData.Paths;
        int scale = 16777214;
        double scaleX = width / (double)rectangle.Width;
        var scaleY = (double)height / rectangle.Height;
        // Each shift is the crop origin as a fraction of the image, then scaled. For example,
        // width 100 with crop left 25 and crop width 50 gives scaleX 2 and shiftX 0.25 * 2 *
        // 16777214 = 8388607.
        double shiftX = (double)rectangle.Left / width * scaleX * scale, shiftY = (double)rectangle.Top / height * scaleY * scale;
        for (var i = 0; i < records.Length; i++) {
            var record = records[i];
            if (record is SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord knot) {
                var points = knot.Points;
                var cropped = new SelneNo.Point[3];
                for (var j = 0; j < 3; j++) {
                    var point = new SelneNo.Point(points[j].Y, points[j].X);
                    // Each coordinate is scaled, shifted, then truncated toward zero by the int
                    // cast. Points outside the crop land below 0 or above the full extent.
                    cropped[j] = new SelneNo.Point((int)(point.Y * scaleY - shiftY), (int)(point.X * scaleX - shiftX));
                }

                knot.Points = cropped;
            }
        }

        if (!wasChanged) 
            SavePathDataOriginal();
    }

    private bool IsPathDataChanged() {
        VectorPathDataBase data = pathData as VectorPathDataBase;
        return data != null ? data.HasChanged() : false;
    }

    private void SavePathDataOriginal() {
        VectorPathDataBase data = pathData as VectorPathDataBase;
        if (data != null) 
            data.SaveOriginal();
    }
}
