/*
 * Reads a count-prefixed list of three-coordinate points from a byte buffer into a point list that
 * callers can also read or replace through the get and set methods.
 */
using System.Collections.Generic;

[Tag]
internal class CameraPointList : BinaryBufferReader
{
    private List<Vector3D> points;

    public CameraPointList(byte[] data)
        : base(data)
    {
        this.SetOwner(ParameterKind.PointList);
        this.points = new List<Vector3D>();
    }

    public List<Vector3D> GetPoints()
    {
        return this.points;
    }

    public void SetPoints(List<Vector3D> value)
    {
        this.points = value;
    }

    /// <summary>
    /// Points are appended to the list without clearing it, so a second call adds to the points
    /// already held; a count of zero or less reads nothing after the count itself.
    /// </summary>
    public override void ResetState()
    {
        int count = this.ReadInt32();
        for (int index = 0; index < count; index++)
        {
            // Each point takes three doubles in order: X, Y, then the third coordinate held by
            // GetBackingValue.
            var point = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
            point.GetXBinding().Value = this.ReadDouble();
            point.GetYBinding().Value = this.ReadDouble();
            point.GetBackingValue().Value = this.ReadDouble();
            this.GetPoints().Add(point);
        }
    }
}
