/*
 * Connects a native message source to three managed handlers: a record store, a page controller
 * and a shape cache. Each instance registers a static callback under its own key. A static
 * dictionary maps each key back to its instance, so HandleMessage can find the target and dispatch
 * each message by kind. Construction and managed disposal both run under NativeMethods.SyncRoot.
 * Disposal unregisters the callback and removes the dictionary entry. The finalizer path only logs
 * an error and leaves both in place. The getters expose the handlers through interfaces, and the
 * shape cache serves two of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Receives native messages and dispatches them to the page, record and shape handlers.
/// </summary>
internal sealed class WindowMessageHook : IDocumentReader, IDisposable
{
    // Each instance created has a unique ID to distinguish them within the native library.
    private readonly IntPtr key;
    /// <summary>
    /// This pointer is registered with the native side and passed again on unregistration, so it
    /// must match the one used at registration.
    /// </summary>
    private readonly IntPtr callbackPtr;
    // The native library ID counter.
    private static int instancesCounter;
    /// <summary>
    /// This flag makes Dispose idempotent; a second call does nothing.
    /// </summary>
    private bool isDisposed;
    private readonly RecordStore records = new RecordStore();
    private readonly LayoutCursorController pages = new LayoutCursorController();
    private readonly NativeShapeCache shapeCache = new NativeShapeCache();
    /// <summary>
    /// The delegate is kept in a field so it stays reachable while native code holds a function
    /// pointer to it.
    /// </summary>
    private readonly CompareHandler callback = new CompareHandler(HandleMessage);

    public WindowMessageHook()
    {
        lock (NativeMethods.SyncRoot)
        {
            NativeMethods.Register(HookMode.Enabled);
            NativeMethods.Unregister(HookMode.Enabled);
            callbackPtr = Marshal.GetFunctionPointerForDelegate(callback);
            // The post-increment gives the first instance key 0 and the next key 1. The counter is
            // only changed under the lock.
            key = new IntPtr(instancesCounter++);
            // The instance is added to the map before the callback is registered, so messages
            // arriving right after registration can find it.
            instances.Add(key, this);
            NativeMethods.Register(callbackPtr, key);
            // A negative result is only logged together with the native last error, and
            // construction continues.
            if (NativeMethods.Unregister(MessageFilter.Mouse) < 0)
                Logger.Log(StringTable2.Lookup(-2077890070), new object[] { NativeMethods.GetLastError() });
            if (NativeMethods.Unregister(MessageFilter.Command) < 0)
                Logger.Log(StringTable2.Lookup(-2077890525), new object[] { NativeMethods.GetLastError() });
        }
    }

    // Maps native library ID to the corresponding instance.
    private static readonly Dictionary<IntPtr, WindowMessageHook> instances =
        new Dictionary<IntPtr, WindowMessageHook>();

    private static unsafe int HandleMessage(IntPtr key, IntPtr messagePtr)
    {
        try
        {
            // Copies the native message struct out of unmanaged memory before dispatching it.
            NativeMessage message = *(NativeMessage*)messagePtr.ToPointer();
            WindowMessageHook inst;
            // Messages for keys that are not in the map, such as one already removed by Dispose,
            // are dropped.
            if (instances.TryGetValue(key, out inst))
            {
                // Message kinds without a case here are ignored.
                switch (message.Kind)
                {
                    case TokenKind2.RecordAdded:
                    case TokenKind2.RecordChanged:
                        inst.records.Apply(message.Record);
                        break;
                    case TokenKind2.EdgeOption:
                        inst.pages.ApplyEdgeOption(message.EdgeOption);
                        break;
                    case TokenKind2.Dimensions:
                    case TokenKind2.DimensionsChanged:
                        inst.pages.SetDimensions(message.Dimensions);
                        break;
                    case TokenKind2.Offset:
                        inst.pages.OffsetBy(message.Offset);
                        break;
                    case TokenKind2.SlotChange:
                        inst.shapeCache.HandleSlotChange(message.SlotChange);
                        break;
                    case TokenKind2.Update:
                        inst.shapeCache.HandleUpdate(message.Update);
                        break;
                    case TokenKind2.Scale:
                        inst.shapeCache.HandleScale(message.Scale);
                        break;
                    case TokenKind2.Flag:
                    case TokenKind2.FlagCleared:
                        inst.shapeCache.HandleFlag(message.Flag);
                        break;
                    case TokenKind2.Created:
                    case TokenKind2.Destroyed:
                        inst.shapeCache.HandleLifecycle(message.Lifecycle);
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged as warnings and never reach the native caller, which always
            // gets 0.
            Logger.LogWarning(ex.ToString());
        }
        return 0;
    }

    public IPointProvider GetPages()
    {
        return pages;
    }

    public IIndexedSource2 GetRecords()
    {
        return records;
    }

    public ITextMetrics GetTextMetrics()
    {
        return shapeCache;
    }

    /// <summary>
    /// The same shape cache instance also backs GetTextMetrics.
    /// </summary>
    public IIndexLookup GetCatalog()
    {
        return shapeCache;
    }

    private void Dispose(bool disposing)
    {
        if (!isDisposed)
        {
            // The managed path disposes the shape cache, then unregisters and drops the map entry
            // under the same lock used at construction.
            if (disposing)
            {
                Logger.Log(StringTable2.Lookup(-2077890402), new object[] { GetType() });
                shapeCache.Dispose();
                lock (NativeMethods.SyncRoot)
                {
                    NativeMethods.Unregister(callbackPtr, key);
                    instances.Remove(key);
                }
            }
            else
            {
                // When reached from the finalizer, only an error is logged, and the native
                // registration and map entry remain.
                Logger.LogError(StringTable2.Lookup(-2077890430));
            }
            isDisposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Finalization is suppressed because the managed path has already done the cleanup.
        GC.SuppressFinalize(this);
    }

    ~WindowMessageHook()
    {
        Dispose(false);
    }
}
