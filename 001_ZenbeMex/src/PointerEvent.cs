/*
 * Wraps a native libinput pointer-event pointer and forwards each query to the matching
 * libinput_event_pointer_* C function through cdecl P/Invoke. The struct holds only the pointer.
 * Nothing here frees it or checks it, so it must refer to a live pointer event. libinput expects
 * each getter to be used on events of the matching kind, for example button queries on button
 * events.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal struct PointerEvent
{
    /// <summary>
    /// Never assigned inside this struct. A default instance holds IntPtr.Zero, and every native
    /// call below receives that pointer unchanged.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IntPtr handle;

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_time", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint NativeGetTime(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_base_event", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr NativeGetBaseEvent(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_seat_key_count", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint NativeGetSeatKeyCount(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_button", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint NativeGetButton(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_seat_button_count", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint NativeGetSeatButtonCount(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_button_state", CallingConvention = CallingConvention.Cdecl)]
    private static extern gcj NativeGetButtonState(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_axis", CallingConvention = CallingConvention.Cdecl)]
    private static extern jpv NativeGetAxis(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_axis_value", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetAxisValue(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_dx", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetDx(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_dy", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetDy(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_absolute_x", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetAbsoluteX(nint p0);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_absolute_y", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetAbsoluteY(nint p0);

    /// <summary>
    /// The extra int is the screen width or height that libinput scales the device's absolute
    /// position into.
    /// </summary>
    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_absolute_x_transformed", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetAbsoluteXTransformed(nint p0, int p1);

    [DllImport("libinput", EntryPoint = "libinput_event_pointer_get_absolute_y_transformed", CallingConvention = CallingConvention.Cdecl)]
    private static extern iek NativeGetAbsoluteYTransformed(nint p0, int p1);

    /// <summary>
    /// nint and IntPtr are the same type, so the base event pointer is returned exactly as
    /// received.
    /// </summary>
    public nint BaseEvent()
    {
        return NativeGetBaseEvent(handle);
    }

    public IntPtr Handle()
    {
        return handle;
    }

    /// <summary>
    /// libinput gives the event time in milliseconds as an unsigned 32-bit value, so it wraps
    /// around.
    /// </summary>
    public uint Time()
    {
        return NativeGetTime(handle);
    }

    /// <summary>
    /// The raw button code is cast to nmk without any range check, so codes outside nmk's named
    /// values pass through unchanged.
    /// </summary>
    public nmk Button()
    {
        return (nmk)NativeGetButton(handle);
    }

    /// <summary>
    /// libinput's count of how many times this button code is held down across all devices on the
    /// seat.
    /// </summary>
    public uint SeatButtonCount()
    {
        return NativeGetSeatButtonCount(handle);
    }

    public gcj ButtonState()
    {
        return NativeGetButtonState(handle);
    }

    public jpv Axis()
    {
        return NativeGetAxis(handle);
    }

    public iek AxisValue()
    {
        return NativeGetAxisValue(handle);
    }

    /// <summary>
    /// Relative motion deltas. Dx and Dy only carry motion for relative motion events.
    /// </summary>
    public iek Dx()
    {
        return NativeGetDx(handle);
    }

    public iek Dy()
    {
        return NativeGetDy(handle);
    }

    public iek AbsoluteX()
    {
        return NativeGetAbsoluteX(handle);
    }

    public iek AbsoluteY()
    {
        return NativeGetAbsoluteY(handle);
    }

    /// <summary>
    /// Scales the absolute X position to a 0-to-width range, where width is the screen width in
    /// pixels.
    /// </summary>
    public iek AbsoluteXTransformed(int width)
    {
        return NativeGetAbsoluteXTransformed(handle, width);
    }

    public iek AbsoluteYTransformed(int height)
    {
        return NativeGetAbsoluteYTransformed(handle, height);
    }
}
