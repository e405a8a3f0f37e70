/*
 * Writes one untyped object value.
 */
using System;

internal interface IWriter {
    void Write(Object value);
}
