namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// How EMF+ clipping regions are combined, as the EMF+ format numbers it.
    /// </summary>
    public enum EmfPlusCombineMode
    {
        CombineModeReplace = 0,
        CombineModeIntersect = 1,
        CombineModeUnion = 2,
        CombineModeXor = 3,
        CombineModeExclude = 4,
        CombineModeComplement = 5
    }
}
