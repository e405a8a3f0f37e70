/*
 * Registers a named entry with a 64-bit offset and a runtime type.
 */
using System;

internal interface ISchemaRegistry {
    void Register(String name, Int64 offset, Type type);
}
