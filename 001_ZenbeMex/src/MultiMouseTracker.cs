/*
 * Keeps one CellBorders2 state per accepted raw-input pointing device, found through mKeysById by
 * device handle. Refresh enumerates the devices, filters them by name, kind and registry service,
 * registers the window for raw mouse input and appends a marked state for each new device.
 * TryApplyState decodes one raw input packet into the button bits, wheel offsets and position of
 * the matching state, and refreshes first for a device it has not seen. Every access to the lists
 * and the dictionary happens while mLockObject is held, so input handling, Refresh and the readers
 * GetOrigin, GetPoint and GetBounds are serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Tracks the button, wheel and position state of each raw input pointing device.
/// </summary>
internal sealed class MultiMouseTracker : IPointProvider
{
    /// <summary>
    /// Window handle used as the raw input target in RegisterDevice and as the capture window on
    /// button presses.
    /// </summary>
    private readonly IntPtr mHDC;
    /// <summary>
    /// mMonitors and mDisplayNames grow together, so index i in both belongs to one device. Nothing
    /// here removes entries, which keeps the indices in mKeysById valid.
    /// </summary>
    private readonly List<CellBorders2> mMonitors = new List<CellBorders2>();
    private readonly List<string> mDisplayNames = new List<string>();
    private readonly Dictionary<ConnectionKey, int> mKeysById = new Dictionary<ConnectionKey, int>();
    private readonly object mLockObject = new object();

    /// <summary>
    /// Initializes the device state collection.
    /// </summary>
    /// <param name="hDC">The handle of the window that receives the input.</param>
    public MultiMouseTracker(IntPtr hDC)
    {
        Logger.LogError(StringTable2.Lookup(-2077912351));
        Logger.Log();
        // A zero handle is rejected before Refresh registers any device against it.
        if (hDC == IntPtr.Zero)
            throw new ArgumentNullException(StringTable2.Lookup(-2077911800));
        mHDC = hDC;
        Refresh();
        Logger.LogError();
    }

    /// <summary>
    /// Updates the device state collection.
    /// </summary>
    public void Refresh()
    {
        object lockObject = mLockObject;
        System.Threading.Monitor.Enter(lockObject);
        try
        {
            int index;
            // Marks are cleared first, so that after enumeration only devices still reported are
            // marked. Devices that have vanished keep their slot and their index.
            for (index = 0; index < mMonitors.Count; index++)
            {
                CellBorders2 m = mMonitors[index];
                m.SetMarked(false);
                mMonitors[index] = m;
            }

            foreach (RawInputDeviceEntry device in ComServer.GetClassObjects())
            {
                ConnectionKey key = new ConnectionKey(device.Handle);
                if (mKeysById.ContainsKey(key))
                {
                    // The state is copied out, changed and stored back, because a List indexer
                    // hands out a copy of a value-type element and a change to that copy alone
                    // would be lost.
                    CellBorders2 current = mMonitors[mKeysById[key]];
                    current.SetMarked(true);
                    mMonitors[mKeysById[key]] = current;
                }
                else
                {
                    string deviceName = GetDeviceName(device);
                    if (!(deviceName.ToLower().Contains(StringTable2.Lookup(-2076766589))))
                    {
                        if (device.Kind == RawInputDeviceKind.Mouse || device.Kind == RawInputDeviceKind.Hid)
                        {
                            // Devices whose name cannot be turned into a registry path, or for
                            // which the open returns null, are skipped.
                            NativeHandle2 deviceKey = OpenDeviceKey(deviceName);
                            if (deviceKey != null)
                            {
                                string friendlyName = deviceKey.ReadString(StringTable2.Lookup(-2077912147));
                                string service = deviceKey.ReadString(StringTable2.Lookup(-2076452004));
                                // When the device key has no service value, the service is read
                                // from the driver's key instead. A driver key that cannot be
                                // opened yields an empty service, which the check below rejects.
                                if (service == null)
                                {
                                    string driver = deviceKey.ReadString(StringTable2.Lookup(-2077912100));
                                    NativeHandle2 driverKey = DefaultOptions5.Default.Open(String.Concat(StringTable2.Lookup(-2077912116), driver));
                                    service = driverKey != null ? driverKey.ReadString(StringTable2.Lookup(-2076452004)) : String.Empty;
                                }

                                if (String.IsNullOrEmpty(friendlyName))
                                {
                                    // An unnamed device gets a fixed prefix plus the current
                                    // device count; for example, the prefix followed by 2 when two
                                    // devices are already stored.
                                    friendlyName = String.Concat(StringTable2.Lookup(-2077911803), mMonitors.Count);
                                }
                                else
                                {
                                    // Keeps the text after the last ';', so "x;y;Mouse" becomes
                                    // "Mouse". A name without ';' stays whole, because LastIndexOf
                                    // returns -1 and Substring(0) is used.
                                    friendlyName = friendlyName.Substring(friendlyName.LastIndexOf(';') + 1);
                                }

                                // Only a case-insensitive match on the service adds the device,
                                // and the repeated key check keeps a handle from being stored
                                // twice.
                                if (!String.IsNullOrEmpty(service)
                                    && service.ToLower().Equals(StringTable2.Lookup(-2077911768))
                                    && !mKeysById.ContainsKey(new ConnectionKey(device.Handle)))
                                {
                                    RawInputDeviceInfo info = new RawInputDeviceInfo();
                                    int size = RawInputSizes.DeviceInfoSize;
                                    NativeMethods2.GetRawInputDeviceInfo(device.Handle, RawInputCommand.DeviceInfo, info, ref size);
                                    RegisterDevice(mHDC, friendlyName);
                                    CellBorders2 item;
                                    item = default(CellBorders2);
                                    item.SetMarked(true);
                                    mMonitors.Add(item);
                                    mDisplayNames.Add(friendlyName);
                                    mKeysById.Add(new ConnectionKey(device.Handle), mMonitors.Count - 1);
                                }
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            System.Threading.Monitor.Exit(lockObject);
        }
    }

    /// <summary>
    /// Applies the raw input referenced by the handle to the state of its device.
    /// </summary>
    public bool TryApplyState(IntPtr handle)
    {
        ValueBox data;
        bool result = false;
        ConnectionKey monitorKey;
        int sourceView;
        object lockObject;
        TaggedValue input;

        // A zero or negative result from GetRawInputData leaves every state untouched, and the
        // method returns false.
        if (NativeMethods2.GetRawInputData(handle, out input) > 0)
        {
            data = input.Payload.Mouse;
            monitorKey = new ConnectionKey(input.Header.Device);

            lockObject = mLockObject;
            System.Threading.Monitor.Enter(lockObject);
            try
            {
            // Refresh is called while the lock is held; Monitor lets the same thread enter again,
            // so this call does not block.
            if (!mKeysById.ContainsKey(monitorKey))
            {
                this.Refresh();
            }

            // Returning here still runs the finally block, which releases the lock.
            if (mMonitors.Count == 0)
            {
                return false;
            }

            // Dictionary reads here run inside the lock, since Refresh can change them.
            sourceView = mKeysById.ContainsKey(monitorKey) ? mKeysById[monitorKey] : 0;

            // A device that is still unknown after Refresh is credited to the state at index 0.
            CellBorders2 item = mMonitors[sourceView];

            // Bit layout: left 0, middle 1, right 2, fourth button 3, fifth button 4. Each press
            // captures the mouse to mHDC and each release frees it. A press and a release in one
            // packet leave the bit cleared, because the release is handled after the press.
            if ((data.Secondary & MouseButtonFlags.LeftDown) != 0)
            {
                item.SetBit(0);
                NativeMethods2.SetCapture(mHDC);
            }

            if ((data.Secondary & MouseButtonFlags.LeftUp) != 0)
            {
                item.ClearBit(0);
                NativeMethods2.ReleaseCapture();
            }

            if ((data.Secondary & MouseButtonFlags.RightDown) != 0)
            {
                item.SetBit(2);
                NativeMethods2.SetCapture(mHDC);
            }

            if ((data.Secondary & MouseButtonFlags.RightUp) != 0)
            {
                item.ClearBit(2);
                NativeMethods2.ReleaseCapture();
            }

            if ((data.Secondary & MouseButtonFlags.MiddleDown) != 0)
            {
                item.SetBit(1);
                NativeMethods2.SetCapture(mHDC);
            }

            if ((data.Secondary & MouseButtonFlags.MiddleUp) != 0)
            {
                item.ClearBit(1);
                NativeMethods2.ReleaseCapture();
            }

            if ((data.Secondary & MouseButtonFlags.Button4Down) != 0)
            {
                item.SetBit(3);
                NativeMethods2.SetCapture(mHDC);
            }

            if ((data.Secondary & MouseButtonFlags.Button4Up) != 0)
            {
                item.ClearBit(3);
                NativeMethods2.ReleaseCapture();
            }

            if ((data.Secondary & MouseButtonFlags.Button5Down) != 0)
            {
                item.SetBit(4);
                NativeMethods2.SetCapture(mHDC);
            }

            if ((data.Secondary & MouseButtonFlags.Button5Up) != 0)
            {
                item.ClearBit(4);
                NativeMethods2.ReleaseCapture();
            }

            if ((data.Secondary & MouseButtonFlags.Wheel) != 0)
            {
                // Flags is read as a signed 16-bit delta and divided by 120 per notch, so 0x0078
                // gives +1.0 and 0xFF88 gives −1.0. The vertical wheel moves the second argument
                // of OffsetExtent and the horizontal wheel moves the first.
                item.OffsetExtent(0f, (short)data.Flags / 120f);
            }

            if ((data.Secondary & MouseButtonFlags.HorizontalWheel) != 0)
            {
                item.OffsetExtent((short)data.Flags / 120f, 0f);
            }

            // Absolute packets set the edges to Code and Value, while relative packets add them;
            // for example, a left edge of 100 with Code −3 becomes 97.
            if ((data.Primary & MouseStateFlags.MoveAbsolute) != 0)
            {
                item.SetLeftEdge(data.Code);
                item.SetTopEdge(data.Value);
            }
            else
            {
                item.SetLeftEdge(item.LeftEdge() + data.Code);
                item.SetTopEdge(item.TopEdge() + data.Value);
            }

            // The item is read and written back under the same lock, so Refresh cannot change the
            // list in between.
                mMonitors[sourceView] = item;
                result = true;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockObject);
            }
        }

        return result;
    }

    private static string GetDeviceName(RawInputDeviceEntry device)
    {
        int size = 0;
        // The first call passes no buffer to learn the size, and the second call fills a buffer of
        // that size.
        NativeMethods2.GetRawInputDeviceInfo(device.Handle, RawInputCommand.DeviceName, IntPtr.Zero, ref size);
        IntPtr buffer = Marshal.AllocHGlobal(size);
        NativeMethods2.GetRawInputDeviceInfo(device.Handle, RawInputCommand.DeviceName, buffer, ref size);
        string deviceName = Marshal.PtrToStringAnsi(buffer);
        // The unmanaged buffer is freed only after the string has been copied out of it.
        Marshal.FreeHGlobal(buffer);
        return deviceName;
    }

    private static NativeHandle2 OpenDeviceKey(string deviceName)
    {
        if (deviceName.Length < 4)
            return null;

        // Example: after the first four characters are dropped, HID#VID_1&PID_2#7&abc#x splits
        // into HID, VID_1&PID_2, 7&abc and x, and the first three parts fill the path format.
        // Fewer than three parts yield null.
        deviceName = deviceName.Substring(4);
        string[] parts = deviceName.Split(new char[] { '#' });
        if (parts.Length < 3)
            return null;

        string path = String.Format(StringTable2.Lookup(-2077912454), parts[0], parts[1], parts[2]);
        return DefaultOptions5.Default.Open(path);
    }

    private static void RegisterDevice(IntPtr hwnd, string deviceName)
    {
        // Makes one registration for the mouse usage with the input-sink flag, targeting hwnd;
        // deviceName is used only for logging.
        RawInputDeviceRegistration[] devices = new RawInputDeviceRegistration[]
        {
            new RawInputDeviceRegistration(DigitKeyCode.Mouse, RenderFlags2.InputSink, hwnd)
        };

        // A failed registration is logged with the last Win32 error and the registration text, and
        // the method returns without throwing.
        if (!NativeMethods2.RegisterRawInputDevices(devices, 1, RawInputSizes.RegistrationSize))
        {
            Logger.Log(StringTable2.Lookup(-2077912438), new object[] { Marshal.GetLastWin32Error(), devices[0].ToString() });
            return;
        }

        Logger.Log(StringTable2.Lookup(-2077911772), new object[] { deviceName });
    }

    /// <summary>
    /// Gets the combined state of all devices.
    /// </summary>
    public CellBorders2 GetOrigin()
    {
        object lockObject = mLockObject;
        System.Threading.Monitor.Enter(lockObject);
        CellBorders2 result;
        try
        {
            // With no devices stored the result is default(CellBorders2); otherwise each state is
            // folded in with MergeWith, in list order.
            CellBorders2 combined = default(CellBorders2);
            foreach (CellBorders2 monitorInfo in mMonitors)
            {
                combined.MergeWith(monitorInfo);
            }
            result = combined;
        }
        finally
        {
            System.Threading.Monitor.Exit(lockObject);
        }

        return result;
    }

    /// <summary>
    /// Gets the state of the given device.
    /// </summary>
    /// <param name="index">The index of the device.</param>
    public CellBorders2 GetPoint(int index)
    {
        object lockObject = mLockObject;
        System.Threading.Monitor.Enter(lockObject);
        try
        {
            // An index at or past the end returns default(CellBorders2) instead of throwing.
            if (mMonitors.Count > index)
                return mMonitors[index];
            return default(CellBorders2);
        }
        finally
        {
            System.Threading.Monitor.Exit(lockObject);
        }
    }

    /// <summary>
    /// Moves the cursor to the given screen coordinates.
    /// </summary>
    public void SetOrigin(double x, double y)
    {
        // The casts truncate toward zero, so 10.9 becomes 10 and −0.5 becomes 0.
        NativeMethods2.SetCursorPos((int)x, (int)y);
    }

    public CellBorders2 GetBounds()
    {
        Position position = default(Position);
        NativeMethods2.GetCursorPos(ref position);
        // Button and wheel data come from the combined device state, but the edges are replaced by
        // the cursor position from GetCursorPos.
        CellBorders2 result = GetOrigin();
        result.SetLeftEdge(position.Row);
        result.SetTopEdge(position.Column);
        return result;
    }
}
