/*
 * Element kinds with explicit codes 0 to 5, from Line to OrderOutputDescribing.
 */
namespace ZenviNor.FileFormats.CF2
{
    public enum CF2TypeDElement
    {
        Line = 0x00,
        Arc = 0x01,
        Text = 0x02,
        SubInsert = 0x03,
        LinesOutputDescribing = 0x04,
        OrderOutputDescribing = 0x05
    }
}
