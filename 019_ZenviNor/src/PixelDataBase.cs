/// <summary>
/// A base decoder that creates three RootFinder arrays, a ColorLut and an AffineMatrix4 lazily and
/// then reuses them; arguments passed on later calls are ignored. The primary array takes the
/// length that the other two do not: with isPrimary true, primaryLength 3 and secondaryLength 4,
/// the primary array has 4 slots and the secondary and tertiary arrays have 3. Subclasses must set
/// the lengths before the first lazy call, because the arrays are never resized. The cache getters
/// return null until the lazy getter has run. The colour-space kinds start as UnknownData, and
/// CanCacheData returns false unless overridden.
/// </summary>
internal abstract class PixelDataBase : DecoderBase
{
    protected byte primaryLength;
    protected byte secondaryLength;
    protected bool isPrimary = true;

    protected RootFinder[] primaryItems;

    protected RootFinder[] secondaryItems;

    protected RootFinder[] tertiaryItems;

    private ColorLut cachedTable;

    private AffineMatrix4 cachedMatrix;

    private ColorSpaceKind firstKind = ColorSpaceKind.UnknownData;
    private ColorSpaceKind secondKind = ColorSpaceKind.UnknownData;

    protected PixelDataBase()
    {
    }

    public RootFinder[] GetPrimaryItems()
    {
        return primaryItems ??
               (primaryItems = new RootFinder[!isPrimary ? primaryLength : secondaryLength]);
    }

    public ColorLut GetCachedTable(byte first, byte second)
    {
        return cachedTable ??
               (cachedTable = ColorLut.Create(primaryLength, secondaryLength, first, second));
    }

    public RootFinder[] GetSecondaryItems()
    {
        return secondaryItems ??
               (secondaryItems = new RootFinder[isPrimary ? primaryLength : secondaryLength]);
    }

    public AffineMatrix4 GetCachedMatrix(float[] values)
    {
        return cachedMatrix ??
               (cachedMatrix = new AffineMatrix4(values));
    }

    public RootFinder[] GetTertiaryItems()
    {
        return tertiaryItems ??
               (tertiaryItems = new RootFinder[isPrimary ? primaryLength : secondaryLength]);
    }

    public virtual void SetColorSpaceKinds(ColorSpaceKind first, ColorSpaceKind second)
    {
        firstKind = first;
        secondKind = second;
    }

    public bool GetIsPrimary()
    {
        return isPrimary;
    }

    public byte GetPrimaryLength()
    {
        return primaryLength;
    }

    public byte GetSecondaryLength()
    {
        return secondaryLength;
    }

    public RootFinder[] GetPrimaryItemsCache()
    {
        return primaryItems;
    }

    public RootFinder[] GetSecondaryItemsCache()
    {
        return secondaryItems;
    }

    public RootFinder[] GetTertiaryItemsCache()
    {
        return tertiaryItems;
    }

    public ColorLut GetCachedTableValue()
    {
        return cachedTable;
    }

    public AffineMatrix4 GetCachedMatrixValue()
    {
        return cachedMatrix;
    }

    public virtual bool CanCacheData()
    {
        return false;
    }
}
