/*
 * Collects an initial byte payload and later UTF-16 text in two memory streams. Alongside them it
 * keeps a byte counter, a last-byte value, an int state and a flag array derived from the payload.
 * The constructor seeds these values, AppendText and Advance move the counter and state, and
 * ReadCodes may replace the last byte from a ByteComparer result. Finish scans the tail of the
 * payload against the secondary table, so SetSecondaryTable must run before Finish whenever the
 * payload is non-empty.
 */
using System.IO;
using System.Text;

internal sealed class ByteBufferState
{
    private byte _counter;

    private byte[] _flags;

    private int _state;

    private readonly ByteStateBuffer _primaryTable;

    private ByteStateBuffer _secondaryTable;

    private readonly MemoryStream _body = new MemoryStream();

    private byte _lastByte = 0xFF;

    private readonly MemoryStream _text = new MemoryStream();

    internal ByteBufferState(ByteStateBuffer td, byte[] object1, bool object2, bool object3)
    {
        // When the two flags differ, the first two payload bytes become the counter and the last
        // byte, so the array needs at least two bytes in that case.
        if (object2 != object3)
        {
            _counter = object1[0];
            _lastByte = object1[1];
        }

        _body.Write(object1, 0, object1.Length);

        if (ComputeFlags(object1))
        {
            const int defaultValue = 10;
            _state = defaultValue;
        }

        if (!td.IsToggled())
        {
            ByteStateBuffer.Transform(0);
        }

        _primaryTable = td;
    }

    /// <summary>
    /// Each flag byte keeps only its input byte's top bit (0x80) and always has 0x02 set. The
    /// result tests bit 8 of the first flag, and an empty array throws at that read.
    /// </summary>
    internal bool ComputeFlags(byte[] p1)
    {
        _flags = new byte[p1.Length];
        for (int iLoop = 0; iLoop < p1.Length; iLoop++)
        {
            _flags[iLoop] = (byte)(p1[iLoop] & 0x80);
            _flags[iLoop] |= 0x02;
        }

        return (_flags[0] & 8) == 8;
    }

    /// <summary>
    /// The buffer argument is replaced by the UTF-16 bytes of the string, so each character adds
    /// two bytes. The result stays true while the accumulated text is under 16 bytes, for example
    /// after "abc" (6 bytes).
    /// </summary>
    internal bool AppendText(byte[] buffer, string lpFileName)
    {
        buffer = Encoding.Unicode.GetBytes(lpFileName);
        _text.Write(buffer, 0, buffer.Length);
        Advance();

        return _text.Length < 16;
    }

    internal ByteStateBuffer SetSecondaryTable(int[] _validatingMode, ByteStateBuffer _transform)
    {
        _secondaryTable = _transform;
        return _primaryTable;
    }

    internal void Finish(bool _isBeginInsert)
    {
        if (_isBeginInsert)
        {
            _counter = 0;
        }

        if (_body.Length > 0L)
        {
            // Walks half the payload length plus one bytes backwards from the last byte: a 5-byte
            // body checks indices 4, 3 and 2, and a 1-byte body checks index 0.
            int noOfPacket = (int)_body.Length / 2 + 1;

            byte[] buffer = _body.ToArray();
            if (RuntimeState.GetSharedCounter() == 0xFF)
            {
                RuntimeState.SetSharedCounter(128);
            }

            int j = buffer.Length - 1;
            for (int i = 0; i < noOfPacket; i++)
            {
                if (buffer[j] == 0xFF)
                {
                    _state++;
                }

                if (buffer[j] != (byte)_secondaryTable.GetCopiedValues()[j])
                {
                    RuntimeState.SetThreadCounter(128);
                }

                j--;
            }
        }
    }

    internal void ReadCodes(string xorAlgorithm, bool _isBeginReplace)
    {
        ByteComparer cs = new ByteComparer(this);
        int[] ByteXOR = cs.CompareBytes(5u, 5u);

        if(ByteXOR.Length >= 10)
        {
            const int OffSet = 9;
            _lastByte = ((byte)ByteXOR[OffSet]);
        }
    }

    /// <summary>
    /// The state grows by 5 unless it is exactly 10, and the byte counter wraps from 0 to 255.
    /// </summary>
    private void Advance()
    {
        const int TypeName = 5;
        if (_state != 10)
        {
            _state += TypeName;
        }

        _counter--;
    }

    /// <summary>
    /// Returns the live stream, so writes by a caller change what Finish later scans.
    /// </summary>
    internal MemoryStream GetBodyStream()
    {
        return _body;
    }
    internal byte GetCounter()
    {
        return _counter;
    }
    internal byte GetLastByte()
    {
        return _lastByte;
    }
    internal MemoryStream GetTextStream()
    {
        return _text;
    }
    internal ByteStateBuffer GetPrimaryTable()
    {
        return _primaryTable;
    }
    internal ByteStateBuffer GetSecondaryTable()
    {
        return _secondaryTable;
    }
}
