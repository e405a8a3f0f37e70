/*
 * Holds three independent 16-bit signed values, each read and replaced through its own getter and
 * setter, with no validation or shared state.
 */
using System;

internal sealed class ThreeValueRecord
{
    private Int16 _first;

    private Int16 _second;

    private Int16 _third;

    public Int16 GetFirstValue() => _first;

    public void SetFirstValue(Int16 value)
    {
        _first = value;
    }

    public Int16 GetSecondValue() => _second;

    public void SetSecondValue(Int16 value)
    {
        _second = value;
    }

    public Int16 GetThirdValue() => _third;

    public void SetThirdValue(Int16 value)
    {
        _third = value;
    }
}
