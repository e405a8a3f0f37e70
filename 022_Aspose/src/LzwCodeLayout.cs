/// <summary>
/// Computes the code width and special codes for a required number of codes.
/// </summary>
internal sealed class LzwCodeLayout
{
    public int firstSpecialCode;
    public int secondSpecialCode;
    public int thirdSpecialCode;
    public int maxCodeCount;
    public int fourthSpecialCode;
    public int codeWidth;

    public LzwCodeLayout(int requiredCodeCount)
    {
        this.codeWidth = 1;
        // The count is 2 raised to 3 times the width: 8 for width 1 and 64 for width 2, so a
        // request for 10 codes ends at width 2.
        this.maxCodeCount = 1 + (1 << (3 * this.codeWidth)) - 1;
        while (this.maxCodeCount < requiredCodeCount)
        {
            this.codeWidth++;
            this.maxCodeCount = 1 + (1 << (3 * this.codeWidth)) - 1;
        }

        // Special codes begin 8 per width step above 256: width 2 gives 272, 273, 274 and 275.
        this.firstSpecialCode = 256 + (8 * this.codeWidth);
        this.secondSpecialCode = this.firstSpecialCode + 1;
        this.thirdSpecialCode = this.secondSpecialCode + 1;
        this.fourthSpecialCode = this.thirdSpecialCode + 1;
    }
}
