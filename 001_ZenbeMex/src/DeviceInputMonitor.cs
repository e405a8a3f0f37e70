/// <summary>
/// Receives raw input and device-change messages through a window hook, and hands each raw input
/// packet to a keyboard, mouse or HID handler according to the device type in its header.
/// Initialize creates the three handlers against the hook window's handle and registers for
/// device-interface notifications. A device change makes all three handlers refresh. The handlers
/// are exposed as the input sources, and static helpers read the system's raw input device list.
/// </summary>
internal sealed class DeviceInputMonitor : WindowHookBase {
    private KeyboardInput keyboardInput;
    private MouseInput mouseInput;
    private HidInput hidInput;
    private nint notificationHandle;
    public DeviceInputMonitor() {
        Logger.Info(StringTable.Get(1246017521));
    }
    private static readonly System.Guid DeviceInterfaceGuid = new System.Guid(StringTable.Get(1246017496));
    /// <summary>
    /// Fills a device-interface broadcast filter on the stack and passes its address to the native
    /// call. On failure it logs the last Win32 error and still returns the zero handle, which
    /// Dispose later passes to unregister.
    /// </summary>
    private static unsafe nint RegisterDeviceNotification(NativeWindow window) {
        ComRecord filter;
        filter = default(ComRecord);
        filter.Size = NativeStructHelper.SizeOf<ComRecord>(filter);
        filter.Payload = DeviceBroadcastType.DeviceInterface;
        filter.ClassGuid = DeviceInterfaceGuid;
        nint handle = NativeDisplay.RegisterDeviceNotification(window.GetHandle(), new System.IntPtr((void*)(&filter)), NotificationFlags.WindowHandle);
        if (handle == System.IntPtr.Zero) {
            Logger.Error(StringTable.Get(1246017461), new object[]{System.Runtime.InteropServices.Marshal.GetLastWin32Error()});
        }
        return handle;
    }
    protected override nint ProcessWindowMessage(nint hwnd, ResultCode2 message, nint wParam, nint lParam) {
        try {
            switch (message) {
            case ResultCode2.Input:
                RawInputHeader header;
                // Dispatches only when the read returns exactly the header size. Any other result
                // falls through to base handling.
                if (NativeDisplay.GetRawInputData(lParam, out header) == RawInputHeader.HeaderSize) {
                    switch (header.Type) {
                    case ModeKind.Keyboard:
                        // A handler returning true means it consumed the input, so zero is
                        // returned and base processing is skipped.
                        if (keyboardInput.ProcessInput(lParam)) {
                            return System.IntPtr.Zero;
                        }
                        break;
                    case ModeKind.Mouse:
                        if (mouseInput.ProcessInput(lParam)) {
                            return System.IntPtr.Zero;
                        }
                        break;
                    case ModeKind.Hid:
                        if (hidInput.ProcessInput(lParam)) {
                            return System.IntPtr.Zero;
                        }
                        break;
                    }
                }
                break;
            case ResultCode2.DeviceChange:
                keyboardInput.Refresh();
                mouseInput.Refresh();
                hidInput.Refresh();
                break;
            }
            return base.ProcessWindowMessage(hwnd, message, wParam, lParam);
        } catch (System.Exception ex) {
            Logger.Error(StringTable.Get(1246017389), new object[]{ex});
            return System.IntPtr.Zero;
        }
    }
    /// <summary>
    /// The handler fields stay null until this runs, and ProcessWindowMessage dereferences them
    /// without a check.
    /// </summary>
    protected override void Initialize() {
        keyboardInput = new KeyboardInput(GetWindow().GetHandle());
        mouseInput = new MouseInput(GetWindow().GetHandle());
        hidInput = new HidInput(GetWindow().GetHandle());
        notificationHandle = RegisterDeviceNotification(GetWindow());
    }
    protected override void Dispose(bool disposing) {
        // Once IsDisposed is set, this method does nothing.
        if (!IsDisposed) {
            NativeDisplay.UnregisterDeviceNotification(notificationHandle);
            base.Dispose(disposing);
        }
    }
    public static int GetRawInputDeviceCount() {
        int count = 0;
        // A null array makes this call only write the device count into count.
        NativeDisplay.GetRawInputDeviceList((RawInputDeviceInfo[])null, ref count, RawInputQueryFlag.DeviceListSize);
        return count;
    }
    public static RawInputDeviceInfo[] GetRawInputDeviceList() {
        int count = GetRawInputDeviceCount();
        RawInputDeviceInfo[] devices = new RawInputDeviceInfo[count];
        for (int i = 0; i < count; i++) {
            devices[i] = default(RawInputDeviceInfo);
        }
        NativeDisplay.GetRawInputDeviceList(devices, ref count, RawInputQueryFlag.DeviceListSize);
        return devices;
    }
    public override FormatSourceBase KeyboardSource {
        get {
            return keyboardInput;
        }
    }
    public override IMouseDevice MouseSource {
        get {
            return mouseInput;
        }
    }
    public override IEntryReader HidSource {
        get {
            return hidInput;
        }
    }
}
