/*
 * Computes pixel rectangles for four corner reference markers on a page, each an outer square
 * holding a smaller inner square, and derives rotation markers and a default barcode placement
 * from them. ComputeMarkerRects must run first, because it sets the marker size and offset and
 * stores the eight corner rectangles that GetRotationMarkers, GetBarcodeBounds and
 * CreateDefaultBarcode read. CreateFieldArray turns any rectangle array into named reference
 * elements. Sizes scale with page width, and configured reference-point offsets can push markers
 * further from the edges.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Model.Elementary;
using System;

internal sealed class RotationMarkerLayout
{
    private int pageWidth;
    private int pageHeight;
    private int markerSize;
    private int markerOffset;
    private Rect outerTopLeft;
    private Rect outerTopRight;
    private Rect outerBottomLeft;
    private Rect outerBottomRight;
    private Rect innerTopLeft;
    private Rect innerTopRight;
    private Rect innerBottomLeft;
    private Rect innerBottomRight;
    /// <summary>
    /// The marker side is this percentage of the page width.
    /// </summary>
    private readonly int markerSizePercent = 7;

    internal RotationMarkerLayout(int width, int height)
    {
        this.pageWidth = width;
        this.pageHeight = height;
    }

    /// <summary>
    /// Each name is a resolved prefix followed by a running number, so startRefPointNumber 5 with
    /// three rectangles gives suffixes 5, 6 and 7.
    /// </summary>
    internal ReferenceOmrElement[] CreateFieldArray(Rect[] rects, FieldSource posType, int startRefPointNumber)
    {
        ReferenceOmrElement[] elements = new ReferenceOmrElement[rects.Length];
        for (int index = 0; index < rects.Length; ++index)
        {
            ReferenceOmrElement element = new ReferenceOmrElement();
            element.Top = (int)rects[index].Top;
            element.Left = (int)rects[index].Left;
            element.Height = (int)rects[index].Height;
            element.Width = (int)rects[index].Width;
            int number = index + startRefPointNumber;
            element.Name = StringResolver.Lookup(-1098456875) + number.ToString();
            element.ReferenceType = posType;
            elements[index] = element;
        }
        return elements;
    }

    internal Tuple<Rect[], Rect[]> ComputeMarkerRects(GlobalPageSettings globalPageSettings)
    {
        // With a page width of 2480, offset is 24, size is 2480*7/100 = 173, and the inner side is
        // 173 - 48 = 125.
        this.markerOffset = this.pageWidth / 100;
        this.markerSize = this.pageWidth * this.markerSizePercent / 100;
        int offset = this.markerOffset;
        int size = this.markerSize;
        int innerSize = this.markerSize - this.markerOffset * 2;
        int leftOffset = offset;
        int rightOffset = offset;
        int topOffset = offset;
        int bottomOffset = offset;
        // Math.Max means configured offsets can only enlarge the defaults; a smaller configured
        // value has no effect.
        if (globalPageSettings != null && globalPageSettings.ReferencePoints != null && globalPageSettings.ReferencePoints.Offset != null)
        {
            leftOffset = Math.Max(leftOffset, globalPageSettings.ReferencePoints.Offset.GetLeftPixels(this.pageWidth, this.pageHeight, 300));
            rightOffset = Math.Max(rightOffset, globalPageSettings.ReferencePoints.Offset.GetRightPixels(this.pageWidth, this.pageHeight, 300));
            topOffset = Math.Max(topOffset, globalPageSettings.ReferencePoints.Offset.GetTopPixels(this.pageWidth, this.pageHeight, 300));
            bottomOffset = Math.Max(bottomOffset, globalPageSettings.ReferencePoints.Offset.GetBottomPixels(this.pageWidth, this.pageHeight, 300));
        }
        // Subtracting offset again puts the default top-left marker at (0,0) and makes the right
        // and bottom markers end flush with the page edges. Larger configured offsets move the
        // markers inward by the difference.
        Point pointFirst = new Point(leftOffset - offset, topOffset - offset);
        Point pointSecond = new Point(this.pageWidth - rightOffset + offset - size, topOffset - offset);
        Point pointThird = new Point(leftOffset - offset, this.pageHeight - bottomOffset + offset - size);
        Point pointFourth = new Point(this.pageWidth - rightOffset + offset - size, this.pageHeight - bottomOffset + offset - size);
        this.outerTopLeft = this.CreateOuterRect(pointFirst, size);
        this.outerTopRight = this.CreateOuterRect(pointSecond, size);
        this.outerBottomLeft = this.CreateOuterRect(pointThird, size);
        this.outerBottomRight = this.CreateOuterRect(pointFourth, size);
        // The inner square is inset by offset on both axes and is 2*offset smaller, so it is
        // centred in the outer one.
        this.innerTopLeft = this.CreateInnerRect(pointFirst, innerSize, offset);
        this.innerTopRight = this.CreateInnerRect(pointSecond, innerSize, offset);
        this.innerBottomLeft = this.CreateInnerRect(pointThird, innerSize, offset);
        this.innerBottomRight = this.CreateInnerRect(pointFourth, innerSize, offset);
        // Both arrays use the same corner order (top-left, top-right, bottom-left, bottom-right),
        // so index i in one matches index i in the other.
        Rect[] outerRectangles = new Rect[4]
        {
            this.outerTopLeft,
            this.outerTopRight,
            this.outerBottomLeft,
            this.outerBottomRight
        };
        Rect[] innerRectangles = new Rect[4]
        {
            this.innerTopLeft,
            this.innerTopRight,
            this.innerBottomLeft,
            this.innerBottomRight
        };
        return new Tuple<Rect[], Rect[]>(outerRectangles, innerRectangles);
    }

    internal Tuple<Rect[], Rect[]> GetRotationMarkers(RotationPointPosition position)
    {
        // Each position picks one stored corner plus an axis and direction for ShiftMarker; any
        // other value throws InvalidConfigurationException naming it.
        switch (position)
        {
            case RotationPointPosition.TopRight1:
                return this.ShiftMarker(this.outerTopRight, this.innerTopRight, true, true);
            case RotationPointPosition.TopRight2:
                return this.ShiftMarker(this.outerTopRight, this.innerTopRight, false, false);
            case RotationPointPosition.TopLeft1:
                return this.ShiftMarker(this.outerTopLeft, this.innerTopLeft, true, true);
            case RotationPointPosition.TopLeft2:
                return this.ShiftMarker(this.outerTopLeft, this.innerTopLeft, false, true);
            case RotationPointPosition.BottomLeft1:
                return this.ShiftMarker(this.outerBottomLeft, this.innerBottomLeft, true, false);
            case RotationPointPosition.BottomLeft2:
                return this.ShiftMarker(this.outerBottomLeft, this.innerBottomLeft, false, true);
            case RotationPointPosition.BottomRight1:
                return this.ShiftMarker(this.outerBottomRight, this.innerBottomRight, true, false);
            case RotationPointPosition.BottomRight2:
                return this.ShiftMarker(this.outerBottomRight, this.innerBottomRight, false, false);
            default:
                throw new InvalidConfigurationException($"{StringResolver.Lookup(-1098462566)}{position}");
        }
    }

    /// <summary>
    /// Relies on the stored marker offset and inner rectangles, so ComputeMarkerRects must have run
    /// first. The cross-mark area is the barcode grown by the marker offset on every side, with the
    /// width taken from unsetValue.
    /// </summary>
    internal BarcodeConfig GetBarcodeBounds(
      GlobalPageSettings globalPageSettings,
      string value,
      out Rect barcodeBackgroundCrossMarkArea)
    {
        BarcodeConfig barcodeConfig = this.CreateDefaultBarcode(globalPageSettings, value);
        barcodeBackgroundCrossMarkArea = new Rect()
        {
            Y = barcodeConfig.Y - this.markerOffset,
            X = barcodeConfig.X - this.markerOffset,
            Height = barcodeConfig.Height + 2 * this.markerOffset,
            Width = barcodeConfig.unsetValue + 2 * this.markerOffset
        };
        return barcodeConfig;
    }

    private BarcodeConfig CreateDefaultBarcode(GlobalPageSettings globalPageSettings, string value)
    {
        BarcodeConfig barcodeConfig = new BarcodeConfig();
        // A configured batch barcode is returned as is with only Value replaced; the settings' own
        // object is changed and the paper-size table below is skipped.
        if (globalPageSettings.BatchBarcode != null)
        {
            barcodeConfig = globalPageSettings.BatchBarcode;
            barcodeConfig.Value = value;
            return barcodeConfig;
        }
        // The default barcode lines up with the top-left inner marker, is exactly as wide, and is
        // rotated by -90.
        barcodeConfig.X = (int)this.innerTopLeft.X;
        barcodeConfig.Y = 1200;
        barcodeConfig.BarcodeType = BarcodeType.Code128;
        barcodeConfig.DrawCodetext = false;
        barcodeConfig.Name = StringResolver.Lookup(-1098456833);
        barcodeConfig.RotationAngle = -90;
        barcodeConfig.unsetValue = (int)this.innerTopLeft.Width;
        barcodeConfig.Value = value;
        // Defaults are applied before the switch, so the paper-size height and Y below override
        // whatever the defaults set.
        new Aspose.OMR.Generation.DefaultSetter(globalPageSettings).ApplyConfigDefaults(barcodeConfig);
        PaperSize paperSize = globalPageSettings.PaperSize;
        // Y is the listed centre minus half the height, so on A4 the 340-high barcode spans 1580
        // to 1920. Paper sizes not listed throw NotImplementedException.
        switch (paperSize)
        {
            case PaperSize.A4:
                barcodeConfig.Height = 340;
                barcodeConfig.Y = 1750 - barcodeConfig.Height / 2;
                break;
            case PaperSize.Legal:
                barcodeConfig.Height = 420;
                barcodeConfig.Y = 2100 - barcodeConfig.Height / 2;
                break;
            case PaperSize.Letter:
                barcodeConfig.Height = 320;
                barcodeConfig.Y = 1600 - barcodeConfig.Height / 2;
                break;
            case PaperSize.p8519:
                barcodeConfig.Height = 560;
                barcodeConfig.Y = 2850 - barcodeConfig.Height / 2;
                break;
            case PaperSize.p8521:
                barcodeConfig.Height = 620;
                barcodeConfig.Y = 3150 - barcodeConfig.Height / 2;
                break;
            case PaperSize.Tabloid:
                barcodeConfig.Height = 500;
                barcodeConfig.Y = 2550 - barcodeConfig.Height / 2;
                break;
            case PaperSize.A3:
                barcodeConfig.Height = 620;
                barcodeConfig.Y = 2480 - barcodeConfig.Height / 2;
                break;
            default:
                throw new NotImplementedException($"{StringResolver.Lookup(-1098462478)}{globalPageSettings.PaperSize}");
        }
        return barcodeConfig;
    }

    private Rect CreateOuterRect(Point first, int rectSize)
    {
        // The outer square extends rectSize from first along both axes.
        Point point = new Point(first.X + rectSize, first.Y + rectSize);
        return new Rect(first, point);
    }

    private Rect CreateInnerRect(Point first, int rectSize, int increment)
    {
        first.X += increment;
        first.Y += increment;
        Point point = new Point(first.X + rectSize, first.Y + rectSize);
        return new Rect(first, point);
    }

    private Tuple<Rect[], Rect[]> ShiftMarker(
      Rect first,
      Rect second,
      bool isVertical,
      bool isLower)
    {
        // Builds new rectangles from the corners, so the stored corner rectangles are not
        // modified.
        Rect[] outerRectangles = new Rect[1]
        {
            new Rect(first.TopLeft, first.BottomRight)
        };
        Rect[] innerRectangles = new Rect[1]
        {
            new Rect(second.TopLeft, second.BottomRight)
        };
        // The marker grows by twice the offset along the chosen axis. isLower moves it forward by
        // markerSize plus distance; otherwise it moves back by distance plus the width. At width
        // 2480 both shifts are 298: 125+173 either way.
        int growth = this.markerOffset * 2;
        int distance = this.markerSize - growth;
        int shift = isLower ? distance + this.markerSize : 0 - distance - (int)first.Width;
        // isVertical stretches and moves the marker along Y; otherwise it does so along X.
        if (isVertical)
        {
            outerRectangles[0].Height += growth;
            outerRectangles[0].Y += shift;
            innerRectangles[0].Height += growth;
            innerRectangles[0].Y += shift;
        }
        else
        {
            outerRectangles[0].Width += growth;
            outerRectangles[0].X += shift;
            innerRectangles[0].Width += growth;
            innerRectangles[0].X += shift;
        }
        return new Tuple<Rect[], Rect[]>(outerRectangles, innerRectangles);
    }
}
