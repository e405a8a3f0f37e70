/*
 * Stores a typed value, and loads one back by string key.
 */
using System;

internal interface IValueStore<T> {
    void Store(T value);
    T Load(String key);
}
