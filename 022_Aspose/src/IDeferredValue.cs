/*
 * Holder that is set from a long, a ContentValue, a string or a callback; Visit takes a callback
 * over the holder itself.
 */
using System;

internal interface IDeferredValue
{
    void SetValue(long value);

    void SetValue(ContentValue value);

    void SetValue(string value);

    void SetValue(Action<IDeferredValue> action);

    void Visit(Action<IDeferredValue> action);
}
