/*
 * Parses a byte string of operand and operator tokens into a map from operator key to its
 * operands. ReadAll calls read until the position reaches the end. Each read consumes one token: a
 * number is appended to a pending operand list, while an operator byte stores that list under its
 * key and starts a new one. Every byte comes through ReadByte, so input ending inside a token
 * throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads the operators and operands of a dictionary data block.
/// </summary>
internal sealed class CffDictReader
{
    private readonly byte[] _data;
    /// <summary>
    /// Keys are the operator byte, or 1200 plus the next byte for operator 12. Dictionary.Add
    /// throws ArgumentException if a key repeats.
    /// </summary>
    private readonly Dictionary<int, List<double>> _result;
    /// <summary>
    /// Operands read since the last operator; any still here when the data ends are not stored.
    /// </summary>
    private List<double> _sharedList = new List<double>();
    private int _uiCurrentPosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="CffDictReader"/> class.
    /// </summary>
    /// <param name="data">
    /// The data.
    /// </param>
    internal CffDictReader(byte[] data)
    {
        this._data = data;
        this._result = new Dictionary<int, List<double>>();
    }

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <returns>
    /// The operands of each operator.
    /// </returns>
    internal Dictionary<int, List<double>> ReadAll()
    {
        // Each read consumes a whole token, so the loop stops exactly at the end of the data.
        while (this._uiCurrentPosition < this._data.Length)
        {
            this.read();
        }

        return this._result;
    }

    private void read()
    {
        byte[] uiTemOpCode = new byte[5];
        uiTemOpCode[0] = this.ReadByte();

        // Operator
        if (uiTemOpCode[0] >= 0 && uiTemOpCode[0] <= 21)
        {
            // Byte 12 starts a two-byte operator, e.g. 12 7 is stored under key 1207.
            if (uiTemOpCode[0] == 12)
            {
                this._result.Add(1200 + this.ReadByte(), this._sharedList);
            }
            else
            {
                this._result.Add(uiTemOpCode[0], this._sharedList);
            }

            // A new list is needed because the stored list object stays in the result.
            this._sharedList = new List<double>();
        }
        else if (uiTemOpCode[0] == 30)
        {
            // Real number
            this._sharedList.Add(this.fget());
        }

        // Parameters
        else if (uiTemOpCode[0] >= 32 && uiTemOpCode[0] <= 246)
        {
            // Integer between -107 and 107: the value is v-139
            this._sharedList.Add(uiTemOpCode[0] - 139);
        }
        else
        {
            // Reading second byte to detect values between 108 and 1131
            uiTemOpCode[1] = this.ReadByte();

            // Examples: 247 0 gives 108 and 250 255 gives 3 × 256 + 255 + 108 = 1131; 251 0 gives
            // -108 and 254 255 gives -1131. A single byte gives v - 139, so 139 is 0.
            if (uiTemOpCode[0] >= 247 && uiTemOpCode[0] <= 250)
            {
                // (v-247)x256+ z + 108
                this._sharedList.Add((uiTemOpCode[0] - 247) * 256 + uiTemOpCode[1] + 108);
            }
            else if (uiTemOpCode[0] >= 251 && uiTemOpCode[0] <= 254)
            {
                // Integer between -1131 to -108
                // -(v-251) x 256- Z - 108
                this._sharedList.Add((-1) * (uiTemOpCode[0] - 251) * 256 - uiTemOpCode[1] - 108);
            }
            else
            {
                // To detect values v between -32768 to 32767
                uiTemOpCode[2] = this.ReadByte();

                if (uiTemOpCode[0] == 28)
                {
                    // The short cast reads the two bytes as a signed big-endian value: 28 0xFF
                    // 0xFE gives -2.
                    this._sharedList.Add((short)((uiTemOpCode[1] << 8) | uiTemOpCode[2]));
                }
                else
                {
                    // Detecting 32-bit integer parameters
                    uiTemOpCode[3] = this.ReadByte();
                    uiTemOpCode[4] = this.ReadByte();

                    // A first byte of 22 to 27, 31 or 255 reaches this point and throws once five
                    // bytes have been read.
                    if (uiTemOpCode[0] == 29)
                    {
                        // v 8 16 24 32 b31 to b0
                        this._sharedList.Add((uiTemOpCode[1] << 24) | (uiTemOpCode[2] << 16) | (uiTemOpCode[3] << 8) | uiTemOpCode[4]);
                    }
                    else
                    {
                        throw new ArgumentException(StringTable.Get(2013321900));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a real number stored as a sequence of nibbles.
    /// </summary>
    /// <returns> real number </returns>
    private double fget()
    {
        int i;
        var stringBuilder = new StringBuilder();
        bool read = false;

        // Each byte holds two nibbles, high first. 0 to 9 are digits, 10 is '.', 11 is 'E', 12
        // appends a StringTable entry, 13 throws and 14 is '-'. A 15 ends the number, but only
        // after the byte's low nibble is handled too. For example, 0x1A 0x5F builds "1.5".
        while (!read)
        {
            int uiHexaValue = this.ReadByte();

            int[] array = new int[2];
            array[0] = (uiHexaValue & 0xF0) >> 4;
            array[1] = (uiHexaValue & 0xF);

            for (i = 0; i < 2; i++)
            {
                if (array[i] >= 0 && array[i] <= 9)
                {
                    stringBuilder.Append(NumberParser.FormatIntPlain(array[i]));
                }
                else
                {
                    switch (array[i])
                    {
                        case 10:
                            {
                                stringBuilder.Append('.');
                                break;
                            }

                        case 11:
                            {
                                stringBuilder.Append('E');
                                break;
                            }

                        case 12:
                            {
                                stringBuilder.Append(StringTable.Get(2013315379));
                                break;
                            }

                        case 13:
                            {
                                throw new ArgumentException(StringTable.Get(2013321581));
                            }

                        case 14:
                            {
                                stringBuilder.Append('-');
                                break;
                            }

                        case 15:
                            {
                                read = true;
                                break;
                            }
                    }
                }
            }
        }

        return NumberParser.TryParseDoubleInvariant(stringBuilder.ToString());
    }

    private byte ReadByte()
    {
        // Running past the data throws, so a truncated token never yields a partial value.
        if (this._uiCurrentPosition >= this._data.Length)
        {
            throw new ArgumentException(StringTable.Get(2013321900));
        }

        return this._data[this._uiCurrentPosition++];
    }
}
