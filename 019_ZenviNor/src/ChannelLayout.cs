/// <summary>
/// Stores three integer indices with plain getters and setters on top of ByteBufferBase. Nothing is
/// checked, so any int value, including negatives, is kept exactly as given.
/// </summary>
internal sealed class ChannelLayout : ByteBufferBase
{
    private int firstIndex;

    private int secondIndex;

    private int thirdIndex;

    public int GetFirstIndex() {
        return firstIndex;
    }
    public void SetFirstIndex(int value) {
        firstIndex = value;
    }
    public int GetSecondIndex() {
        return secondIndex;
    }
    public void SetSecondIndex(int value) {
        secondIndex = value;
    }
    public int GetThirdIndex() {
        return thirdIndex;
    }
    public void SetThirdIndex(int value) {
        thirdIndex = value;
    }
}
