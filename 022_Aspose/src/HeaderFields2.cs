/// <summary>
/// Holds eleven unsigned header values: nine 32-bit words and two 16-bit halves, declared between
/// the third and fourth words. Each value sits in a private field behind a getter and a setter
/// overload of the same name. Nothing is validated, derived or shared between fields: each setter
/// just overwrites its own value, and every field reads as zero until it is set.
/// </summary>
internal sealed class HeaderFields2 {
    private uint firstWord;
    private uint secondWord;
    private uint thirdWord;
    private ushort firstHalf;
    private ushort secondHalf;
    private uint fourthWord;
    private uint fifthWord;
    private uint sixthWord;
    private uint seventhWord;
    private uint eighthWord;
    private uint ninthWord;
    public HeaderFields2() {
    }

    public uint FirstWord() {
        return firstWord;
    }

    public void FirstWord(uint value) {
        firstWord = value;
    }

    public uint SecondWord() {
        return secondWord;
    }

    public void SecondWord(uint value) {
        secondWord = value;
    }

    public uint ThirdWord() {
        return thirdWord;
    }

    public void ThirdWord(uint value) {
        thirdWord = value;
    }

    public ushort FirstHalf() {
        return firstHalf;
    }

    public void FirstHalf(ushort value) {
        firstHalf = value;
    }

    public ushort SecondHalf() {
        return secondHalf;
    }

    public void SecondHalf(ushort value) {
        secondHalf = value;
    }

    public uint FourthWord() {
        return fourthWord;
    }

    public void FourthWord(uint value) {
        fourthWord = value;
    }

    public uint FifthWord() {
        return fifthWord;
    }

    public void FifthWord(uint value) {
        fifthWord = value;
    }

    public uint SixthWord() {
        return sixthWord;
    }

    public void SixthWord(uint value) {
        sixthWord = value;
    }

    public uint SeventhWord() {
        return seventhWord;
    }

    public void SeventhWord(uint value) {
        seventhWord = value;
    }

    public uint EighthWord() {
        return eighthWord;
    }

    public void EighthWord(uint value) {
        eighthWord = value;
    }

    public uint NinthWord() {
        return ninthWord;
    }

    public void NinthWord(uint value) {
        ninthWord = value;
    }
}
