/// <summary>
/// Defines ShapeGroupSerializer
/// </summary>
internal sealed class ShapeGroupSerializer : ComponentSerializer
{
    #region Ctor

    /// <summary>
    /// Default constructor
    /// </summary>
    public ShapeGroupSerializer() : base()
    {
    }
    #endregion Ctor

    #region Override

    /// <summary>
    /// Writes core data.
    /// </summary>
    internal override void fUYiFd(RecordBase d, System.IO.BinaryWriter v)
    {
        RegionHandle pol = (RegionHandle)d;
        HeaderWriter2.d(((Descriptor)pol).d(), v);
        v.Write(pol.d());
        foreach (ShapeChild p in pol.jns())
        {
            // Each child is written with its own serializer directly after the group data.
            new ChildSerializer().fUYiFd(p, v);
        }
    }
    #endregion Override
}
