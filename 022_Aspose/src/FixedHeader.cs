/*
 * Reads eight integer fields from fixed offsets of a header buffer that is at least 64 bytes long,
 * after passing the same buffer to the base class. Four 16-bit values sit at offsets 40, 42, 44
 * and 46, and four 32-bit values sit at 48, 52, 56 and 60. BitConverter reads all of them in the
 * machine's byte order. A shorter buffer leaves every field at zero. Each field has a public
 * getter and a private setter that only the constructor calls.
 */
using System;

internal sealed class FixedHeader : BinaryHeaderBase {
    private int firstWord;
    private int secondWord;
    private int thirdWord;
    private int fourthWord;
    private int firstDword;
    private int secondDword;
    private int thirdDword;
    private int fourthDword;

    internal FixedHeader(byte[] data) : base(data)
    {
        if (data.Length >= 0x40)
        {
            // Only the first word is read unsigned, so it ranges from 0 to 65535. The other three
            // words are sign-extended and can be negative.
            this.SetFirstWord((int) BitConverter.ToUInt16(data, 40));
            this.SetSecondWord(BitConverter.ToInt16(data, 0x2a));
            this.SetThirdWord(BitConverter.ToInt16(data, 0x2c));
            this.SetFourthWord(BitConverter.ToInt16(data, 0x2e));
            this.SetFirstDword(BitConverter.ToInt32(data, 0x30));
            this.SetSecondDword(BitConverter.ToInt32(data, 0x34));
            this.SetThirdDword(BitConverter.ToInt32(data, 0x38));
            this.SetFourthDword(BitConverter.ToInt32(data, 60));
        }
    }

    public int GetFirstWord() => 
        this.firstWord;

    private void SetFirstWord(int value)
    {
        this.firstWord = value;
    }

    public int GetSecondWord() => 
        this.secondWord;

    private void SetSecondWord(int value)
    {
        this.secondWord = value;
    }

    public int GetThirdWord() => 
        this.thirdWord;

    private void SetThirdWord(int value)
    {
        this.thirdWord = value;
    }

    public int GetFourthWord() => 
        this.fourthWord;

    private void SetFourthWord(int value)
    {
        this.fourthWord = value;
    }

    public int GetFirstDword() => 
        this.firstDword;

    private void SetFirstDword(int value)
    {
        this.firstDword = value;
    }

    public int GetSecondDword() => 
        this.secondDword;

    private void SetSecondDword(int value)
    {
        this.secondDword = value;
    }

    public int GetThirdDword() => 
        this.thirdDword;

    private void SetThirdDword(int value)
    {
        this.thirdDword = value;
    }

    public int GetFourthDword() => 
        this.fourthDword;

    private void SetFourthDword(int value)
    {
        this.fourthDword = value;
    }
}
