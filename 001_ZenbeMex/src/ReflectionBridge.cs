/*
 * Holds static reflection and native-handle helpers. SetInitialized mirrors a boolean into a
 * non-public static field of a type found by name and caches the last value written.
 * InitializeStaticFields and InitializeStaticField fill the delegate fields of a named nested type
 * through a resolver method of FieldInitializer shape, then set a marker field on the outer type.
 * The remaining methods pick a symbol resolver through platform checks, wrap native handles in
 * holder objects, and relax a CodeResult one property per call.
 */
using System;
using System.Diagnostics;
using System.Reflection;

internal static class ReflectionBridge
{
    /// <summary>
    /// Cached copy of the last value written through SetInitialized; the remote field itself is
    /// never read back.
    /// </summary>
    private static bool initialized;

    internal static bool GetInitialized()
    {
        return initialized;
    }

    internal static void SetInitialized(bool value)
    {
        // Reflection runs only when the state changes; repeated calls with the same value do
        // nothing. The cache is updated after SetValue, so if the lookup or the write throws, the
        // cached value stays as it was and a later call tries again.
        if (value && !initialized)
        {
            Type.GetType(StringTable2.Lookup(-2077889179)).GetField(StringTable2.Lookup(-2077889119), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            initialized = true;
        }
        else if (!value && initialized)
        {
            Type.GetType(StringTable2.Lookup(-2077889179)).GetField(StringTable2.Lookup(-2077889119), BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            initialized = false;
        }
    }

    internal static void InitializeStaticFields(Type type)
    {
        int count = 0;
        // Both initializers look up the same nested type by name. When it is missing, this method
        // throws, while InitializeStaticField logs and returns false.
        Type nestedType = type.GetNestedType(StringTable2.Lookup(-2077889077), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (nestedType == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077889029));
        }
        FieldInfo[] fields = nestedType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (fields == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077889029));
        }
        MethodInfo resolverMethod = type.GetMethod(StringTable2.Lookup(-2077889477), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (resolverMethod == null)
        {
            throw new InvalidOperationException(type.ToString() + StringTable2.Lookup(-2077889496));
        }
        // The resolver must be static and match FieldInitializer: it takes a field name and type
        // and returns a Delegate. A mismatch makes CreateDelegate throw.
        FieldInitializer initializer = (FieldInitializer)Delegate.CreateDelegate(typeof(FieldInitializer), resolverMethod);
        Logger.Log(StringTable2.Lookup(-2077889422) + type.ToString() + StringTable2.Lookup(-2077889377));
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Reset();
        stopwatch.Start();
        FieldInfo[] array = fields;
        // Every field is written, even when the resolver returns null; count tallies only the
        // non-null results. For example, if seven of ten fields resolve, count is 7 and the other
        // three fields are set to null.
        foreach (FieldInfo fieldInfo in array)
        {
            Delegate @delegate = initializer(fieldInfo.Name, fieldInfo.FieldType);
            if (@delegate != null)
            {
                count++;
            }
            fieldInfo.SetValue(null, @delegate);
        }

        // The marker field on the outer type is optional; it is set to true only if it exists.
        FieldInfo field = type.GetField(StringTable2.Lookup(-2077889388), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null)
        {
            field.SetValue(null, true);
        }

        stopwatch.Stop();
        Logger.Log(StringTable2.Lookup(-2077889359), new object[] { count, stopwatch.ElapsedMilliseconds });
        stopwatch.Reset();
    }

    internal static bool InitializeStaticField(Type type, string fieldName)
    {
        Type nestedType = type.GetNestedType(StringTable2.Lookup(-2077889077), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (nestedType == null)
        {
            Logger.Log(type.ToString(), new object[] { StringTable2.Lookup(-2077889334) });
            return false;
        }

        FieldInitializer initializer = (FieldInitializer)Delegate.CreateDelegate(typeof(FieldInitializer), type.GetMethod(StringTable2.Lookup(-2077889477), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
        if (initializer == null)
        {
            Logger.Log(type.ToString(), new object[] { StringTable2.Lookup(-2077889496) });
            return false;
        }

        // Only the named field is resolved; the other fields of the nested type keep their current
        // values.
        FieldInfo field = nestedType.GetField(fieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (field == null)
        {
            Logger.Log(StringTable2.Lookup(-2077889298), new object[] { fieldName, StringTable2.Lookup(-2077888740), type.ToString() });
            return false;
        }

        Delegate current = field.GetValue(null) as Delegate;
        Delegate value = initializer(field.Name, field.FieldType);
        // The field is rewritten and the marker set only when the delegate differs;
        // delegates are compared by both method and target.
        if (!object.Equals(current, value))
        {
            field.SetValue(null, value);
            FieldInfo flagField = type.GetField(StringTable2.Lookup(-2077889388), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (flagField != null)
            {
                flagField.SetValue(null, true);
            }
        }

        // Returns true whenever the resolver produced a non-null delegate, whether or not the
        // field changed.
        return value != null;
    }

    internal static ConnectionProxy.NativeStringResolver CreatePlatformHandler()
    {
        ConnectionProxy.NativeStringResolver result = null;
        // The three platform checks run in order and the first one that is true decides; when none
        // holds, PlatformNotSupportedException is thrown.
        if (RenderSettings2.dnon())
        {
            result = new ConnectionProxy.NativeStringResolver(WglInterop.GetProcAddress);
        }
        else if (RenderSettings2.dnoo())
        {
            result = new ConnectionProxy.NativeStringResolver(NativeMethods5.dxpb);
        }
        else
        {
            if (!RenderSettings2.dnos())
            {
                throw new PlatformNotSupportedException();
            }

            result = new ConnectionProxy.NativeStringResolver(NativeSymbols.FindSymbol);
        }

        return result;
    }

    public static IRawSession CreateLayoutNode(CodeResult code, INativeHandleHolder holder, int firstValue, int secondValue, AccessFlags2 access)
    {
        // The proxy is reset with the same holder that was passed to its constructor. It is then
        // made current through the explicit ISessionHolder interface before being returned.
        ConnectionProxy proxy = new ConnectionProxy(code, holder, firstValue, secondValue, access, false);
        proxy.ResetWith(holder);
        ((ISessionHolder)proxy).EnsureCurrent();
        return proxy;
    }

    public static INativeHandleHolder CreateNodeFromHandle(IntPtr handle, int kind, IntPtr first, IntPtr second, IntPtr third)
    {
        NativeSessionHandle holder = new NativeSessionHandle();
        holder.bhby(handle);
        holder.bhbv(kind);
        holder.bhbv(first);
        holder.bhbx(second);
        holder.bhcd(third);
        return holder;
    }

    public static INativeHandleHolder CreateRawNode(IntPtr handle)
    {
        return new itx(handle, null);
    }

    public static INativeHandleHolder CreateNode(IntPtr handle, bool firstFlag, bool secondFlag)
    {
        return CreateNodeWithOptions(handle, firstFlag, secondFlag, null, null);
    }

    public static INativeHandleHolder CreateNodeWithOptions(IntPtr handle, bool firstFlag, bool secondFlag, CountProvider firstProvider, CountProvider secondProvider)
    {
        return new NativeHandleHolder(handle, false, secondFlag, firstProvider, secondProvider);
    }

    public static INativeHandleHolder CreateNodeWrapper(IntPtr handle)
    {
        return new NativeWindow(handle);
    }

    public static INativeHandleHolder CreateNodePair(IntPtr handle, IntPtr parent)
    {
        return new NativeWindow(handle, parent);
    }

    public static INativeHandleHolder CreateDefaultNode()
    {
        return new lmo();
    }

    public static INativeHandleHolder CreateNodeByHandle(IntPtr handle)
    {
        return new HandleNode(handle, null);
    }

    /// <summary>
    /// Unpacks the state into locals and lets TryResetNextProperty change at most one of them. It
    /// then writes a new CodeResult back, even when nothing changed. Calling it until it returns
    /// false walks through every step.
    /// </summary>
    internal static bool ResetLayoutState(ref CodeResult state)
    {
        CodeRequest primary = state.asfd();
        int first = state.asff();
        int second = state.asfg();
        int level = state.asfh();
        CodeRequest secondary = state.asfe();
        int limit = state.asfj();
        bool flag = state.asfi();
        bool result = TryResetNextProperty(ref primary, ref first, ref second, ref level, ref secondary, ref limit, ref flag);
        state = new CodeResult(primary, first, second, level, secondary, limit, flag);
        return result;
    }

    /// <summary>
    /// Changes exactly one value per call in a fixed order and returns true, or returns false when
    /// all values are already at their targets. Trace: start with secondary not byab, limit 5,
    /// level 2, flag true, second 3, first 1 and primary not byai. Successive calls set secondary,
    /// then limit to 2, level to 1, level to 0, flag, second, first and primary, and finally limit
    /// to 0. The tenth call returns false.
    /// </summary>
    internal static bool TryResetNextProperty(ref CodeRequest primary, ref int first, ref int second, ref int level, ref CodeRequest secondary, ref int limit, ref bool flag)
    {
        if (secondary != CodeRequest.byab)
        {
            secondary = CodeRequest.byab;
            return true;
        }

        if (limit > 2)
        {
            limit = 2;
            return true;
        }

        if (level > 0)
        {
            level = Math.Max(level - 1, 0);
            return true;
        }

        if (flag)
        {
            flag = false;
            return true;
        }

        if (second != 0)
        {
            second = 0;
            return true;
        }

        if (first != 0)
        {
            first = 0;
            return true;
        }

        if (primary != CodeRequest.byai)
        {
            primary = CodeRequest.byai;
            return true;
        }

        if (limit != 0)
        {
            limit = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shape of the resolver method: the field name and field type go in, and the delegate to store
    /// (or null) comes out.
    /// </summary>
    private delegate Delegate FieldInitializer(string name, Type type);
}
