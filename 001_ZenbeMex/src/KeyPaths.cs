/// <summary>
/// Builds a fixed tree of ResourceKey2 values, where each key after RootKey is created from its
/// parent's ToString() text followed by a fragment from StringTable2.Lookup. RootKey has three
/// children, A, B and C. A has AA and AC, B has BA and BB with one child each, and C has CA with
/// four children and CB with five. Several fragments are shared, so the same suffix is appended
/// under different parents. Static initializers run in textual order, so every parent must stay
/// declared above its children. If a parent were moved below a child, the child would see null, and
/// the ?. operator would make that key from the fragment alone. The class is abstract and holds
/// only these static fields.
/// </summary>
internal abstract class KeyPaths {
    
    public static readonly ResourceKey2 RootKey = new ResourceKey2(StringTable2.Lookup(-2077907084));
    
    public static readonly ResourceKey2 SubKeyA = new ResourceKey2(RootKey?.ToString() + StringTable2.Lookup(-2077922520));
    
    public static readonly ResourceKey2 SubKeyAA = new ResourceKey2(SubKeyA?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyAC = new ResourceKey2(SubKeyA?.ToString() + StringTable2.Lookup(-2077922478));
    
    public static readonly ResourceKey2 SubKeyB = new ResourceKey2(RootKey?.ToString() + StringTable2.Lookup(-2077922487));
    
    public static readonly ResourceKey2 SubKeyBA = new ResourceKey2(SubKeyB?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyBAA = new ResourceKey2(SubKeyBA?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyBB = new ResourceKey2(SubKeyB?.ToString() + StringTable2.Lookup(-2077922478));
    
    public static readonly ResourceKey2 SubKeyBBA = new ResourceKey2(SubKeyBB?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyC = new ResourceKey2(RootKey?.ToString() + StringTable2.Lookup(-2077922492));
    
    public static readonly ResourceKey2 SubKeyCA = new ResourceKey2(SubKeyC?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyCAA = new ResourceKey2(SubKeyCA?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyCAB = new ResourceKey2(SubKeyCA?.ToString() + StringTable2.Lookup(-2077922478));
    
    public static readonly ResourceKey2 SubKeyCAC = new ResourceKey2(SubKeyCA?.ToString() + StringTable2.Lookup(-2077922441));
    
    public static readonly ResourceKey2 SubKeyCAD = new ResourceKey2(SubKeyCA?.ToString() + StringTable2.Lookup(-2077922450));
    
    public static readonly ResourceKey2 SubKeyCB = new ResourceKey2(SubKeyC?.ToString() + StringTable2.Lookup(-2077922478));
    
    public static readonly ResourceKey2 SubKeyCBA = new ResourceKey2(SubKeyCB?.ToString() + StringTable2.Lookup(-2077922469));
    
    public static readonly ResourceKey2 SubKeyCBB = new ResourceKey2(SubKeyCB?.ToString() + StringTable2.Lookup(-2077922478));
    
    public static readonly ResourceKey2 SubKeyCBC = new ResourceKey2(SubKeyCB?.ToString() + StringTable2.Lookup(-2077922441));
    
    public static readonly ResourceKey2 SubKeyCBD = new ResourceKey2(SubKeyCB?.ToString() + StringTable2.Lookup(-2077922450));
    
    public static readonly ResourceKey2 SubKeyCBE = new ResourceKey2(SubKeyCB?.ToString() + StringTable2.Lookup(-2077922459));
}
