/*
 * Answers extension queries from a shared cache and loads the function entry points named in the
 * other half of this class. The cache is filled lazily, under the shared lock, from whichever
 * extensions-string function is loaded. ReloadEntryPoints refreshes every slot and empties the
 * cache, but only when a context is current.
 */
using System;
using System.Windows.Forms;

internal sealed partial class WglInterop
{
    public static bool HasExtension(string d)
    {
        return HasExtension(GetCurrentDC(), d);
    }

    public static bool HasExtension(IntPtr d, string e)
    {
        lock (syncRoot)
        {
            // Parsing runs only while the cache is empty, so an empty extension string leaves it
            // empty and the next call tries again.
            if (extensions.Count == 0)
            {
                string text;
                bool flag = IsFunctionLoaded(StringTable2.Lookup(-2077889009));
                bool flag2 = IsFunctionLoaded(StringTable2.Lookup(-2077892175));
                if (flag)
                {
                    text = ArbExtensions.GetExtensionsString(d);
                }
                else if (flag2)
                {
                    text = ExtExtensions.GetExtensionsString();
                }
                else
                {
                    text = string.Empty;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    foreach (string key in text.Split(' '))
                    {
                        // A name the driver lists twice is stored once.
                        extensions[key] = true;
                    }
                }
            }
            return extensions.Count > 0 && extensions.ContainsKey(e);
        }
    }

    public static bool IsFunctionLoaded(string d)
    {
        // A name outside the table, or one whose slot is still zero, counts as not loaded.
        int num = Array.IndexOf(entryPointNames, d);
        return num >= 0 && entryPoints[num] != IntPtr.Zero;
    }

    private object GetSyncRoot()
    {
        return syncRoot;
    }

    private nint LoadEntryPoint(string d)
    {
        nint num = GetProcAddress(d);
        // A rejected address falls back to looking the name up in the OpenGL module's exports.
        if (!IsValidPointer(num))
        {
            num = NativeMethods2.GetProcAddress(OpenGlModule.GetHandle(), d);
        }
        return num;
    }

    private static bool IsValidPointer(IntPtr d)
    {
        long num = d.ToInt64();
        // Values from -1 through 3 are rejected, so 0 fails and 4 passes.
        bool result = num < -1 || num > 3;
        return result;
    }

    internal void ReloadEntryPoints()
    {
        lock (GetSyncRoot())
        {
            if (GetCurrentContext() != IntPtr.Zero)
            {
                for (int i = 0; i < entryPointNames.Length; i++)
                {
                    entryPoints[i] = LoadEntryPoint(entryPointNames[i]);
                }
                extensions.Clear();
            }
        }
    }
}
