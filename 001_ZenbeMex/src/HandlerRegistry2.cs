/*
 * Keeps one static multicast EventHandler that threads can add handlers to or remove them from
 * without taking a lock.
 */
using System;
using System.Threading;

internal sealed class HandlerRegistry2
{
    public static void AddHandler(EventHandler handler)
    {
        EventHandler current = HandlerRegistry2.handlers;
        EventHandler previous;
        // This is a compare-and-swap loop: the combined delegate is written only if the field
        // still holds the value that was read. If another thread changed the field in the
        // meantime, current differs from previous and the step repeats with the new value.
        do
        {
            previous = current;
            EventHandler combined = (EventHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref HandlerRegistry2.handlers, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveHandler(EventHandler handler)
    {
        EventHandler current = HandlerRegistry2.handlers;
        EventHandler previous;
        // This uses the same retry loop as AddHandler, but builds the new value with
        // Delegate.Remove.
        do
        {
            previous = current;
            EventHandler remaining = (EventHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref HandlerRegistry2.handlers, remaining, previous);
        }
        while (current != previous);
    }

    private static EventHandler handlers;
}
