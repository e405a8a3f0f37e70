/*
 * Moves a four-cornered 3D face. OnPreRead reads four corner points and then a short
 * edge-visibility value into the face, and OnReadEntity writes the same fields through the reader.
 */
#pragma warning disable 1591
internal sealed class QuadrilateralShape : Cad3DFaceRecord
{
    protected override void OnPreRead()
    {
        this.Read3DPointInto(this.GetFace().FirstCorner);
        this.Read3DPointInto(this.GetFace().SecondCorner);
        this.Read3DPointInto(this.GetFace().ThirdCorner);
        this.Read3DPointInto(this.GetFace().FourthCorner);
        this.GetFace().EdgesVisible = this.ReadShort();
    }

    protected override void OnReadEntity(BitWriter5 cmx)
    {
        this.reader.WritePoint3DCoords(this.GetFace().FirstCorner);

        this.reader.WritePoint3DCoords(this.GetFace().SecondCorner);

        this.reader.WritePoint3DCoords(this.GetFace().ThirdCorner);

        this.reader.WritePoint3DCoords(this.GetFace().FourthCorner);

        // Writing follows the reading order field for field, so written data reads back into the
        // same corners and flag.
        this.reader.WriteSmallInt(this.GetFace().EdgesVisible);
    }
}
