/// <summary>
/// Registers Objective-C selectors through sel_registerName imported from libobjc, and keeps each
/// handle in a static readonly field set when the class is first used. The selector names come from
/// StringTable2 lookups.
/// </summary>
internal static class ObjcSelectors
{
    [System.Runtime.InteropServices.DllImport("/usr/lib/libobjc.dylib", EntryPoint = "sel_registerName")]
    public static extern nint RegisterSelector(string name);
    public static readonly nint SelectorAlloc = RegisterSelector(StringTable2.Lookup(-2076770029));
    public static readonly nint SelectorInit = RegisterSelector(StringTable2.Lookup(-2077887309));
    public static readonly nint SelectorRelease = RegisterSelector(StringTable2.Lookup(-2077887322));
    public static readonly nint SelectorRetain = RegisterSelector(StringTable2.Lookup(-2077887278));
    public static readonly nint SelectorCopy = RegisterSelector(StringTable2.Lookup(-2076549844));
    public static readonly nint SelectorDescription = RegisterSelector(StringTable2.Lookup(-2077887283));
}
