/*
 * Collects a fixed-width run of bytes from a byte stream driven by the parent node. Each byte is
 * passed through a ZComp-mode PortConfig and appended to a buffer, and the buffer's bytes, minus a
 * leading count, are exposed as the result. The expected order is hel() to reset, mox() to start a
 * field, hel(position) once per byte, and hex() to build the result. Of the two dimensions, only
 * Width shapes the parsing. Once a position lies past the field width, collecting stops and the
 * byte there must be a space or a newline.
 */
using System;

internal sealed class AsciiDelimiterReader : BaseNode, IDimensionPair {
    private byte[] resultBytes;
    private dcn buffer;
    private PortConfig portConfig;
    private byte[] delimiters;
    private int width;
    private int height;
    private bool isCollecting;
    public AsciiDelimiterReader(PixelBufferOptions options, BaseNode parent) : base(options, parent) {
        tak(true);
        szw = new[] {System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583273)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583319)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589093)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589116))};
        szv = new[] {System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583325)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583304)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583351)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583330)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588870)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588876)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588882)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109588888)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583337)), System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581552))};
        // The only bytes accepted after a full field: space (32) and line feed (10).
        delimiters = new byte[] {32, 10};
    }

    public byte[] GetResultBytes() {
        return resultBytes;
    }

    public int Height() {
        return height;
    }

    public void Height(int value) {
        height = value;
    }

    public int Width() {
        return width;
    }

    public void Width(int value) {
        width = value;
    }

    /// <summary>
    /// Reset drops the previous result and buffer and starts a fresh PortConfig, so no conversion
    /// state carries over from an earlier run.
    /// </summary>
    public override void hel() {
        resultBytes = null;
        buffer = null;
        portConfig = new PortConfig(PortConfig.ConfigMode.ZComp);
        base.hel();
    }

    protected override void hel(int position) {
        var lineWidth = ((IDimensionPair)this).Width();
        // szx is where the field began. With szx 10 and width 4, positions 10 to 13 are collected;
        // at 14 the test gives 14-10+1=5>4 and collecting stops. Every later position is checked
        // the same way and must also be a delimiter.
        if (position - szx + 1 > lineWidth) {
            isCollecting = false;
            if (System.Array.IndexOf(delimiters, szy[position]) == -1) {
                throw new ImageFormatException4(string.Format(StringTable.DecodeString(2109583133), position));
            }
        }

        if (isCollecting) {
            var converted = portConfig.zzy(szy[position]);
            buffer.yer(converted);
        }

        base.hel(position);
    }

    protected override void mox() {
        base.mox();
        // The buffer is sized from the current Width, so Width must be set before this runs.
        buffer = new dcn(((IDimensionPair)this).Width());
        isCollecting = true;
    }

    protected override void hex() {
        // The first GetBitsPerChannel() bytes of the buffer are dropped; for example, 12 buffered
        // bytes and a value of 2 give a 10-byte result.
        resultBytes = new byte[buffer.ashl() - okf().GetBitsPerChannel()];
        System.Array.Copy(buffer.yer(), okf().GetBitsPerChannel(), resultBytes, 0, buffer.ashl() - okf().GetBitsPerChannel());
        base.hex();
    }
}
