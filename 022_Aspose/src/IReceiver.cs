/*
 * Receives one object value with no result, the same shape as IObjectSink.Accept.
 */
using System;

internal interface IReceiver {
    void Receive(Object value);
}
