/*
 * Declares layout geometry in terms of a primary and a secondary axis instead of fixed x and y.
 * Layout code can then be written once, and each derived class decides how the axes map onto the
 * page. It covers reading, setting and shifting one axis of a Point or Size, building, padding,
 * offsetting and splitting rectangles, measuring, wrapping and drawing text, aligning children,
 * and ordering points along an axis. The class holds no state, so every result comes from the
 * arguments passed in.
 */
using System.Collections.Generic;
using System.Drawing;

using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.MovementVectors
{
    /// <summary>
    /// Every member is internal abstract, so only classes in this assembly can derive from it, and
    /// each must override all of the members.
    /// </summary>
    internal abstract class BaseMovementVector
    {
        /// <summary>
        /// Every override has to assign both out points before it returns, on every path.
        /// </summary>
        internal abstract void GetBottomLine(Rectangle rectangle, out Point pStart, out Point pEnd);
        internal abstract Point UpdateSecondaryAxis(Point point, int v);
        internal abstract Size UpdateSecondaryAxis(Size size, int v);
        internal abstract Point UpdatePrimaryAxis(Point point, int v);
        internal abstract Size UpdatePrimaryAxis(Size size, int v);
        /// <summary>
        /// In this overload the change comes from a second Size rather than from an int.
        /// </summary>
        internal abstract Size UpdatePrimaryAxis(Size a1, Size a2);
        internal abstract Point SetPrimaryAxis(Point rp, Point pos);
        internal abstract Size SetPrimaryAxis(Size size, int v);
        internal abstract Size SetPrimaryAxis(Size start, Size size);
        internal abstract Point SetPrimaryAxis(Point point, int v);
        internal abstract Size MaxPrimaryAxis(Size size1, Size size2);
        internal abstract Size MaxSecondaryAxis(Size size1, Size size2);
        internal abstract Point CreateLatestPoint(Point point1, Point point2);
        internal abstract Size SetSecondaryAxis(Size size, Size size1);
        internal abstract Size SetSecondaryAxis(Size start, int v);
        internal abstract Rectangle SetLastPointPrimary(Rectangle rectangle, Point point);
        internal abstract Rectangle SetLastPointSecondary(Rectangle rectangle, Point point);
        internal abstract Point SetSecondaryAxis(Point refPointStart, Point pos);
        internal abstract Point SetSecondaryAxis(Point refPointStart, int v);
        internal abstract Size MeasureString(Graphics d, string item, Font f);
        /// <summary>
        /// The measured Size is returned, and the wrapped lines come back through the out list. An
        /// override must assign that list on every return path.
        /// </summary>
        internal abstract Size SplitTextIntoLines(Graphics g, string text, Font f, Size size, LongWordHandling longWordHandling, out List<string> lines);
        /// <summary>
        /// All three out arrays must be assigned by every override. The full, current and next
        /// rectangles give the areas that the wrapped pieces may be placed in.
        /// </summary>
        internal abstract void SplitTextIntoWrappedLines(Graphics g, string item, Font f, Rectangle full, Rectangle current, Rectangle next, LongWordHandling longWordHandling, out string[] wrapped, out Rectangle[] currentSpaces, out Rectangle[] nextSpaces);
        internal abstract Point GetStartPoint(Rectangle rectangle);
        internal abstract Rectangle GetStartCursor(Rectangle rectangle);
        internal abstract Rectangle Rectangle(Point point, Size size);
        /// <summary>
        /// Defaults written on an abstract member are taken from the type the call is made through.
        /// A call through a BaseMovementVector reference therefore pads 0 on any side left out,
        /// even if an override declares other defaults.
        /// </summary>
        internal abstract Rectangle AddPadding(Rectangle rectangle, int left = 0, int top = 0, int right = 0, int bottom = 0);
        internal abstract Size Size(int x, int y);
        internal abstract Point GetLastPoint(Rectangle rectangle);
        internal abstract void DrawLines(Graphics g, List<string> lines, Font f, Brush b, Rectangle r, AlignmentEnum alignmentEnum);
        /// <summary>
        /// The nullable annotation on format has no effect at run time. A caller that omits the
        /// argument through this type passes null.
        /// </summary>
        internal abstract void DrawString(Graphics g, string s, Font f, Brush b, Point p, StringFormat? format = null);
        internal abstract void DrawString(Graphics g, string s, Font f, Brush b, Rectangle rect, StringFormat? format = null);
        internal abstract void DrawNumber(Graphics g, string s, Font f, Brush b, Rectangle r, StringFormat? format = null);
        internal abstract Point AlignElementSecondaryObsolete(Point position, int targetSize, AlignmentEnum verticalAlignment, Rectangle rowColWidget, Bitmap image);
        /// <summary>
        /// Both rectangles are passed by ref, so an override may change both of the caller's
        /// variables.
        /// </summary>
        internal abstract void AlignRectanglesPrimary(ref Rectangle widget1, ref Rectangle widget2);
        /// <summary>
        /// When called through this type, leaving out the alignment argument means
        /// VerticalAlignment.Center.
        /// </summary>
        internal abstract Rectangle AlignChildPrimary(Rectangle primaryRectangle, Rectangle secondaryRectangle, VerticalAlignment verticalAlignment = VerticalAlignment.Center);
        /// <summary>
        /// When called through this type, leaving out the alignment argument means
        /// AlignmentEnum.Center.
        /// </summary>
        internal abstract Rectangle AlignChildSecondary(Rectangle primaryRectangle, Rectangle secondaryRectangle, AlignmentEnum horizontalAlignment = AlignmentEnum.Center);
        internal abstract Point AlignTextPrimary(Graphics g, Point widget, string text, Font labelFont, Rectangle rectangle1);
        internal abstract Rectangle Offset(Rectangle rectangle1, int primary, int secondary);
        internal abstract Point Offset(Point point, int primary, int secondary);
        internal abstract int GetPrimaryValue(Size stringSize);
        internal abstract int GetPrimaryValue(Point point);
        internal abstract int GetSecondaryValue(Size size);
        internal abstract Rectangle GetNextPrimary(Rectangle rowWidget);
        internal abstract Rectangle GetNextSecondary(Rectangle rowWidget);
        internal abstract AlignmentEnum GetDefaultAlignment();
        internal abstract List<Rectangle> DivideIntoPrimarySections(Rectangle currCell, int columnsCount);
        internal abstract List<Rectangle> DivideIntoSecondarySections(Rectangle currCell, int offset, int blockOffset = 0);
        /// <summary>
        /// This overload also takes a list of column widths, besides the section count and block
        /// offset.
        /// </summary>
        internal abstract List<Rectangle> DivideIntoSecondarySections(Rectangle rectangle1, int columnsCount, int blockOffset, List<int> colWidths);
        /// <summary>
        /// Both out rectangles must be assigned by every override.
        /// </summary>
        internal abstract void SubractSecondaryFromStart(Rectangle rectangle1, Size offset, out Rectangle a, out Rectangle b);
        internal abstract void SubractSecondaryFromEnd(Rectangle rectangle, Size offset, out Rectangle a, out Rectangle b);
        internal abstract Rectangle SubractPrimaryFromStart(Rectangle rectangle, Rectangle offset);
        internal abstract Rectangle SubractPrimaryFromEnd(Rectangle rectangle, Rectangle offset);
        internal abstract StringFormat GetStringFormat(AlignmentEnum horizontalAlignment);
        internal abstract StringFormat UpdateStringFormat(StringFormat format, VerticalAlignment verticalAlignment);
        internal abstract Size EnlargePrimary(Size max, Size enlargeBy);
        internal abstract bool IsInsidePage(Point point, int y, int width);
        internal abstract int GetSecondaryValue(Point point);
        internal abstract bool IsLaterPrimary(Point point1, Point point2);
        internal abstract bool IsLaterSecondary(Point point1, Point point2);
        internal abstract bool IsLaterOrEqualSecondary(Point point1, Point point2);
        /// <summary>
        /// Because of params, callers may pass any number of strings. Passing none hands the
        /// override an empty array.
        /// </summary>
        internal abstract string JoinString(params string[] strings);
    }
}
