using System;

/// <summary>
/// Stores a buffer, a last value and a value kind.
/// </summary>
internal sealed class CompressionState
{
    /// <summary>
    /// Stored bytes
    /// </summary>
    private byte[] _spareBytes;
    /// <summary>
    /// Stored value kind
    /// </summary>
    private ValueKind _type;

    /// <summary>
    /// Last stored value.
    /// </summary>
    private int _standardGeneralNamespaceIndex = Int32.MinValue;

    public CompressionState()
    {
    }

    /// <summary>
    /// Gets the spare bytes
    /// </summary>
    /// <returns>Spare bytes</returns>
    public byte[] GetBuffer()
    {
        return _spareBytes;
    }

    /// <summary>
    /// Sets the spare bytes
    /// </summary>
    /// <param name="value">Spare bytes</param>
    public void SetBuffer(byte[] value)
    {
        this._spareBytes = value;
    }

    /// <summary>
    /// Gets the last value
    /// </summary>
    /// <returns>The last value</returns>
    public int GetLastValue()
    {
        return _standardGeneralNamespaceIndex;
    }

    /// <summary>
    /// Sets the last value
    /// </summary>
    /// <param name="value">The last value</param>
    public void SetLastValue(int value)
    {
        this._standardGeneralNamespaceIndex = value;
    }

    /// <summary>
    /// Gets the value kind
    /// </summary>
    /// <returns>Value kind</returns>
    public ValueKind GetSource()
    {
        return _type;
    }

    /// <summary>
    /// Sets the value kind
    /// </summary>
    /// <param name="value">Value kind</param>
    public void SetSource(ValueKind value)
    {
        this._type = value;
    }
}
