/// <summary>
/// Holds three unsigned 32-bit offsets behind plain get and set methods that accept any value from
/// 0 to 4,294,967,295.
/// </summary>
sealed class OffsetTriple
{
    /// <summary>
    /// All three read as 0 until set.
    /// </summary>
    System.UInt32 firstOffset, secondOffset, thirdOffset;

    public System.UInt32 GetFirstOffset() => this.firstOffset;
    public void SetFirstOffset(System.UInt32 value) { firstOffset = value; }

    public System.UInt32 GetSecondOffset() => this.secondOffset;
    public void SetSecondOffset(System.UInt32 value) { secondOffset = value; }

    public System.UInt32 GetThirdOffset() => this.thirdOffset;
    public void SetThirdOffset(System.UInt32 value) { thirdOffset = value; }
}
