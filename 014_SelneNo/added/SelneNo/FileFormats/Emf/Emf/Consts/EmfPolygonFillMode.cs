namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Polygon fill modes of an EMF device context, as the EMF format gives them.
    /// </summary>
    public enum EmfPolygonFillMode
    {
        ALTERNATE = 1,
        WINDING = 2
    }
}
