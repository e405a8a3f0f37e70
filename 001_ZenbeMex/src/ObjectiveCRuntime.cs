/*
 * Calls the Objective-C runtime library through P/Invoke to look up classes by name, define new
 * classes at run time and attach managed delegates to them as methods. A new class is allocated
 * with CreateClassPair, given methods with AddDelegateMethod, then made usable with RegisterClass.
 * DisposeClass releases a class pair. Lookups throw instead of returning a zero handle.
 */
using System;
using System.Runtime.InteropServices;

internal static class ObjectiveCRuntime
{
    // Objective-C runtime
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr class_getName(IntPtr cls);
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern bool class_addMethod(IntPtr cls, IntPtr name, IntPtr imp, string types);
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr objc_getClass(string name);
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr objc_allocateClassPair(IntPtr superclass, string name, int extraBytes);
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern void objc_registerClassPair(IntPtr cls);
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern void objc_disposeClassPair(IntPtr cls);

    /// <summary>
    /// These handles are resolved once during static initialization. If any lookup fails,
    /// GetClassHandle throws, the type initializer fails, and the whole class becomes unusable.
    /// </summary>
    public static readonly IntPtr ClassHandleFirst = GetClassHandle("NSObject");
    public static readonly IntPtr ClassHandleSecond = GetClassHandle("UIResponder");
    public static readonly IntPtr ClassHandleThird = GetClassHandle("UIView");
    public static readonly IntPtr ClassHandleFourth = GetClassHandle(StringTable2.Lookup(-2077900765));

    public static IntPtr GetClassHandle(string name)
    {
        var handle = objc_getClass(name);
        if (handle == IntPtr.Zero)
            throw new ArgumentException("Could not get class `" + name);
        return handle;
    }

    public static IntPtr CreateClassPair(string name, string superclassName)
    {
        // No extra bytes are reserved for instance storage, and a missing superclass throws before
        // allocation.
        return objc_allocateClassPair(GetClassHandle(superclassName), name, 0);
    }

    public static void RegisterClass(IntPtr cls)
    {
        objc_registerClassPair(cls);
    }

    public static void DisposeClass(IntPtr cls)
    {
        objc_disposeClassPair(cls);
    }

    public static void AddDelegateMethod(IntPtr cls, Delegate del, string name, string sig)
    {
        // The function pointer does not keep the delegate alive, so the caller must hold a
        // reference for as long as the method can be invoked.
        var fp = Marshal.GetFunctionPointerForDelegate(del);
        var success = class_addMethod(cls, ObjcSelectors.RegisterSelector(name), fp, sig);
        if (!success)
            throw new ArgumentException("Could not add " + del + " to " + Marshal.PtrToStringAnsi(class_getName(cls)));
    }
}
