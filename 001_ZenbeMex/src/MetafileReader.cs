using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// A binary reader that reads metafile records into drawing elements.
/// </summary>
internal sealed class MetafileReader : BinaryReader
{
    private RecordHeader2 mRecordHeader;
    private GradientBrush mMetafile;
    private FontMetrics mFont;
    private StrokeStyle mPen;
    private Brush mBrush;
    private StrokeStyle mTextStyle;
    private ushort mCodePage;
    private MetafileHeader mMetafileHeader;
    private ColorValue mPenColor;
    private readonly IWarningHandler mWarningHandler;
    private readonly FontFactory mFontFactory;
    private readonly Stack<ColorValue> mStackedPenColors = new Stack<ColorValue>();
    private readonly byte[] mAppSignature = new byte[] { 83, 68, 0, 1 };

    public MetafileReader(Stream input, IWarningHandler warningHandler, FontFactory fontFactory)
        : base(input)
    {
        this.mWarningHandler = warningHandler;
        this.mFontFactory = fontFactory;
    }

    /// <summary>
    /// Parse a Metafile object
    /// </summary>
    /// <returns></returns>
    public GradientBrush ReadMetafile()
    {
        BaseStream.Position = 0;
        mMetafileHeader = new MetafileHeader();
        mMetafileHeader.Read(this);

        mMetafile = new GradientBrush(null);
        for (var i = 0; i < mMetafileHeader.GetRecordCount(); i++)
        {
            mRecordHeader = new RecordHeader2();
            mRecordHeader.Read(this);
        }
        return mMetafile;
    }

    /// <summary>
    /// Skips the unread part of the record.
    /// </summary>
    internal void AlignTo(int sizeInBytes, int currentPosition)
    {
        int actualPosition = (int) BaseStream.Position;
        if (sizeInBytes > (actualPosition - currentPosition))
            ReadBytes(sizeInBytes - (actualPosition - currentPosition));
    }

    /// <summary>
    /// Checks whether this reader is reading a metafile stream or not
    /// </summary>
    /// <returns>True if the input stream starts with the expected signature</returns>
    public bool IsValidHeader()
    {
        BaseStream.Position = 0;
        string signature = Encoding.ASCII.GetString(ReadBytes(6));

        BaseStream.Position = 0;
        return signature == StringTable.GetString(1247139451);
    }

    private FontStyle ReadLogFontInternals()
    {
        ushort weight = ReadUInt16();
        ushort underline = ReadUInt16();
        ushort strikeout = ReadUInt16();
        ushort italic = ReadUInt16();
        FontStyle fontstyle = FontStyle.Regular;

        if (strikeout == 2)
        {
            fontstyle |= FontStyle.Strikeout;
        }
        if (italic == 2)
        {
            fontstyle |= FontStyle.Italic;
        }
        if (underline == 2)
        {
            fontstyle |= FontStyle.Underline;
        }
        if (weight == 8)
        {
            fontstyle |= FontStyle.Bold;
        }
        return fontstyle;
    }

    /// <summary>
    /// Uses the reader's code page to read a string from the current stream.
    /// </summary>
    /// <returns>A newly initialized string</returns>
    private string ReadStringInternals()
    {
        Encoding characterEncoding = Encoding.GetEncoding(CharsetMapper.ToCodePage(mCodePage, 1252));
        int stringLength = (characterEncoding.IsSingleByte) ? ReadInt16() : ReadInt32();
        return new string(new BinaryReader(BaseStream, characterEncoding).ReadChars(stringLength));
    }

    /// <summary>
    /// Reads a point and adds it as a shape.
    /// </summary>
    internal void AddPointShape()
    {
        Shape2 shape = Shape2.Create(ReadPoint(), mPen);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads two points and adds a line between them.
    /// </summary>
    internal void AddLineShape()
    {
        PointF startPoint = ReadPoint();
        PointF endPoint = ReadPoint();
        Shape2 shape = Shape2.Create(startPoint, endPoint);
        shape.Apply(mPen);
        shape.Apply(mBrush);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads two corners and adds a rectangle.
    /// </summary>
    internal void AddRectangle()
    {
        PointF upperLeftCorner = ReadPoint(), lowerRightCorner = ReadPoint();
        Shape2 rectangle = Shape2.Create(new RectangleF(upperLeftCorner.X, upperLeftCorner.Y, lowerRightCorner.X - upperLeftCorner.X, lowerRightCorner.Y - upperLeftCorner.Y));
        rectangle.Apply(mPen);
        rectangle.Apply(mBrush);
        mMetafile.AddElement(rectangle);
    }

    /// <summary>
    /// Reads two corners and adds a rectangle built as a path.
    /// </summary>
    internal void AddRectangleFromPoints()
    {
        PointF upperLeftCorner = ReadPoint(), lowerRightCorner = ReadPoint();
        Shape2 rectangle = new Shape2(BoundsProvider.Build(new RectangleF(upperLeftCorner.X, upperLeftCorner.Y, lowerRightCorner.X - upperLeftCorner.X, lowerRightCorner.Y - upperLeftCorner.Y)));
        rectangle.Apply(mPen);
        rectangle.Apply(mBrush);
        mMetafile.AddElement(rectangle);
    }

    /// <summary>
    /// Reads a polygon together with its optional pen and extension data.
    /// </summary>
    internal void AddPolygon()
    {
        Shape2 newPolygon = new Shape2(BoundsProvider.Build(ReadPoints(), false));
        newPolygon.Apply(mPen);
        newPolygon.Apply(mBrush);
        if (mRecordHeader.GetHeader().GetVersion() > 1)
        {
            ReadPenExtension();
        }
        if (mRecordHeader.GetHeader().GetVersion() > 2 && ReadBoolean())
        {
            ExtensionBlock extension = new ExtensionBlock();
            extension.Read(this);
            AlignTo((int) extension.GetSize(), (int) BaseStream.Position);
        }
        mMetafile.AddElement(newPolygon);
    }

    /// <summary>
    /// Reads a polyline.
    /// </summary>
    internal void AddPolyline()
    {
        Shape2 polyline = new Shape2(BoundsProvider.Build(ReadPoints(), false));
        polyline.Apply(mPen);
        polyline.Apply(mBrush);
        mMetafile.AddElement(polyline);
    }

    /// <summary>
    /// Reads a set of polygons.
    /// </summary>
    internal void AddPolyPolygon()
    {
        ushort polyPolygonCount = ReadUInt16();
        PointF[][] polyPoints = new PointF[polyPolygonCount][];
        for (var i = 0; i < polyPolygonCount; i++)
        {
            polyPoints[i] = ReadPoints();
        }
        Shape2 polyPolygon = new Shape2(BoundsProvider.Build(polyPoints, false));
        polyPolygon.Apply(mPen);
        polyPolygon.Apply(mBrush);
        mMetafile.AddElement(polyPolygon);
    }

    /// <summary>
    /// Reads a text output record.
    /// </summary>
    internal void AddTextOut()
    {
        PointF referencePoint = ReadPoint();
        string text = ReadStringInternals();
        ushort channelInfo = ReadUInt16();
        ushort noOfChars = ReadUInt16();
        if (noOfChars <= text.Length - channelInfo)
            text = text.Substring(channelInfo, (int) noOfChars);
        TextRun textRun = new TextRun(mFont, mTextStyle.GetColor(), referencePoint, text, 0f);
        mMetafile.AddElement(textRun);
    }

    /// <summary>
    /// Reads an extended text output record.
    /// </summary>
    internal void AddExtTextOut()
    {
        PointF referencePoint = ReadPoint();
        ReadStringInternals();
        ReadUInt32();
        ReadUInt32();
        string text = ReadHexString();
        TextRun textRun = new TextRun(mFont, mTextStyle.GetColor(), referencePoint, text, 0f);
        mMetafile.AddElement(textRun);
    }

    /// <summary>
    /// Reads a text record placed below the reference point by the font size.
    /// </summary>
    internal void AddTextAt()
    {
        PointF rp = ReadPoint();
        if (mFont != null)
        {
            rp = new PointF(rp.X, rp.Y + mFont.GetSize());
        }
        ReadStringInternals();
        ReadUInt32();
        string txt = ReadHexString();
        TextRun textRun = new TextRun(mFont, mTextStyle.GetColor(), rp, txt, 0f);
        mMetafile.AddElement(textRun);
    }

    /// <summary>
    /// Reads the pen used for the following shapes.
    /// </summary>
    internal void SetPen()
    {
        ColorValue color = ReadColorRef();
        StrokeStyle pen = new StrokeStyle(color);
        bool isVisible = ReadBoolean();
        mPen = isVisible ? pen : new StrokeStyle(ColorValue.Empty);
        mPenColor = color;
    }

    /// <summary>
    /// Reads the brush used for the following shapes.
    /// </summary>
    internal void SetBrush()
    {
        Brush brush = new SolidBrush(ReadColorRef());
        bool isVisible = ReadBoolean();
        mBrush = isVisible ? brush : new SolidBrush(ColorValue.Empty);
    }

    private string ReadHexString()
    {
        string hex = string.Empty;
        int num_chars = ReadUInt16();
        for (int i = 0; i < num_chars; i++)
        {
            hex = string.Format(StringTable.GetString(1247028110), hex, (char) (ReadUInt16()));
        }
        return hex;
    }

    /// <summary>
    /// Parse a ColorRef record
    /// </summary>
    /// <returns></returns>
    private ColorValue ReadColorRef()
    {
        int red = ReadByte();
        int green = ReadByte();
        byte blue = ReadByte();
        ReadByte();
        return ColorValue.FromArgb(blue, green, red);
    }

    /// <summary>
    /// Reads the text color.
    /// </summary>
    internal void SetTextColor()
    {
        mTextStyle = new StrokeStyle(ReadColorRef());
    }

    /// <summary>
    /// Reads the extended pen data and applies its width to the current pen.
    /// </summary>
    private void ReadPenExtension()
    {
        ExtensionBlock extension = new ExtensionBlock();
        extension.Read(this);
        int startPosition = (int) BaseStream.Position;
        ReadUInt16();
        mPen.SetWidth(ReadUInt32());
        if (extension.GetVersion() > 1)
        {
            ReadUInt16();
            ReadUInt32();
            ReadUInt16();
            ReadUInt32();
            ReadUInt32();
        }
        if (extension.GetVersion() > 2)
        {
            ReadUInt16();
        }
        AlignTo((int) extension.GetSize(), startPosition);
    }

    private PointF[] ReadPoints()
    {
        ushort noOfPoints = ReadUInt16();
        PointF[] points = new PointF[noOfPoints];
        for (var i = 0; i < noOfPoints; i++)
        {
            points[i] = ReadPoint();
        }
        return points;
    }

    private PointF ReadPoint()
    {
        int x = ReadInt32();
        int y = ReadInt32();
        return new PointF(x, y);
    }

    /// <summary>
    /// Parse a Metafile window
    /// </summary>
    /// <returns></returns>
    private RectangleF ReadMetafileWindow()
    {
        uint left = ReadUInt32();
        uint bottom = ReadUInt32();
        uint right = ReadUInt32();
        uint top = ReadUInt32();
        return RectangleF.FromLTRB(left, bottom, right, top);
    }

    /// <summary>
    /// Reads an embedded image and adds it to the metafile.
    /// </summary>
    /// <param name="isVersion2">True if the location record also holds the size.</param>
    internal void ReadEmbeddedImage(bool isVersion2)
    {
        int recordSize = (int) mRecordHeader.GetHeader().GetSize();
        if (recordSize < 0) return;
        byte[] input = ReadBytes(recordSize);
        if (input.Length < 66) return;

        byte[] header = ReadAsBmp(66, input);

        if (isSignatureExist(header))
            input = ConvertWithBitmapHeader(input, 66, header);

        BaseStream.Position -= isVersion2 ? 16 : 8; // Rewind the stream position

        int location_x = ReadInt32();
        int location_y = ReadInt32();
        int width, height;

        if (isVersion2)
        {
            width = ReadInt32();
            height = ReadInt32();
        }
        else
        {
            width = (int) mMetafileHeader.GetWidth();
            height = (int) mMetafileHeader.GetHeight();
        }

        EmbeddedImage image = new EmbeddedImage(new PointF(location_x, location_y), new SizeF(width, height), input);
        mMetafile.AddElement(image);
    }

    /// <summary>
    /// Stores the current pen color so that it can be restored later.
    /// </summary>
    internal void SaveState()
    {
        ReadUInt16();
        if (mPenColor != null)
        {
            mStackedPenColors.Push(mPenColor);
            mPenColor = null;
        }
    }

    /// <summary>
    /// Restores the pen from the last stored pen color.
    /// </summary>
    internal void RestoreState()
    {
        if (mStackedPenColors.Count == 0)
            return;
        ColorValue formerColor = mStackedPenColors.Pop();
        mPen = new StrokeStyle(formerColor);
    }

    /// <summary>
    /// Reads a pie.
    /// </summary>
    internal void AddPieShape()
    {
        RectangleF bounds = ReadMetafileWindow();
        PointF start = ReadPoint();
        PointF end = ReadPoint();
        Shape2 shape = new Shape2(BoundsProvider.Build(bounds, start, end, ArcMode.Pie));
        shape.Apply(mPen);
        shape.Apply(mBrush);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads an arc.
    /// </summary>
    internal void AddArcShape()
    {
        RectangleF bounds = ReadMetafileWindow();
        PointF start = ReadPoint();
        PointF end = ReadPoint();
        Shape2 shape = new Shape2(BoundsProvider.Build(bounds, start, end));
        shape.Apply(mPen);
        shape.Apply(mBrush);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads a rectangle with rounded corners.
    /// </summary>
    internal void AddEllipseShape()
    {
        RectangleF bounds = ReadMetafileWindow();
        uint width = ReadUInt32();
        uint height = ReadUInt32();
        Shape2 shape = new Shape2(BoundsProvider.Build(bounds, new SizeF(width, height)));
        shape.Apply(mPen);
        shape.Apply(mBrush);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads a chord.
    /// </summary>
    internal void AddChordShape()
    {
        RectangleF bounds = ReadMetafileWindow();
        PointF start = ReadPoint();
        PointF end = ReadPoint();
        Shape2 shape = new Shape2(BoundsProvider.BuildChord(bounds, start, end));
        shape.Apply(mPen);
        shape.Apply(mBrush);
        mMetafile.AddElement(shape);
    }

    /// <summary>
    /// Reads a font record and creates the font used for the following text.
    /// </summary>
    internal void SetFont()
    {
        ExtensionBlock extension = new ExtensionBlock();
        extension.Read(this);
        SetCodePage(0);
        string fontName = ReadStringInternals();
        ReadStringInternals();
        ReadUInt32();
        uint fontSize = ReadUInt32();
        SetCodePage(ReadUInt16());
        ReadUInt16();
        ReadUInt16();
        FontStyle fontStyle = ReadLogFontInternals();
        ReadUInt16();
        ReadUInt16();
        ReadUInt16();
        ReadBoolean();
        ReadBoolean();
        ReadBoolean();
        ReadByte();
        if (extension.GetVersion() > 1)
        {
            ReadByte();
            ReadUInt16();
            ReadBoolean();
            ReadUInt16();
        }
        if (extension.GetVersion() > 2)
        {
            ReadUInt16();
        }
        mFont = mFontFactory.CreateFont(fontName, fontSize, fontStyle);
    }

    #region --Tools--
    /// <summary>
    /// Decodes the data after the given index and puts the given BMP header in front of it.
    /// </summary>
    private static byte[] ConvertWithBitmapHeader(byte[] input, int index, byte[] header)
    {
        byte[] decoded = DataTransform.Transform(SkipBytes(input, index), 0, TransformMode.Decode);
        return ReadInputWithBitmapHeader(header, decoded);
    }

    /// <summary>
    /// Puts the first 54 bytes of the header in front of the given array
    /// </summary>
    /// <param name="header">BMP header</param>
    /// <param name="input">Given array</param>
    /// <returns></returns>
    private static byte[] ReadInputWithBitmapHeader(byte[] header, byte[] input)
    {
        byte[] result = new byte[input.Length + 54];
        for (int i = 0; i < 54; i++)
            result[i] = header[i];
        InsertEmptyJPEGSignature(result);
        for (int j = 0; j < input.Length; j++)
            result[j + 54] = input[j];
        return result;
    }

    /// <summary>
    /// Returns the part of the array that follows the given index.
    /// </summary>
    /// <param name="input">The complete byte array</param>
    /// <param name="index">The index from where onwards the bytes are copied</param>
    /// <returns></returns>
    private static byte[] SkipBytes(byte[] input, int index)
    {
        byte[] temp = new byte[input.Length - index];
        for (int i = 0; i < temp.Length; i++)
            temp[i] = input[i + index];
        return temp;
    }

    /// <summary>
    /// Clears the four bytes at offset 30 of the given array
    /// </summary>
    /// <param name="byteArray">Array to change</param>
    private static void InsertEmptyJPEGSignature(byte[] byteArray)
    {
        byteArray[30] = 0x00;
        byteArray[31] = 0x00;
        byteArray[32] = 0x00;
        byteArray[33] = 0x00;
    }

    /// <summary>
    /// Copies the first bytes of the given array
    /// </summary>
    /// <param name="newArraySize">size of the array to be created</param>
    /// <param name="byteArray">Input array</param>
    /// <returns></returns>
    private static byte[] ReadAsBmp(int newArraySize, byte[] byteArray)
    {
        byte[] result = new byte[newArraySize];
        for (int i = 0; i < newArraySize; i++)
            result[i] = byteArray[i];
        return result;
    }

    /// <summary>
    /// Checks if App signature is present or not in the given byte array
    /// </summary>
    /// <param name="input">Array in which we wish to 
    /// check for existence of the signature.</param> 
    /// <returns>True if signature is found, False otherwise.</returns>
    private bool isSignatureExist(byte[] input)
    {
        for (int i = 0; i < mAppSignature.Length; i++)
        {
            if (input[i + 30] != mAppSignature[i])
                return false;
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Skips an extended header record.
    /// </summary>
    internal void SkipExtendedHeader()
    {
        ExtensionBlock extension = new ExtensionBlock();
        extension.Read(this);
        ReadUInt16();
        ReadUInt32();
        ReadUInt32();
        ReadOffsetPairTwo();
        ReadOffsetPairTwo();
        ReadBoolean();
    }

    private void ReadOffsetPairTwo()
    {
        ReadUInt32();
        ReadUInt32();
    }

    internal ushort GetCodePage()
    {
        return mCodePage;
    }

    internal void SetCodePage(ushort codePage)
    {
        mCodePage = codePage;
    }

    internal IWarningHandler GetImageFactory()
    {
        return mWarningHandler;
    }

    /// <summary>
    /// Returns the height given in the metafile header.
    /// </summary>
    public uint GetHeight()
    {
        return mMetafileHeader.GetHeight();
    }

    /// <summary>
    /// Returns the width given in the metafile header.
    /// </summary>
    public uint GetWidth()
    {
        return mMetafileHeader.GetWidth();
    }
}
