/*
 * Wraps the Objective-C runtime in libobjc to look up classes, build new ones and attach delegates
 * as methods. A new class comes from CreateClass, gets methods through AddMethod and must be
 * passed to RegisterClass before use; DisposeClass frees a class pair. The four static handles are
 * looked up when the type first initialises.
 */
using System;
using System.Runtime.InteropServices;

internal static class ObjcRuntime
{
    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr class_getName(IntPtr classHandle);

    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern bool class_addMethod(IntPtr classHandle, IntPtr selector, IntPtr implementation, string types);

    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr objc_getClass(string name);

    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern IntPtr objc_allocateClassPair(IntPtr superclass, string name, int extraBytes);

    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern void objc_registerClassPair(IntPtr classHandle);

    [DllImport("/usr/lib/libobjc.dylib")]
    private static extern void objc_disposeClassPair(IntPtr classHandle);

    public static IntPtr GetClassHandle(string name)
    {
        IntPtr p = objc_getClass(name);
        // objc_getClass returns zero for an unknown name, and that becomes an ArgumentException
        // carrying the name.
        if (p == IntPtr.Zero)
        {
            throw new ArgumentException(StringTable.cgza(1246026307) + name);
        }

        return p;
    }

    public static IntPtr CreateClass(string name, string superName)
    {
        // The superclass must already exist, or the lookup throws before any allocation. No extra
        // bytes are reserved per class.
        return objc_allocateClassPair(GetClassHandle(superName), name, 0);
    }

    public static void RegisterClass(IntPtr c)
    {
        objc_registerClassPair(c);
    }

    public static void DisposeClass(IntPtr c)
    {
        objc_disposeClassPair(c);
    }

    public static void AddMethod(IntPtr c, Delegate implementation, string methodName, string types)
    {
        // The function pointer does not keep the delegate alive, so the caller must hold a
        // reference to implementation for as long as the class can call it.
        IntPtr p2 = Marshal.GetFunctionPointerForDelegate(implementation);

        // class_addMethod returns false when the class already has a method under that selector.
        // The error then names the delegate and the class.
        if (!class_addMethod(c, kxa.clsj(methodName), p2, types))
        {
            throw new ArgumentException(
                StringTable.cgza(1246026293) + implementation + StringTable.cgza(1246026260) + Marshal.PtrToStringAnsi(class_getName(c)));
        }
    }
    /// <summary>
    /// These run in the type initializer, so a missing class makes first use of ObjcRuntime fail
    /// with TypeInitializationException.
    /// </summary>
    public static readonly IntPtr ClassHandleA = GetClassHandle(StringTable.cgza(1246026386));
    public static readonly IntPtr ClassHandleB = GetClassHandle(StringTable.cgza(1246026362));
    public static readonly IntPtr ClassHandleC = GetClassHandle(StringTable.cgza(1246026351));
    public static readonly IntPtr ClassHandleD = GetClassHandle(StringTable.cgza(1246026328));
}
