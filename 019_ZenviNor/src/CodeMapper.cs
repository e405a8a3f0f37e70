/*
 * Maps an integer code to a ChannelKind3 value: code 1 gives kind 6 and code 2 gives kind 2, while
 * 0 and every other code fall back to kind 0.
 */
#pragma warning disable CS1718, CS1720, CS0169, CS8601, CS8602, CS8604, CS8618, CS0162, CS0414, CS8321, CS8625, CS8632, CS1591, CS8622, CS8524, CS8509, CS8600, CS1570, CS1571
#pragma warning disable 1591
internal sealed class CodeMapper
{
    public static ChannelKind3 MapCode(int code)
    {
        switch (code)
        {
            case 0:
            default:
                return (ChannelKind3)0;
            case 1:
                return (ChannelKind3)6;
            case 2:
                return (ChannelKind3)2;
        }
    }
}
