namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// EMF+ path point types, as the EMF+ format numbers them.
    /// </summary>
    public enum EmfPlusPathPointTypeEnum
    {
        PathPointTypeStart = 0,
        PathPointTypeLine = 1,
        PathPointTypeBezier = 3
    }
}
