using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed partial class InputHook : IFieldCatalog, IGeometryProvider, IDisposable
{
    private partial class HookEntryBase
    {
        private readonly IntPtr device;

        private string deviceName;

        private string systemName;

        private string outputName;

        private string seatName;

        public HookEntryBase(IntPtr device, int id)
        {
            this.device = device;
            cvsp(id);
        }
    }

    private sealed class PointerEntry : HookEntryBase
    {
        public WindowEntryState Position;

        public PointerEntry(IntPtr device, int id)
            : base(device, id)
        {
        }
    }

    private sealed class KeyEntry : HookEntryBase
    {
        public NativeState KeyState;

        public KeyEntry(IntPtr device, int id)
            : base(device, id)
        {
        }
    }

    /// <summary>
    /// Counts descriptors opened through OpenRestricted and not yet closed. It is static, so
    /// devices opened for any instance count, and Initialize treats zero as failure.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static long openDeviceCount;

    /// <summary>
    /// Guards the device tables. The event thread holds it for each event, and the interface
    /// queries hold it while reading.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Indexed by raw key code; codes at or past its length map to None in OnKey.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly qwq[] keyCodes = KeyCodeMap.KeyCodeTable;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MessageHandler bounds;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr udev;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int fileDescriptor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Thread eventThread;

    /// <summary>
    /// Nonzero means stop. It is set by an Initialize failure, by a failed wait in the loop, or by
    /// Dispose; the constructor treats it as failure.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long stopRequested;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bsz<KeyEntry> registeredKeyboards = new bsz<KeyEntry>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bsz<PointerEntry> registeredPointers = new bsz<PointerEntry>();

    /// <summary>
    /// Only devices that have produced an event are active; FindKeyEntry and FindPointerEntry add
    /// them on lookup.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bsz<KeyEntry> activeKeyboards = new bsz<KeyEntry>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bsz<PointerEntry> activePointers = new bsz<PointerEntry>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Point2D2 cursor = Point2D2.ekth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Point2D2 cursorOffset = Point2D2.ekth;

    /// <summary>
    /// Static so the delegates stay reachable for as long as native code may call them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static StatusCallback closeCallback = CloseRestricted;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static NativeCompareCallback openCallback = OpenRestricted;

    /// <summary>
    /// Cleared in Dispose only after the context that received it is released.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NativeCallbackPair callbacks = new NativeCallbackPair(openCallback, closeCallback);

    public InputHook()
    {
        Logger.emqi("nclFamily {0}", new object[] { GetType().Name });
        Logger.emqi();
        
        try
        {
            // Initial count 0, so WaitOne blocks until the event thread has finished Initialize,
            // whether it succeeded or not.
            Semaphore semaphoreEvent = new Semaphore(0, 1);
            
            eventThread = new Thread(RunEventLoop);
            // Background, so the loop thread never keeps the process alive.
            eventThread.IsBackground = true;
            eventThread.Start(semaphoreEvent);
            semaphoreEvent.WaitOne();

            // stopRequested is written before the semaphore is released, so a nonzero value here
            // means native setup failed.
            if (stopRequested != 0L)
            {
                Dispose();
                throw new NotSupportedException();
            }
        }
        finally
        {
            Logger.emqi("{0}", new object[] { stopRequested == 0L ? "ok" : "ContentFolderManager.DetailedMessage" });
            Logger.emqj();
        }
    }

    /// <summary>
    /// Called from native code when a device is closed. The count drops only on a successful close;
    /// a failure is logged and leaves it unchanged.
    /// </summary>
    private static void CloseRestricted(int descriptor, IntPtr userData)
    {
        Logger.emqi("orgServerMgmtChanged {0}", new object[] { descriptor });
        
        int result = NativeLoader.dtoo(descriptor);
        if (result < 0)
        {
            Logger.emqi("UnadviseRegContainersChange failed for hContainer: {0} with error: {1}", new object[] { descriptor, result });
            return;
        }
        
        Interlocked.Decrement(ref openDeviceCount);
    }

    /// <summary>
    /// Called from native code to open a device. The descriptor or negative error is returned
    /// unchanged, and only a successful open is counted.
    /// </summary>
    private static int OpenRestricted(IntPtr path, int flags, IntPtr userData)
    {
        int result = NativeLoader.dton(path, (LoadFlags)flags);
        Logger.emqi("ackSetReg sKey: {0} iParam: {1} result: {2}", new object[] { Marshal.PtrToStringAnsi(path), (LoadFlags)flags, result });
        if (result >= 0)
        {
            Interlocked.Increment(ref openDeviceCount);
        }

        return result;
    }

    private void RunEventLoop(object state)
    {
        Logger.emqi("{0:d}", new object[] { Thread.CurrentThread.ManagedThreadId });
        
        // Must run before the release, because the constructor reads stopRequested as soon as it
        // wakes. After a failure the loop below is skipped.
        Initialize();

        (state as Semaphore).Release();
        Logger.emqi("h7c09e9fbe3b4549e80df4a09b72f68e7: {0}", new object[] { context });
        
        NativeStringPair pollDescriptor;
        pollDescriptor = default(NativeStringPair);
        pollDescriptor.cobl = fileDescriptor;
        pollDescriptor.cobm = cri.In;
        
        Logger.emqi("sKey: {0} iParam: {1}", new object[] { pollDescriptor.cobl, pollDescriptor.cobm });
        Logger.emqi("sKey: {0} iParam: {1}", new object[] { pollDescriptor.cobl, pollDescriptor.cobm });

        while (Interlocked.Read(ref stopRequested) == 0L)
        {
            int result = NativeLoader.dton(ref pollDescriptor, 1, -1);
            // Read straight after the native call so no later call can overwrite the error code.
            uiy error = (uiy)Marshal.GetLastWin32Error();
            // TryAgain and Interrupted are not failures and the loop waits again. Error, hang-up
            // or invalid flags end the loop even when the call itself succeeded.
            bool failed = (result < 0 && error != uiy.TryAgain && error != uiy.Interrupted)
                || (pollDescriptor.cobn & (cri.Error | cri.HangUp | cri.Invalid)) != 0;
            
            // Refreshed every pass so the motion clamps use current bounds.
            UpdateBounds();
            if (result > 0 && (pollDescriptor.cobn & (cri.In | cri.Priority)) != 0)
            {
                // Pending events are handled before a failure stops the loop, so the last readable
                // batch is still processed.
                DispatchEvents(context);
            }

            if (failed)
            {
                Logger.emqi(
                    "grokEventObj.ManagedThreadId = {0}; grokEventObj.iReturn = {1}; grokEventObj.ulMask = {2:x}; ((uint)lastError) = {3}",
                    new object[] { eventThread.ManagedThreadId, result, pollDescriptor.cobn, error });
                Interlocked.Increment(ref stopRequested);
            }
        }

        Logger.emqi("IncidentEvent sKey: {0} iParam: {1}", new object[] { pollDescriptor.cobl, pollDescriptor.cobm });
    }

    /// <summary>
    /// Starts from enld and merges in each present record for slots 0 to 4; absent slots are
    /// skipped.
    /// </summary>
    private void UpdateBounds()
    {
        bounds = MessageHandler.enld;
        
        for (int index = 0; index < 5; index++)
        {
            CacheRecord record = CacheRecord.aokh((SlotIndex)index);
            if (record != null)
            {
                bounds = MessageHandler.enle(bounds, record.aokg());
            }
        }
    }

    private void UpdateCursor()
    {
        // Math.Round rounds halves to even: 2.5 becomes 2 and 3.5 becomes 4.
        GridPosition position = new GridPosition(
            (int)Math.Round((double)(cursor.ektd + cursorOffset.ektd)),
            (int)Math.Round((double)(cursor.ekte + cursorOffset.ekte)));
        
        // Falls back to aokp() when no record covers the position; if both are null, nothing is
        // moved.
        CacheRecord record = CacheRecord.aokh(position.GetX(), position.GetY()) ?? CacheRecord.aokp();
        if (record != null)
        {
            NativeContext3 nativeContext = (NativeContext3)record.aokc;
            NativeMethods4.ebmq(nativeContext.Index, nativeContext.GetCount(), position.GetX(), position.GetY());
        }
    }

    /// <summary>
    /// Each step needs the one before. A failure sets stopRequested and returns at once, leaving
    /// unset handles at zero.
    /// </summary>
    private void Initialize()
    {
        udev = UdevNative.UdevNew();
        if (udev == IntPtr.Zero)
        {
            Logger.emqk("pkwAddContainersTable failed");
            Interlocked.Increment(ref stopRequested);
            return;
        }

        Logger.emqi("pkwAddContainersTable succeeded Container Table: {0}", new object[] { udev });

        context = dlw.aszw(callbacks, IntPtr.Zero, udev, "ah9ae740ccfb24d5e864de7dc7e1cb517");
        if (context == IntPtr.Zero)
        {
            Logger.emqi("pkwAdviseRegContainersChange failed, hContainer: {0}", new object[] { udev });
            Interlocked.Increment(ref stopRequested);
            return;
        }

        Logger.emqi("pkwAdviseRegContainersChange succeeded Container Table: {0} hContainer: {1}", new object[] { udev, context });

        fileDescriptor = dlw.atak(context);
        if (fileDescriptor < 0)
        {
            Logger.emqi("pkwAddHContainerRegChange failed, hContainer: {0}", new object[] { context });
            Interlocked.Increment(ref stopRequested);
            return;
        }

        Logger.emqi("pkwAddHContainerRegChange succeeded hContainer: {0} mask: {1}", new object[] { context, fileDescriptor });

        // Handles events already pending before the open-device count is checked.
        DispatchEvents(context);

        dlw.atam(context);
        Logger.emqi("pkwFireRegMessages for hContainer: {0}", new object[] { context });

        // Having no device opened through OpenRestricted counts as failure.
        if (Interlocked.Read(ref openDeviceCount) <= 0L)
        {
            Logger.emqk("WatchedRegistryKeys expected to be greater than 0.");
            Logger.emqk("Ok mapEntryCount {0}; xobj.iRegMessageEntryCount {1}");
            Interlocked.Increment(ref stopRequested);
        }
    }

    /// <summary>
    /// Runs the native dispatch, then handles queued events until none remain. A dispatch error
    /// returns without reading any events.
    /// </summary>
    private void DispatchEvents(IntPtr inputContext)
    {
        while (true)
        {
            int result = dlw.atae(inputContext);
            if (result != 0)
            {
                Logger.emqi(
                    "h4e8ec454ff8f4aa8a78affd1a5d805dc({0}) failed with iReturn = {1}",
                    new object[] { inputContext, result });
                return;
            }

            IntPtr inputEvent = dlw.atag(inputContext);
            if (inputEvent == IntPtr.Zero)
            {
                break;
            }

            IntPtr device = dlw.ataf(inputEvent);
            dcp eventType = dlw.ataj(inputEvent);
            
            // The lock is taken per event, so interface queries can run between events.
            lock (syncRoot)
            {
                switch (eventType)
                {
                    case dcp.DeviceAdded:
                        OnDeviceAdded(inputContext, device);
                        break;
                    case dcp.DeviceRemoved:
                        OnDeviceRemoved(inputContext, device);
                        break;
                    case dcp.KeyboardKey:
                        OnKey(FindKeyEntry(device), dlw.atah(inputEvent));
                        break;
                    case dcp.PointerAxis:
                        OnAxis(FindPointerEntry(device), dlw.atai(inputEvent));
                        break;
                    case dcp.PointerButton:
                        OnButton(FindPointerEntry(device), dlw.atai(inputEvent));
                        break;
                    case dcp.PointerMotion:
                        OnMotion(FindPointerEntry(device), dlw.atai(inputEvent));
                        break;
                    case dcp.PointerMotionAbsolute:
                        OnMotionAbsolute(FindPointerEntry(device), dlw.atai(inputEvent));
                        break;
                }
            }

            // Freed after the handlers have read the event; events of other types are freed
            // unhandled.
            dlw.aszx(inputEvent);
        }
    }

    /// <summary>
    /// A device reporting several capabilities gets an entry in each matching table; touch is only
    /// logged.
    /// </summary>
    private void OnDeviceAdded(IntPtr inputContext, IntPtr device)
    {
        if (dlw.aszw(device, cpb.Keyboard))
        {
            KeyEntry keyEntry = new KeyEntry(device, activeKeyboards.alpx());
            registeredKeyboards.alpq(keyEntry.cvsp(), keyEntry);
            Logger.emqi(
                "KEY_NOTIFY_CHANGE_SECURITY on sKey: {0}; pAckKey: {1}; pNotifyKey: {2}; sSubKey: {3}",
                new object[] { keyEntry.cvsp(), keyEntry.cvsq(), keyEntry.cvss(), keyEntry.cvst() });
        }

        if (dlw.aszw(device, cpb.Pointer))
        {
            PointerEntry pointerEntry = new PointerEntry(device, activePointers.alpx());
            registeredPointers.alpq(pointerEntry.cvsp(), pointerEntry);
            Logger.emqi(
                "KEY_NOTIFY_CHANGE_VALUE_DATA on sKey: {0}; pAckKey: {1}; pNotifyKey: {2}; sSubKey: {3}",
                new object[] { pointerEntry.cvsp(), pointerEntry.cvsq(), pointerEntry.cvss(), pointerEntry.cvst() });
        }

        if (dlw.aszw(device, cpb.Touch))
        {
            Logger.emqk("Touch capability");
        }
    }

    /// <summary>
    /// Removes the device from both the active and the registered table for each capability it
    /// reports.
    /// </summary>
    private void OnDeviceRemoved(IntPtr inputContext, IntPtr device)
    {
        if (dlw.aszw(device, cpb.Keyboard))
        {
            int keyboardId = GetDeviceId(device);
            activeKeyboards.alps(keyboardId);
            registeredKeyboards.alps(keyboardId);
        }

        if (dlw.aszw(device, cpb.Pointer))
        {
            int pointerId = GetDeviceId(device);
            activePointers.alps(pointerId);
            registeredPointers.alps(pointerId);
        }
    }

    private void OnKey(KeyEntry entry, gxr keyEvent)
    {
        if (entry != null)
        {
            entry.KeyState.dtvb(true);
            Logger.emqi("mackKey of {0} is set on", new object[] { entry.cvsp() });
            qwq key = qwq.None;
            uint code = keyEvent.bowk();
            // code is unsigned, so only the upper bound matters. An unknown code is logged and
            // still recorded as None with its pressed state.
            if (code >= 0L && code < keyCodes.Length)
            {
                key = keyCodes[(int)code];
            }

            if (key == qwq.None)
            {
                Logger.emqi("ESetKeyType.Key iData: {0}", new object[] { code });
            }

            entry.KeyState.dtvb(key, keyEvent.bowm() == ned.Pressed);
        }
    }

    private void OnAxis(PointerEntry entry, PointerEvent pointerEvent)
    {
        if (entry != null)
        {
            entry.Position.eizz(true);
            double value = pointerEvent.AxisValue();
            jpv axis = pointerEvent.Axis();
            // Each axis event sets one component and zeroes the other; other axes are only logged.
            if (axis == jpv.Vertical)
            {
                entry.Position.eizz(0f, (float)value);
                return;
            }
            
            if (axis == jpv.Horizontal)
            {
                entry.Position.eizz((float)value, 0f);
                return;
            }
            
            Logger.emqi("eObjectType: {0}", new object[] { axis });
        }
    }

    private void OnButton(PointerEntry entry, PointerEvent pointerEvent)
    {
        if (entry != null)
        {
            entry.Position.eizz(true);
            mo button = KeyCodeMap.MapMessageToKind(pointerEvent.Button());
            gcj state = pointerEvent.ButtonState();
            entry.Position[button] = state == gcj.Pressed;
        }
    }

    private void OnMotion(PointerEntry entry, PointerEvent pointerEvent)
    {
        Point2D2 delta = new Point2D2((float)pointerEvent.Dx(), (float)pointerEvent.Dy());
        if (entry != null)
        {
            entry.Position.eizz(true);
            entry.Position.eizy(entry.Position.ejal() + delta);
        }

        // The cursor moves even for an unregistered device. Each coordinate is clamped between the
        // first limit and the second limit minus one: with limits 0 and 1920, x at 1915 moved by
        // 10 ends at 1919.
        cursor = new Point2D2(
            Mathematics.cxln(cursor.ektd + delta.ektd, (float)bounds.enln(), (float)(bounds.enll() - 1)),
            Mathematics.cxln(cursor.ekte + delta.ekte, (float)bounds.enlk(), (float)(bounds.enlm() - 1)));

        this.UpdateCursor();
    }

    private void OnMotionAbsolute(PointerEntry entry, PointerEvent pointerEvent)
    {
        if (entry != null)
        {
            entry.Position.eizz(true);
            entry.Position.eizy(new Point2D2((float)pointerEvent.AbsoluteX(), (float)pointerEvent.AbsoluteY()));
        }

        // Absolute positions are scaled to the bounds size and are not clamped.
        cursor = new Point2D2(
            (float)pointerEvent.AbsoluteXTransformed(bounds.enlg()),
            (float)pointerEvent.AbsoluteYTransformed(bounds.enlh()));

        this.UpdateCursor();
    }

    private static int GetDeviceId(IntPtr device)
    {
        return dlw.ataa(device).ToInt32();
    }

    /// <summary>
    /// A lookup also marks the device active, so only keyboards that produced events appear in the
    /// catalog queries. Unknown devices give null, which the handlers ignore.
    /// </summary>
    private KeyEntry FindKeyEntry(IntPtr device)
    {
        int id = GetDeviceId(device);
        KeyEntry entry = registeredKeyboards.alpv(id);
        if (entry != null)
        {
            activeKeyboards.alpq(id, entry);
        }
        else
        {
            Logger.emqi("Neither AckKey not NotifyKey found for sKey: {0}", new object[] { id });
        }

        return entry;
    }

    private PointerEntry FindPointerEntry(IntPtr device)
    {
        int id = GetDeviceId(device);
        PointerEntry entry = registeredPointers.alpv(id);
        if (entry != null)
        {
            activePointers.alpq(id, entry);
        }
        else
        {
            Logger.emqi("Neither AckValue not NotifyValue found for sKey: {0}", new object[] { id });
        }

        return entry;
    }

    /// <summary>
    /// Merges the state of every active keyboard; with none, the default state is returned.
    /// </summary>
    NativeState IFieldCatalog.Fields()
    {
        lock (syncRoot)
        {
            NativeState state;
            state = default(NativeState);
            using (List<KeyEntry>.Enumerator enumerator = activeKeyboards.alpo())
            {
                while (enumerator.MoveNext())
                {
                    state.dtva(enumerator.Current.KeyState);
                }
            }

            return state;
        }
    }

    /// <summary>
    /// An unknown index gives the default state; FieldName gives an empty string.
    /// </summary>
    NativeState IFieldCatalog.FieldAt(int index)
    {
        lock (syncRoot)
        {
            KeyEntry entry = activeKeyboards.alpt(index);
            if (entry != null)
            {
                return entry.KeyState;
            }

            return default(NativeState);
        }
    }

    string IFieldCatalog.FieldName(int index)
    {
        lock (syncRoot)
        {
            KeyEntry entry = activeKeyboards.alpt(index);
            if (entry != null)
            {
                return entry.cvsq();
            }

            return string.Empty;
        }
    }

    WindowEntryState IGeometryProvider.GetBounds()
    {
        lock (syncRoot)
        {
            WindowEntryState state;
            state = default(WindowEntryState);
            using (List<PointerEntry>.Enumerator enumerator = activePointers.alpo())
            {
                while (enumerator.MoveNext())
                {
                    state.eizy(enumerator.Current.Position);
                }
            }

            return state;
        }
    }

    WindowEntryState IGeometryProvider.GetBoundsAt(int index)
    {
        lock (syncRoot)
        {
            PointerEntry entry = activePointers.alpt(index);
            if (entry != null)
            {
                return entry.Position;
            }

            return default(WindowEntryState);
        }
    }

    /// <summary>
    /// Stores the offset that puts the reported position at (x, y). For example, cursor (100, 50)
    /// and Translate(120, 40) give offset (20, -10). Later motion keeps the offset.
    /// </summary>
    void IGeometryProvider.Translate(double x, double y)
    {
        lock (syncRoot)
        {
            cursorOffset = new Point2D2((float)x - cursor.ektd, (float)y - cursor.ekte);

            this.UpdateCursor();
        }
    }

    /// <summary>
    /// Merges all active pointers, then replaces the position with the offset cursor.
    /// </summary>
    WindowEntryState IGeometryProvider.GetExtent()
    {
        WindowEntryState extent = ((IGeometryProvider)this).GetBounds();
        extent.eizy(cursor + cursorOffset);
        return extent;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// From the finalizer only a log line is written; native handles are released only through
    /// Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposing)
        {
            Logger.emqi("FDispose not called for {0}", new object[] { GetType().FullName });
            return;
        }

        // The context is released before udev, from which it was created. stopRequested is raised
        // so the loop does not start another pass.
        if (context != IntPtr.Zero)
        {
            Logger.emqk("pkwRemoveHContainerRegChange");
            dlw.atan(context);
            Interlocked.Increment(ref stopRequested);
            dlw.aszw(context);
            // Zeroed handles make a second Dispose skip the release.
            context = IntPtr.Zero;
        }

        if (udev != IntPtr.Zero)
        {
            Logger.emqk("pkwRemoveContainersTable");
            UdevNative.UdevDestroy(udev);
            udev = IntPtr.Zero;
        }

        callbacks = null;
    }

    ~InputHook()
    {
        Dispose(false);
    }
}
