/// <summary>
/// Static values: three key names read from the string table, the first two from the same entry,
/// plus fixed limits 26 and 10.
/// </summary>
[Label]
internal sealed class FormatConstants
{
    public FormatConstants() 
    {
        
    }
    
    public static readonly string KeyNamePrimary = StringTable.GetString(1523015396);
    
    public static readonly string KeyNameSecondary = StringTable.GetString(1523015396);
    
    public static readonly string KeyNameTertiary = StringTable.GetString(1523015174);
    
    public static readonly int MaxNameLength = 26;

    public static readonly int MaxCount = 10;
}
