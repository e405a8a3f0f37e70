/*
 * Reads a CMX path record into an ellipse, a four-corner rectangle path or a general point path,
 * and adds it to the state's context. After fixed skips it reads a bounding box, a shape kind and
 * a point count. A flag byte then decides whether the record lists explicit points or only a shape
 * described by its box.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class PathRecordHandler : RecordHandler
{
    public override void ReadRecord(StreamFilterState state)
    {
        state.GetStream().Seek(7L, SeekOrigin.Current);
        int recordLength = state.GetReader().ReadInt32();
        // The offset is set from the record length plus 24 before anything else is parsed, so it
        // holds even on the early returns below.
        SetOffset(recordLength + 24);
        state.GetStream().Seek(50L, SeekOrigin.Current);

        CmxPathSpec path = new CmxPathSpec();
        float left = state.GetReader().ReadFloat();
        float top = state.GetReader().ReadFloat();
        float right = state.GetReader().ReadFloat();
        float bottom = state.GetReader().ReadFloat();
        // These three skips move 21 bytes past the box before the shape kind.
        state.GetStream().Seek(1L, SeekOrigin.Current);
        state.GetStream().Seek(16L, SeekOrigin.Current);
        state.GetStream().Seek(4L, SeekOrigin.Current);
        int shapeKind = state.GetReader().ReadInt32();
        int pointCount = state.GetReader().ReadInt32();

        // A flag other than 1 means there is no point list. Kind 32 becomes an ellipse from the
        // box. Any other kind becomes a closed rectangle, using a second box read after two more
        // bytes unless the kind is 24.
        if (state.GetReader().ReadByte() != 1)
        {
            if (shapeKind == 32)
            {
                state.GetContext().AddEllipse(new CmxEllipseSpec
                {
                    BoundingBox = new RectangleF(left, top, right - left, bottom - top)
                });
                return;
            }

            if (shapeKind != 24)
            {
                state.GetStream().Seek(2L, SeekOrigin.Current);
                left = state.GetReader().ReadFloat();
                top = state.GetReader().ReadFloat();
                right = state.GetReader().ReadFloat();
                bottom = state.GetReader().ReadFloat();
            }

            // Corners run top-left, bottom-left, bottom-right, top-right; the first and last are
            // marked as closing the path.
            CmxPathPointSpec[] corners = new CmxPathPointSpec[4];
            corners[0] = new CmxPathPointSpec { X = left, Y = top, JumpType = PathJumpTypes.MoveTo, IsClosedPath = true };
            corners[1] = new CmxPathPointSpec { X = left, Y = bottom, JumpType = PathJumpTypes.LineTo, IsClosedPath = false };
            corners[2] = new CmxPathPointSpec { X = right, Y = bottom, JumpType = PathJumpTypes.LineTo, IsClosedPath = false };
            corners[3] = new CmxPathPointSpec { X = right, Y = top, JumpType = PathJumpTypes.LineTo, IsClosedPath = true };
            path.Points = corners;
            state.GetContext().AddPath(path);
            return;
        }

        // Rejects a point count that cannot fit, with 8 bytes per point (two floats). A negative
        // count is rejected as well.
        if (pointCount < 0 || (long)pointCount * 8 > recordLength)
        {
            return;
        }

        // For example, recordLength 100 lets up to 12 points through the check above (96 bytes),
        // while 13 would need 104.
        CmxPathPointSpec[] points = new CmxPathPointSpec[pointCount];
        path.Points = points;
        for (int i = 0; i < pointCount; i++)
        {
            points[i] = new CmxPathPointSpec
            {
                X = state.GetReader().ReadFloat(),
                Y = state.GetReader().ReadFloat()
            };
        }

        // A second flag byte must be 1 for the per-point type bytes to follow; otherwise the
        // points have been read but the path is not added.
        if (state.GetReader().ReadByte() != 1)
        {
            return;
        }

        // Each type byte packs the jump type in bits 6-7, the Bezier order in bits 4-5 and the
        // closed flag in bit 3. For example, 0x48 gives jump type 1, order 0 and closed.
        for (int i = 0; i < pointCount; i++)
        {
            byte pointType = state.GetReader().ReadByte();
            CmxPathPointSpec point = points[i];
            point.IsClosedPath = (pointType & 8) > 0;
            point.JumpType = (PathJumpTypes)((pointType & 192) >> 6);
            point.BezierOrder = (pointType & 48) >> 4;
        }

        state.GetContext().AddPath(path);
    }
}
