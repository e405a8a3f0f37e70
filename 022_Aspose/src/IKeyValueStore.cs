/*
 * Untyped key-value storage that stores an object under an object key and retrieves it.
 */
using System;

internal interface IKeyValueStore {
    void Store(Object key, Object value);
    Object Retrieve(Object key);
}
