/*
 * Writes Decimal or Int64 values, each with an overload that adds an extra Boolean flag.
 */
using System;

internal interface INumericWriter {
    void WriteValue(Decimal value);
    void WriteValue(Int64 value);
    void WriteValue(Int64 value, Boolean flag);
    void WriteValue(Decimal value, Boolean flag);
}
