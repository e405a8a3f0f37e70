/*
 * Keeps a table of HID game controllers that deliver raw input to one window. The constructor
 * registers joystick and gamepad usages and then runs `Refresh`. `Refresh` walks the enumerated
 * HID devices and creates an entry for each new handle, loading its value and button capabilities
 * from preparsed data and binding the supported usages. Devices whose name contains a looked-up
 * marker are flagged as interop and numbered in enumeration order. Queries for those devices go to
 * `NativeInterop` by that number; all others are answered from their entry. `_locker` guards the
 * entry table in the index lookups and in `FindEntry`.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Tracks raw input HID controllers and their axis and button capabilities.
/// </summary>
internal sealed partial class DeviceNotifier : IIndexLookup
{
    /// <summary>
    /// The two registration records, one for joystick and one for gamepad usage, both aimed at the
    /// window passed to the constructor.
    /// </summary>
    private readonly RawInputDevice[] _devices;
    private NativeInterop _interop = new NativeInterop();
    private readonly object _locker = new object();
    /// <summary>
    /// Entries keyed by device handle converted to Int64; the index-based queries search the same
    /// table through `FindByIndex`.
    /// </summary>
    private readonly EntryList<NotifierEntry> _entries = new EntryList<NotifierEntry>();
    private byte[] _nameBuffer = new byte[1024];
    /// <summary>
    /// One buffer shared by every device. `GetPreparsedData` receives it by ref, so a resize
    /// replaces this field; the buffer grows as needed and never shrinks.
    /// </summary>
    private byte[] _preparsedData = new byte[1024];
    private UnionValue[] _states = new UnionValue[16];

    private static readonly string ClassName = typeof(DeviceNotifier).Name;

    public DeviceNotifier(IntPtr windowHandle)
    {
        Logger.LogError(StringTable2.Lookup(-2077909691));
        Logger.Log();
        // A zero handle is rejected before any device registration is attempted.
        if (windowHandle == IntPtr.Zero)
            throw new ArgumentNullException(StringTable2.Lookup(-2077909663));

        _devices = new RawInputDevice[] { new RawInputDevice(DigitKeyCode.Joystick, RenderFlags2.InputSink | RenderFlags2.DeviceNotify, windowHandle),
                                          new RawInputDevice(DigitKeyCode.GamePad, RenderFlags2.InputSink | RenderFlags2.DeviceNotify, windowHandle) };
        // A registration failure is only logged with the Win32 error code. The constructor still
        // runs `Refresh`, so entries are built either way.
        if (!NativeMethods2.RegisterDevices(_devices, _devices.Length, NativeSizes.DeviceEntry))
        {
            Logger.Log(StringTable2.Lookup(-2077909602), new object[] { Marshal.GetLastWin32Error() });
        }
        else
        {
            Logger.LogWarning(StringTable2.Lookup(-2077909537));
        }

        Refresh();
        Logger.LogError();
    }

    /// <summary>
    /// Updates the list of attached controllers.
    /// </summary>
    public void Refresh()
    {
        // Every entry starts inactive. Entries whose handle is not enumerated again stay in the
        // table but remain inactive.
        foreach (NotifierEntry entry in _entries.GetItems())
        {
            entry.SetActive(false);
        }

        // Counts interop devices in enumeration order, counting both known and new ones, so each
        // new interop entry gets the next free number.
        int interopIndex = 0;
        foreach (DeviceListEntry device in ComServer.GetClassObjects())
        {
            if (device.Type != DeviceType.Hid)
                continue;

            IntPtr handle = device.Handle;
            bool usesInterop = IsInteropDevice(handle);
            Guid guid = GetProductGuid(handle);
            long key = handle.ToInt64();
            NotifierEntry entry = _entries.Find(key);
            // A known handle is reactivated without reloading its capabilities. It still advances
            // the interop counter, so with a known interop device A followed by a new interop
            // device B, B receives index 1.
            if (entry != null)
            {
                if (usesInterop)
                {
                    interopIndex++;
                }
                entry.SetActive(true);
                continue;
            }

            int index;
            // Non-interop devices always get index 0, which is used only on the interop path.
            if (!usesInterop)
            {
                index = 0;
            }
            else
            {
                index = interopIndex;
                interopIndex = index + 1;
            }
            entry = new NotifierEntry(handle, guid, usesInterop, index);
            // Capability loading runs for every new device because it is evaluated first. An
            // interop device is kept even if loading fails. A non-interop device that fails gets
            // no entry, so it is tried again on the next `Refresh`.
            if (TryLoadCapabilities(entry) || usesInterop)
            {
                entry.SetActive(true);
                NotifierEntry stale = null;
                // Searches for an older entry with the same product GUID whose key is not enabled.
                // If several match, only the last one found is removed.
                foreach (NotifierEntry other in _entries.GetItems())
                {
                    if (other.GetGuid() == guid && !other.GetKey().IsEnabled())
                    {
                        stale = other;
                    }
                }
                if (stale != null)
                {
                    _entries.Remove(stale.Handle.ToInt64());
                }
                _entries.Add(key, entry);
                Logger.Log(StringTable2.Lookup(-2077909521), new object[] { GetType().Name, entry.GetGuid(), entry.GetKey() });
            }
        }
    }

    /// <summary>
    /// With `Extent4` equal to 8, the raw value is cast directly. With 7, the value is shifted by
    /// one modulo 9, so 0 becomes 1 and 8 becomes 0. Any other extent yields None.
    /// </summary>
    private FillKind2 ToHatDirection(uint value, PackedRecordExtended caps)
    {
        if (caps.Extent4 == 8)
            return (FillKind2)(byte)value;
        if (caps.Extent4 == 7)
        {
            value++;
            value %= 9u;
            return (FillKind2)(byte)value;
        }
        return FillKind2.None;
    }

    /// <summary>
    /// Uses the two-call pattern: the first call with a null buffer only reports the needed size,
    /// the buffer is enlarged if it is smaller, and the second call fills it. A size of zero, or a
    /// negative result from either call, logs the Win32 error and returns false.
    /// </summary>
    private static bool GetPreparsedData(IntPtr handle, ref byte[] data)
    {
        int size = 0;
        NativeMethods2.GetDeviceInfo(handle, DeviceInfoCommand.PreparsedData, IntPtr.Zero, ref size);
        if (size == 0)
        {
            Logger.Log(StringTable2.Lookup(-2077909147), new object[] { Marshal.GetLastWin32Error() });
            return false;
        }
        if (data.Length < size)
        {
            Array.Resize(ref data, size);
        }
        if (NativeMethods2.GetDeviceInfo(handle, DeviceInfoCommand.PreparsedData, data, ref size) < 0)
        {
            Logger.Log(StringTable2.Lookup(-2077909147), new object[] { Marshal.GetLastWin32Error() });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true once every usable value and button capability has been bound. The finally block
    /// runs `Logger.LogError` on every exit path, including the early false returns.
    /// </summary>
    private bool TryLoadCapabilities(NotifierEntry entry)
    {
        Logger.Log(StringTable2.Lookup(-2077909046), new object[] { ClassName, entry.GetGuid() });
        try
        {
            Logger.Log();
            HidCaps caps;
            // Capabilities are read only when the preparsed data was obtained, because of the
            // short-circuit order of these two calls.
            if (!GetPreparsedData(entry.Handle, ref _preparsedData) || !ReadCapabilities(entry, _preparsedData, out caps))
                return false;

            // An entry with 11 or more value capabilities or 32 or more button capabilities is
            // rejected. By this point its lists were already filled by `ReadCapabilities`.
            if (entry.Bindings.Count >= 11 || entry.Buttons.Count >= 32)
            {
                Logger.Log(StringTable2.Lookup(-2077909016), new object[] { entry.Handle, entry.Bindings.Count, entry.Buttons.Count });
                return false;
            }

            for (int i = 0; i < entry.Bindings.Count; i++)
            {
                PackedRecordExtended value = entry.Bindings[i];
                Logger.Log(StringTable2.Lookup(-2077909411), new object[] { i, value.IsVisible ? StringTable2.Lookup(-2077909400) : string.Empty, value.IsLocked ? StringTable2.Lookup(-2076405788) : string.Empty });
                if (value.IsVisible || value.IsLocked)
                {
                    Logger.Log(StringTable2.Lookup(-2077909404), new object[] { i });
                    continue;
                }

                ErrorCode3 page = value.Header;
                short collection = value.Top;
                // Generic-desktop usages from X to Wheel are bound as axes and HatSwitch as a hat.
                // Simulation usages from Rudder to Throttle are bound as axes. Every other usage
                // or page is only logged.
                switch (page)
                {
                    case ErrorCode3.GenericDesktop:
                        DigitKeyCode usage = (DigitKeyCode)(ushort)value.Extent.Usage;
                        if (usage >= DigitKeyCode.X && usage <= DigitKeyCode.Wheel)
                        {
                            Logger.Log(StringTable2.Lookup(-2077909320), new object[] { (IndexKind)entry.GetKey().GetPrimary(), page, usage });
                            // The `AddBinding` overload is chosen by the type of the last
                            // argument: short 0 here, `FillKind2.None` for hats and false for
                            // buttons.
                            entry.AddBinding(collection, page, value.Extent.Usage, (short)0);
                        }
                        else if (usage == DigitKeyCode.HatSwitch)
                        {
                            Logger.Log(StringTable2.Lookup(-2077909281), new object[] { (ChannelId)entry.GetKey().GetTertiary(), page, usage });
                            entry.AddBinding(collection, page, value.Extent.Usage, FillKind2.None);
                        }
                        else
                        {
                            Logger.Log(StringTable2.Lookup(-2077909249), new object[] { usage, page });
                        }
                        break;
                    case ErrorCode3.Simulation:
                        ResultCode control = (ResultCode)(ushort)value.Extent.Usage;
                        if (control < ResultCode.Rudder || control > ResultCode.Throttle)
                            break;
                        Logger.Log(StringTable2.Lookup(-2077912814), new object[] { (IndexKind)entry.GetKey().GetPrimary(), page, control });
                        entry.AddBinding(collection, page, value.Extent.Usage, (short)0);
                        break;
                    default:
                        Logger.Log(StringTable2.Lookup(-2077912786), new object[] { page });
                        break;
                }
            }

            for (int i = 0; i < entry.Buttons.Count; i++)
            {
                PackedRecord button = entry.Buttons[i];
                Logger.Log(StringTable2.Lookup(-2077912745), new object[] { i, button.IsRange ? StringTable2.Lookup(-2077909400) : string.Empty, button.IsLocked ? StringTable2.Lookup(-2076405788) : string.Empty });
                if (button.IsLocked)
                {
                    Logger.Log(StringTable2.Lookup(-2077912735), new object[] { i });
                    continue;
                }

                bool isRange = button.IsRange;
                ErrorCode3 page = button.Header;
                short collection = button.Top;
                if (page != ErrorCode3.Button)
                {
                    Logger.Log(StringTable2.Lookup(-2077912615), new object[] { page });
                    continue;
                }

                if (isRange)
                {
                    // A ranged button capability is expanded to one binding per usage, inclusive
                    // at both ends; First 1 and Last 4 add four bindings.
                    for (short usage = button.Range.First; usage <= button.Range.Last; usage++)
                    {
                        Logger.Log(StringTable2.Lookup(-2077912700), new object[] { (SlotIndex)entry.GetKey().GetSecondary(), page, usage });
                        entry.AddBinding(collection, page, usage, false);
                    }
                }
                else
                {
                    Logger.Log(StringTable2.Lookup(-2077912700), new object[] { (SlotIndex)entry.GetKey().GetSecondary(), page, button.Single.Usage });
                    entry.AddBinding(collection, page, button.Single.Usage, false);
                }
            }
            return true;
        }
        finally
        {
            Logger.LogError();
        }
    }

    /// <summary>
    /// Allocates arrays sized by the value and button counts from the top-level capabilities, then
    /// fetches the input-report value and button capabilities into them.
    /// </summary>
    private static bool ReadCapabilities(NotifierEntry entry, byte[] data, out HidCaps caps)
    {
        caps = default(HidCaps);
        if (HidApi.GetCaps(data, ref caps) != ErrorCode.Success)
        {
            Logger.Log(StringTable2.Lookup(-2077912578), new object[] { Marshal.GetLastWin32Error() });
            return false;
        }
        PackedRecordExtended[] values = new PackedRecordExtended[caps.ValueCount];
        PackedRecord[] buttons = new PackedRecord[caps.ButtonCount];
        ushort valueCount = (ushort)values.Length;
        if (HidApi.GetValueCaps(ReportKind.Input, values, ref valueCount, data) != ErrorCode.Success)
        {
            Logger.Log(StringTable2.Lookup(-2077913031), new object[] { Marshal.GetLastWin32Error() });
            return false;
        }
        ushort buttonCount = (ushort)buttons.Length;
        if (HidApi.GetButtonCaps(ReportKind.Input, buttons, ref buttonCount, data) != ErrorCode.Success)
        {
            Logger.Log(StringTable2.Lookup(-2077912961), new object[] { Marshal.GetLastWin32Error() });
            return false;
        }
        // The entry's lists are replaced only after all three native calls succeed, so a failure
        // leaves the earlier lists untouched.
        entry.Bindings.Clear();
        entry.Bindings.AddRange(values);
        entry.Buttons.Clear();
        entry.Buttons.AddRange(buttons);
        return true;
    }

    /// <summary>
    /// Returns `Guid.Empty` when the device info cannot be read. Otherwise it packs the product id
    /// into the high 16 bits and the vendor id into the low 16 bits of the first GUID field. The
    /// remaining fields are fixed, so vendor 0x1234 with product 0x5678 gives a first field of
    /// 0x56781234.
    /// </summary>
    private Guid GetProductGuid(IntPtr handle)
    {
        DeviceInfo info = new DeviceInfo();
        int size = info.Size;
        if (NativeMethods2.GetDeviceInfo(handle, DeviceInfoCommand.DeviceInfo, info, ref size) < 0)
        {
            Logger.Log(StringTable2.Lookup(-2077912900), new object[] { Marshal.GetLastWin32Error() });
            return Guid.Empty;
        }
        int vendorId = info.Details.Ids.VendorId;
        int productId = info.Details.Ids.ProductId;
        return new Guid(productId << 16 | vendorId, (short)0, (short)0, (byte)0, (byte)0, (byte)80, (byte)73, (byte)68, (byte)86, (byte)73, (byte)68);
    }

    private unsafe bool IsInteropDevice(IntPtr handle)
    {
        bool result = false;
        int size = 0;
        if (NativeMethods2.GetDeviceInfo(handle, DeviceInfoCommand.DeviceName, IntPtr.Zero, ref size) < 0 || size == 0)
        {
            Logger.Log(StringTable2.Lookup(-2077912293), new object[] { Marshal.GetLastWin32Error() });
            return result;
        }
        // Allocates one byte more than the reported name length so that the `sbyte*` string
        // constructor finds a terminating zero.
        sbyte* name = stackalloc sbyte[size + 1];
        if (NativeMethods2.GetDeviceInfo(handle, DeviceInfoCommand.DeviceName, (IntPtr)name, ref size) < 0)
        {
            Logger.Log(StringTable2.Lookup(-2077912293), new object[] { Marshal.GetLastWin32Error() });
            return result;
        }
        string text = new string(name);
        if (string.IsNullOrEmpty(text))
        {
            Logger.LogWarning(StringTable2.Lookup(-2077912254));
            return result;
        }
        // The device counts as interop only when its name contains the looked-up marker. Any
        // failure to read the name returns false.
        result = text.Contains(StringTable2.Lookup(-2077912181));
        return result;
    }

    /// <summary>
    /// Looks the handle up, runs a full `Refresh` under the lock if it is unknown, and then looks
    /// it up again. The result is still null when `Refresh` did not add the device.
    /// </summary>
    private NotifierEntry FindEntry(IntPtr handle)
    {
        long key = handle.ToInt64();
        bool known = false;
        lock (_locker)
        {
            known = _entries.Find(key) != null;
        }
        // An unknown handle triggers a full Refresh before the second lookup; Refresh runs under
        // the lock.
        if (!known)
        {
            lock (_locker)
            {
                Refresh();
            }
        }
        lock (_locker)
        {
            return _entries.Find(key);
        }
    }

    /// <summary>
    /// Takes no lock itself; each caller shown here calls it while holding `_locker`.
    /// </summary>
    private bool HasEntry(int index)
    {
        return _entries.FindByIndex(index) != null;
    }

    /// <summary>
    /// For an interop entry, the answer comes from `NativeInterop` using that entry's interop
    /// number; otherwise it comes from the entry. An unknown index returns the default value.
    /// `GetCell` and `GetId` follow the same pattern.
    /// </summary>
    public SessionConfig GetTable(int index)
    {
        lock (_locker)
        {
            if (HasEntry(index))
            {
                NotifierEntry entry = _entries.FindByIndex(index);
                if (entry.UsesInterop)
                    return _interop.GetTable(entry.InteropIndex);
                return entry.GetConfig();
            }
            return default(SessionConfig);
        }
    }

    public LevelKey GetCell(int index)
    {
        lock (_locker)
        {
            if (HasEntry(index))
            {
                NotifierEntry entry = _entries.FindByIndex(index);
                if (entry.UsesInterop)
                    return _interop.GetCell(entry.InteropIndex);
                return entry.GetKey();
            }
            return default(LevelKey);
        }
    }

    public Guid GetId(int index)
    {
        lock (_locker)
        {
            if (HasEntry(index))
            {
                NotifierEntry entry = _entries.FindByIndex(index);
                if (entry.UsesInterop)
                    return _interop.GetId(entry.InteropIndex);
                return entry.GetGuid();
            }
            return default(Guid);
        }
    }

    private sealed partial class NotifierEntry
    {
        public IntPtr Handle;
        private LevelKey _key;
        private SessionConfig _config;
        private Guid _guid;
        internal readonly bool UsesInterop;
        /// <summary>
        /// The position among interop devices in enumeration order; it is 0 for non-interop
        /// entries.
        /// </summary>
        internal readonly int InteropIndex;
        internal readonly List<PackedRecordExtended> Bindings = new List<PackedRecordExtended>();
        internal readonly List<PackedRecord> Buttons = new List<PackedRecord>();
        private readonly Dictionary<int, IndexKind> _axisMap = new Dictionary<int, IndexKind>();
        private readonly Dictionary<int, SlotIndex> _buttonMap = new Dictionary<int, SlotIndex>();
        private readonly Dictionary<int, ChannelId> _hatMap = new Dictionary<int, ChannelId>();

        public NotifierEntry(IntPtr handle, Guid guid, bool usesInterop, int interopIndex)
        {
            Handle = handle;
            _guid = guid;
            UsesInterop = usesInterop;
            InteropIndex = interopIndex;
        }
    }
}
