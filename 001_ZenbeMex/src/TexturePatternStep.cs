/*
 * Reads a tile header from the binary stream, draws one FrameWriter2 wide enough for every tile
 * side by side, and splits it into tiles returned by GetOutputs. Initialize reads flags, width,
 * height, then four shorts combined into a style count, so that order must match the stream.
 */
using System;

internal sealed class TexturePatternStep : Prober
{
    private int _libWidth;
    private int _libHeight;
    private int _numberOfStyles;
    private FrameWriter2[] _styles;
    private int _levelCount;
    private FlagsState _brushes = new FlagsState();

    public TexturePatternStep(SegmentStreamReader param1) : base(param1)
    {
    }

    public override void Initialize()
    {
        ReadBrushes();

        _libWidth = BinaryStreamReader.ReadShort();
        _libHeight = BinaryStreamReader.ReadShort();
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076525604) + _libWidth + StringTable2.Lookup(-2076525581) + _libHeight);
        }
        var j = new short[4];
        BinaryStreamReader.ReadShorts(j);
        _numberOfStyles = ByteOrderHelper.ReadInt32FromShorts(j);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076525591) + _numberOfStyles);
        }

        // Both values come from the FlagsState filled by ReadBrushes; unless the first equals 1,
        // BrushPool is reset to the chosen brush before drawing.
        var staticBrush = _brushes.GetUniqueInt32(StringTable2.Lookup(-2076525645)) == 1;
        var brushToUse = _brushes.GetUniqueInt32(StringTable2.Lookup(-2076525650));
        if (!staticBrush)
        {
            BrushPool.Reset(brushToUse, null);
            BrushPool.Reset();
        }

        var xCoords = new short[4];
        var yCoords = new short[4];
        xCoords[0] = (short)-_libWidth;
        yCoords[0] = 0;
        xCoords[1] = -3;
        yCoords[1] = -1;
        xCoords[2] = 2;
        yCoords[2] = -2;
        xCoords[3] = -2;
        yCoords[3] = -2;

        // One tile more than the style count: width 8, height 8 and 3 styles give 4 tiles on a 32
        // by 8 frame, cut at x = 0, 8, 16 and 24.
        _levelCount = _numberOfStyles + 1;
        var style = new FrameWriter2(_levelCount * _libWidth, _libHeight, BrushPool, LogProc, ParaProc);
        style.PartSetPos(0);
        style.ApplyScaledBrush(staticBrush, brushToUse, false, false, null, xCoords, yCoords, Clock.GetTime() - 7);

        var styleMap = new FrameWriter2[_levelCount];
        var pos = 0;
        for (var i = 0; i < _levelCount; i++)
        {
            styleMap[i] = style.PartSetRect(pos, 0, _libWidth, _libHeight);
            pos += _libWidth;
        }
        _styles = styleMap;
    }

    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public FrameWriter2[] GetOutputs() { return _styles; }

    private void ReadBrushes()
    {
        var num = BinaryStreamReader.ReadShort();
        _brushes.ApplyFlags(num);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076526049) + num);
        }
    }

    public FlagsState GetSettings() { return _brushes; }
    public int GetLevelCount() { return _levelCount; }
}
