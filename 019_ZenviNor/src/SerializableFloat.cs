/*
 * Wraps a single float in a [Serializable] class with get and set.
 */
using System;

[Serializable]
internal class SerializableFloat
{
    float _value;

    public float GetValue()
    {
        return _value;
    }

    public void SetValue(float value)
    {
        _value = value;
    }
}
