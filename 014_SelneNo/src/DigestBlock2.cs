/// <summary>
/// Gives read access to the first ten bytes of an array, one getter per position. The constructor
/// keeps the caller's array itself, so later changes to it show through, and an array shorter than
/// ten bytes makes the higher getters throw IndexOutOfRangeException.
/// </summary>
internal sealed class DigestBlock2 {
    private byte[] data;

    internal DigestBlock2(byte[] numArray1) {
        data = numArray1;
    }

    public byte GetFirstByte() {
        return data[0];
    }

    public byte GetSecondByte() {
        return data[1];
    }

    public byte GetThirdByte() {
        return data[2];
    }

    public byte GetFourthByte() {
        return data[3];
    }

    public byte GetFifthByte() {
        return data[4];
    }

    public byte GetSixthByte() {
        return data[5];
    }

    public byte GetSeventhByte() {
        return data[6];
    }

    public byte GetEighthByte() {
        return data[7];
    }

    public byte GetNinthByte() {
        return data[8];
    }

    public byte GetTenthByte() {
        return data[9];
    }
}
