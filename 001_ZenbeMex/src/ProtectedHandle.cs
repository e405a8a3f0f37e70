/*
 * Exposes a single keyboard context source at index 0, backed by a native display connection
 * opened in the constructor. The constructor reads the keycode range and the keyboard mapping,
 * recording keysymsPerKeycode. It builds a KeyCodeMap only when the keyboard extension query
 * succeeds. GetCurrent and GetAt call Update before returning the shared current value.
 */
using System;

internal sealed partial class ProtectedHandle : IIndexedSource2
{
    private readonly byte[] keyStates;
    private readonly int keysymsPerKeycode;
    private readonly KeyCodeMap keyCodeMap;
    private ContextHandle current;

    public ProtectedHandle()
    {
        keyStates = new byte[32];
        Logger.LogError(StringTable2.Lookup(-2077915560));
        current.Reset(true);

        IntPtr display = NativeMethods4.OpenDisplay();
        int minKeycode;
        int maxKeycode;
        IntPtr mapping;
        using (NativeHandle displayHandle = new NativeHandle(display))
        {
            minKeycode = 0;
            maxKeycode = 0;
            NativeMethods4.GetKeycodeRange(display, ref minKeycode, ref maxKeycode);
            // The keycode range is inclusive, so a minimum of 8 and a maximum of 255 request the
            // mapping for 248 keycodes.
            mapping = NativeMethods4.GetKeyboardMapping(display, (byte)minKeycode, maxKeycode - minKeycode + 1, ref keysymsPerKeycode);
            HandleUtility.Free(mapping);

            if (NativeKeyboard.TryQueryExtension(display))
            {
                bool supported;
                NativeKeyboard.SetDetectableAutoRepeat(display, true, out supported);
                keyCodeMap = new KeyCodeMap(display);
            }
        }
    }

    private static readonly string sourceName = StringTable2.Lookup(-2077915577);

    public ContextHandle GetCurrent()
    {
        Update();
        return current;
    }

    public ContextHandle GetAt(int index)
    {
        Update();
        if (index == 0)
            return current;
        // Any index other than 0 yields a default ContextHandle, and GetName gives an empty string
        // for it.
        return default(ContextHandle);
    }

    public string GetName(int index)
    {
        if (index == 0)
            return sourceName;
        return string.Empty;
    }
}
