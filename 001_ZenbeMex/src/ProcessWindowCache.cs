using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Holds one entry per accepted window, plus a parallel name list and a handle-to-index map.
/// Entries are never removed, so stored indices stay valid for the life of the cache.
/// </summary>
internal sealed class ProcessWindowCache : IGeometryProvider
{
    private readonly IntPtr handle;
    private readonly List<WindowEntryState> entries = new List<WindowEntryState>();
    private readonly List<string> names = new List<string>();
    private readonly Dictionary<ApiResult, int> indexById = new Dictionary<ApiResult, int>();
    private readonly object syncRoot = new object();

    public ProcessWindowCache(IntPtr d)
    {
        Logger.Enter(StringTable.GetString(1246015390));
        Logger.Trace();
        // A zero handle is rejected before any state is built. The first Refresh runs here, so the
        // cache is populated from construction.
        if (d == IntPtr.Zero)
            throw new ArgumentNullException(StringTable.GetString(1246015365));

        handle = d;
        Refresh();
        Logger.Exit();
    }

    // Syncs the cached entries with the windows currently reported by the enumerator.
    public void Refresh()
    {
        lock (syncRoot)
        {
            // Every entry is marked unchecked first, and the loop below re-marks only windows
            // still reported. Entries left unchecked therefore belong to windows no longer listed.
            // Each entry is read, changed and written back so the stored element carries the flag.
            for (int i = 0; i < entries.Count; i++)
            {
                WindowEntryState c = entries[i];
                c.SetChecked(false);
                entries[i] = c;
            }

            foreach (WindowInfo window in WindowEnumerator.GetWindows())
            {
                ApiResult id = new ApiResult(window.Handle);
                // A known window only gets its flag set, so the filtering below runs once per new
                // handle.
                if (indexById.ContainsKey(id))
                {
                    WindowEntryState c = entries[indexById[id]];
                    c.SetChecked(true);
                    entries[indexById[id]] = c;
                    continue;
                }

                string name = GetWindowTitle(window);
                if (name.ToLower().Contains(StringTable.GetString(1247158514)))
                    continue;

                if (window.Style != WindowStyle.Normal && window.Style != WindowStyle.Popup)
                    continue;

                NativeHandleWrapper descriptor = LookupDescriptor(name);
                if (descriptor == null)
                    continue;

                string lineId = descriptor.GetStringProperty(StringTable.GetString(1246013658));
                string type = descriptor.GetStringProperty(StringTable.GetString(1247473993));
                // With no type on the descriptor, the type comes from the location resource it
                // names. A missing location gives an empty type, which the check below skips.
                if (type == null)
                {
                    string locationName = descriptor.GetStringProperty(StringTable.GetString(1246013641));
                    NativeHandleWrapper location = ResourceLookup2.Instance.GetChildHandle(string.Concat(StringTable.GetString(1246013625), locationName));
                    type = location != null ? location.GetStringProperty(StringTable.GetString(1247473993)) : string.Empty;
                }
                // A missing line id becomes a fixed prefix plus the current entry count. Otherwise
                // only the part after the last ';' is kept, so "a;b;c" gives "c" and a value
                // without ';' is kept whole.
                if (string.IsNullOrEmpty(lineId))
                    lineId = StringTable.GetString(1246015346) + entries.Count;
                else
                    lineId = lineId.Substring(lineId.LastIndexOf(';') + 1);

                if (string.IsNullOrEmpty(type) || !type.ToLower().Equals(StringTable.GetString(1246015333)))
                    continue;

                if (indexById.ContainsKey(new ApiResult(window.Handle)))
                    continue;

                TitleBuffer titleBuffer = new TitleBuffer();
                int dataSize = NativeFlags4.TitleBufferSize;
                NativeMethods5.GetProperty(window.Handle, NativeMessage.GetTitle, titleBuffer, ref dataSize);
                ActivateWindow(handle, lineId);

                WindowEntryState newEntry;
                newEntry = default(WindowEntryState);
                newEntry.SetChecked(true);
                // Entry, name and map slot are added together, so index N in each refers to the
                // same window.
                entries.Add(newEntry);
                names.Add(lineId);
                indexById.Add(new ApiResult(window.Handle), entries.Count - 1);
            }
        }
    }

    public bool ApplyChanges(IntPtr d)
    {
        bool applied = false;
        PackedPair pair;
        if (NativeMethods5.ReadMessage(d, out pair) > 0)
        {
            LayoutUnion data = pair.second.Data;
            ApiResult id = new ApiResult(pair.first.Handle);
            // An unknown source handle triggers a Refresh. If it is still unknown afterwards, the
            // input is applied to entry 0.
            if (!indexById.ContainsKey(id))
                Refresh();

            if (entries.Count == 0)
                return false;

            int index = indexById.ContainsKey(id) ? indexById[id] : 0;
            WindowEntryState entry = entries[index];

            // Button numbers are left 0, middle 1, right 2, first extra 3 and second extra 4. Each
            // press captures the pointer to the cache's handle, and each release frees it.
            if ((data.Payload & NativeFlags2.LeftDown) != 0)
            {
                entry.PressButton(0);
                NativeMethods5.SetCapture(handle);
            }
            if ((data.Payload & NativeFlags2.LeftUp) != 0)
            {
                entry.ReleaseButton(0);
                NativeMethods5.ReleaseCapture();
            }
            if ((data.Payload & NativeFlags2.RightDown) != 0)
            {
                entry.PressButton(2);
                NativeMethods5.SetCapture(handle);
            }
            if ((data.Payload & NativeFlags2.RightUp) != 0)
            {
                entry.ReleaseButton(2);
                NativeMethods5.ReleaseCapture();
            }
            if ((data.Payload & NativeFlags2.MiddleDown) != 0)
            {
                entry.PressButton(1);
                NativeMethods5.SetCapture(handle);
            }
            if ((data.Payload & NativeFlags2.MiddleUp) != 0)
            {
                entry.ReleaseButton(1);
                NativeMethods5.ReleaseCapture();
            }
            if ((data.Payload & NativeFlags2.XButton1Down) != 0)
            {
                entry.PressButton(3);
                NativeMethods5.SetCapture(handle);
            }
            if ((data.Payload & NativeFlags2.XButton1Up) != 0)
            {
                entry.ReleaseButton(3);
                NativeMethods5.ReleaseCapture();
            }
            if ((data.Payload & NativeFlags2.XButton2Down) != 0)
            {
                entry.PressButton(4);
                NativeMethods5.SetCapture(handle);
            }
            if ((data.Payload & NativeFlags2.XButton2Up) != 0)
            {
                entry.ReleaseButton(4);
                NativeMethods5.ReleaseCapture();
            }
            // The cast to short yields the signed delta from the low 16 bits. Dividing by 120
            // gives notches, so 240 yields 2 and -120 yields -1.
            if ((data.Payload & NativeFlags2.Wheel) != 0)
                entry.Scroll(0f, (short)data.Flags / 120f);
            if ((data.Payload & NativeFlags2.HorizontalWheel) != 0)
                entry.Scroll((short)data.Flags / 120f, 0f);

            // Absolute input replaces the position. Otherwise Left and Top are offsets added to
            // the stored position.
            if ((data.Mode & NativeValue.Absolute) != 0)
            {
                entry.SetX(data.Left);
                entry.SetY(data.Top);
            }
            else
            {
                entry.SetX(entry.GetX() + data.Left);
                entry.SetY(entry.GetY() + data.Top);
            }

            // Changes are made on a copy and stored back in one step under the lock.
            lock (syncRoot)
            {
                entries[index] = entry;
                applied = true;
            }
        }

        return applied;
    }

    private static string GetWindowTitle(WindowInfo d)
    {
        // Get size of string returned from the native side
        int dataSize = 0;
        NativeMethods5.GetProperty(d.Handle, NativeMessage.GetName, IntPtr.Zero, ref dataSize);

        // Get string from the native side
        IntPtr mem = Marshal.AllocHGlobal((IntPtr)dataSize);
        NativeMethods5.GetProperty(d.Handle, NativeMessage.GetName, mem, ref dataSize);

        // The text is copied into a managed string before the buffer is freed.
        string name = Marshal.PtrToStringAnsi(mem);

        Marshal.FreeHGlobal(mem);
        return name;
    }

    /// <summary>
    /// Expects a four-character prefix followed by type#id#key. For example, "xxxxT#7#k" gives type
    /// "T", id "7" and key "k". Fewer than three parts gives null, and extra parts are ignored.
    /// </summary>
    private static NativeHandleWrapper LookupDescriptor(string s)
    {
        if (s.Length < 4)
            return null;

        s = s.Substring(4);
        string[] properties = s.Split('#');
        if (properties.Length < 3)
            return null;

        string type = properties[0];
        string id = properties[1];
        string key = properties[2];

        string typeIdentification = string.Format(StringTable.GetString(1246013495), type, id, key);
        NativeHandleWrapper props = ResourceLookup2.Instance.GetChildHandle(typeIdentification);
        return props;
    }

    private static void ActivateWindow(IntPtr doc, string s)
    {
        ShellRequest[] requests = new ShellRequest[] { new ShellRequest(ProtocolType.Focus, SocketOption.Activate, doc) };
        // A failed request is only logged with the last Win32 error, and nothing is thrown to the
        // caller.
        if (!NativeMethods5.SendRequests(requests, 1, NativeFlags4.RequestSize))
        {
            Logger.Trace(StringTable.GetString(1246013447), new object[] { Marshal.GetLastWin32Error(), requests[0].ToString() });
            return;
        }

        Logger.Trace(StringTable.GetString(1246015313), new object[] { s });
    }

    public WindowEntryState GetBounds()
    {
        lock (syncRoot)
        {
            // With no entries the result is the default value.
            WindowEntryState bounds = default(WindowEntryState);
            foreach (WindowEntryState entry in entries)
                bounds.Include(entry);

            return bounds;
        }
    }

    public WindowEntryState GetBoundsAt(int index)
    {
        lock (syncRoot)
        {
            // Indices at or past the end yield the default. A negative index reaches the list
            // indexer and throws ArgumentOutOfRangeException.
            if (entries.Count > index)
                return entries[index];

            return default(WindowEntryState);
        }
    }

    public void Translate(double x, double y)
    {
        // The casts truncate toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
        NativeMethods5.MoveCursor((int)x, (int)y);
    }

    /// <summary>
    /// Returns the combined bounds with X and Y replaced by the current cursor position.
    /// </summary>
    public WindowEntryState GetExtent()
    {
        ColorTable position = default(ColorTable);
        NativeMethods5.GetCursorPosition(ref position);
        WindowEntryState extent = GetBounds();
        extent.SetX(position.X);
        extent.SetY(position.Y);
        return extent;
    }
}
