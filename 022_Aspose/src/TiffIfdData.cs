/// <summary>
/// Plain data holder of thirteen unsigned values, two offset lists and a name, with no constructor
/// or methods. Every field starts at zero or null.
/// </summary>
internal sealed class TiffIfdData
{
    private uint firstValue;
    private uint secondValue;
    private uint thirdValue;
    private uint fourthValue;
    private uint fifthValue;
    private uint sixthValue;
    private uint seventhValue;
    private uint eighthValue;
    private OffsetList firstOffsets;
    private OffsetList secondOffsets;
    private string name;
    private uint ninthValue;
    private uint tenthValue;
    private uint eleventhValue;
    private uint twelfthValue;
    private uint thirteenthValue;
}
