/*
 * Accepts one object value and returns no result.
 */
using System;

internal interface IObjectSink {
    void Accept(Object value);
}
