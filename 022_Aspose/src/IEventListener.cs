/*
 * Handles an event given its sender and payload arguments, matching the signature of
 * EventCallback.
 */
using System;

internal interface IEventListener {
    void OnEvent(Object sender, PayloadEventArgs args);
}
