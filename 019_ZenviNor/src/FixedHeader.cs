/*
 * Reads eight numeric fields from a raw header byte array, on top of what ExtendedHeaderBlock
 * keeps. The constructor is the only writer because the setters are private. Once construction
 * ends, each value is fixed and the public getters only read it back.
 */
using System;

internal sealed class FixedHeader : ExtendedHeaderBlock
{
    private int _firstWord;

    private int _secondWord;

    private int _thirdWord;

    private int _fourthWord;

    private int _firstDword;

    private int _secondDword;

    private int _thirdDword;

    private int _fourthDword;

    internal FixedHeader(byte[] bytes)
        : base(bytes)
    {
        // The fields span offsets 40 through 63, so 64 bytes are needed. A shorter array skips
        // every read and leaves all eight fields at 0 instead of throwing.
        if (bytes.Length >= 64)
        {
            // Only this field is read unsigned, so the bytes 0xFF 0xFF give 65535 here but -1 for
            // the next three. BitConverter follows the machine's byte order.
            SetFirstWord(BitConverter.ToUInt16(bytes, 40));
            SetSecondWord(BitConverter.ToInt16(bytes, 42));
            SetThirdWord(BitConverter.ToInt16(bytes, 44));
            SetFourthWord(BitConverter.ToInt16(bytes, 46));
            SetFirstDword(BitConverter.ToInt32(bytes, 48));
            SetSecondDword(BitConverter.ToInt32(bytes, 52));
            SetThirdDword(BitConverter.ToInt32(bytes, 56));
            SetFourthDword(BitConverter.ToInt32(bytes, 60));
        }
    }

    public int GetFirstWord() => _firstWord;

    private void SetFirstWord(int value) => _firstWord = value;

    public int GetSecondWord() => _secondWord;

    private void SetSecondWord(int value) => _secondWord = value;

    public int GetThirdWord() => _thirdWord;

    private void SetThirdWord(int value) => _thirdWord = value;

    public int GetFourthWord() => _fourthWord;

    private void SetFourthWord(int value) => _fourthWord = value;

    public int GetFirstDword() => _firstDword;

    private void SetFirstDword(int value) => _firstDword = value;

    public int GetSecondDword() => _secondDword;

    private void SetSecondDword(int value) => _secondDword = value;

    public int GetThirdDword() => _thirdDword;

    private void SetThirdDword(int value) => _thirdDword = value;

    public int GetFourthDword() => _fourthDword;

    private void SetFourthDword(int value) => _fourthDword = value;
}
