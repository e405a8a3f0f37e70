/*
 * Declares the reading contract for DWF Whip primitives: typed readers over one input, plus parse
 * state that implementations keep across calls. That state is a parenthesis nesting depth, a
 * first-opcode flag, file heuristics, the current rendition and a current point used by the point
 * update methods.
 */
using System.Drawing;

namespace ZenviNor.FileFormats.Dwf.Whip
{
    using ZenviNor.FileFormats.Dwf.Whip.Objects;

    /// <summary>
    /// Provides interface for DWF primitives' parser.
    /// </summary>
    public interface IDwfWhipParser
    {
        bool HaveReadFirstOpcode { get; set; }

        DwfFileHeuristics Heuristics { get; set; }

        DwfRendition Rendition { get; }

        /// <summary>
        /// The depth has no setter here, so it moves only through IncrementParenCount and
        /// DecrementParenCount.
        /// </summary>
        int ParenCount { get; }

        Color ReadColor();

        int ReadCount();

        byte[] Read(int count);

        string ReadString(int maxSize, bool allowInitialOpenParen = false);

        int ReadAsciiInt32();

        double ReadDouble();

        DwfWhipLogicalPoint ReadLogicalPoint();

        DwfWhipLogicalPoint[] ReadLogicalPoints(int count, int bitCount);

        DwfWhipLogicalBox ReadLogicalBox();

        int IncrementParenCount();

        int DecrementParenCount();

        int NextIncarnation();

        void EatWhiteSpace();

        void Seek(long offset);

        /// <summary>
        /// Skips input until the nesting depth returns to terminatingPasyriTia.
        /// </summary>
        void SkipPastMatchingParen(int terminatingPasyriTia);

        DwfWhipLogicalPoint DeUpdateCurrentPoint(DwfWhipLogicalPoint point);

        DwfWhipLogicalPoint UpdateCurrentPoint(DwfWhipLogicalPoint point);
    }
}
