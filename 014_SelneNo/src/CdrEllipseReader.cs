/// <summary>
/// Reads an ellipse record into a CdrEllipse target: width, height, two angles and a pie flag, in
/// that order, each sized by the context's bit depth. Any other target is left untouched and
/// nothing is read.
/// </summary>
internal sealed class CdrEllipseReader : RecordProcessorBase {
    public CdrEllipseReader() {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader context, SelneNo.FileFormats.Cdr.Objects.CdrObject target, int length) {
        var ellipse = target as SelneNo.FileFormats.Cdr.Objects.CdrEllipse;
        if (ellipse == null) {
            return;
        }

        ellipse.Width = reader.ReadLength(context.BitDepth);
        ellipse.Height = reader.ReadLength(context.BitDepth);
        ellipse.Angle1 = reader.ReadAngle(context.BitDepth);
        ellipse.Angle2 = reader.ReadAngle(context.BitDepth);
        // Any nonzero value counts as a pie.
        ellipse.Pie = (reader.ReadIntByWidthCompat(context.BitDepth) != 0);
    }
}
