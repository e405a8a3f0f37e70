/*
 * Raises an event with a sender and a payload, using the same parameters as EventCallback and
 * IEventListener.
 */
using System;

internal interface IEventRaiser {
    void Raise(Object sender, PayloadEventArgs args);
}
