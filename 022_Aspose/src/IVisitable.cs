/*
 * Accepts Int64, error kind, string or callback values, and traverses itself with an action.
 */
using System;

internal interface IVisitable {
    void SetValue(Int64 value);
    void SetValue(ErrorKind2 value);
    void SetValue(String value);
    void SetValue(Action<IVisitable> value);
    void Traverse(Action<IVisitable> action);
}
