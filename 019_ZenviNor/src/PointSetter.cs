/*
 * Applies a PaintableShape's point to the render state. In relative mode the point becomes the
 * state's origin; otherwise its X and Y become the offset on the brush's bfcg object. Any other
 * record type throws ArgumentException naming both type names.
 */
using System;

internal sealed class PointSetter : ProcessorBase2
{
    public override void Process(Element5 record, bool relativeCoords, IRenderState eldeTix)
    {
        PaintableShape pointRecord;
        if ((pointRecord = record as PaintableShape) == null)
        {
            throw new ArgumentException(GetType().Name + " got " + record.GetType().Name);
        }

        if (relativeCoords)
        {
            eldeTix.SetOrigin(pointRecord.fgdm());
        }
        else
        {
            eldeTix.GetBrush().bfcg().SetOffset(new Vector3D2(pointRecord.fgdm().X, pointRecord.fgdm().Y));
        }
    }
}
