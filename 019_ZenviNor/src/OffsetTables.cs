/// <summary>
/// Static lookup tables indexed by the numeric value of an EncodedName, plus a conversion from
/// small integers to that enum.
/// </summary>
internal sealed class OffsetTables
{
    
    private static int[] primaryOffsets;
    
    private static int[] secondaryOffsets;
    
    private static int[] extraOffsets;
    
    private static int[] tertiaryOffsets;
    
    
    
    /// <summary>
    /// Each getter indexes its array directly, so an EncodedName whose numeric value lies outside
    /// the array throws IndexOutOfRangeException.
    /// </summary>
    public static int GetPrimaryOffset(EncodedName name)
    {
        
        return primaryOffsets[(int)name];
        
    }
    
    public static int GetSecondaryOffset(EncodedName name)
    {
        
        return secondaryOffsets[(int)name];
        
    }
    
    public static int GetTertiaryOffset(EncodedName name)
    {
        
        return tertiaryOffsets[(int)name];
        
    }
    
    /// <summary>
    /// Only 0, 1 and 2 have their own members; every other value, negatives included, maps to
    /// Unknown, so 7 gives Unknown.
    /// </summary>
    public static EncodedName ToOffsetKind(int kind)
    {
        
        switch (kind)
        {
            
            case 0:
                
                return EncodedName.None;
                
            case 1:
                
                return EncodedName.Standard;
                
            case 2:
                
                return EncodedName.Extended;
                
            default: 
                
                return EncodedName.Unknown;
                
        }
        
    }
    
}
