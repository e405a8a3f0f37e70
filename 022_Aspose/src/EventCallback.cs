/*
 * Event-handler style delegate that receives a sender and payload event arguments, the same
 * parameters as IEventListener.OnEvent and IEventRaiser.Raise.
 */
using System;

internal delegate void EventCallback(Object sender, PayloadEventArgs args);
