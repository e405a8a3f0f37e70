/// <summary>
/// Accumulates a 24-bit checksum: Update XORs a byte into bits 16–23, then runs eight shift steps,
/// XORing the fixed polynomial whenever bit 24 becomes set; Reset restores the start value.
/// </summary>
internal sealed class Crc24Calculator
{
    private int _crc = 0x00B704CE;

    public Crc24Calculator()
    {
    }

    public void Update(int data)
    {
        _crc ^= data << 16;
        for (var i = 0; i < 8; i++)
        {
            _crc = _crc << 1;
            if ((_crc & 0x01000000) != 0) _crc = _crc ^ 0x01864CFB;
        }
    }

    public int Checksum()
    {
        return this._crc;
    }
    public int ChecksumSnapshot()
    {
        return this._crc;
    }
    public void Reset()
    {
        this._crc = 0x00B704CE;
    }
}
