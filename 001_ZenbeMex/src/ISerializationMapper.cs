/*
 * Converts values to and from their stored form, and reports which types it can map.
 */
using System;

internal interface ISerializationMapper
{
    object ToStorage(object value);

    object FromStorage(object value);

    bool CanMap(Type type);
}
