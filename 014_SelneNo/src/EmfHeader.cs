/*
 * Holds the header of an EMF image: object type, bit depth, colour table size, image size,
 * compression, data size, colour count and an EMF+ flag. Width and height have no fields of their
 * own; they live in a ScaledViewport context, converted to physical units when set and read back
 * as scaled size. IsValid checks the stored values against one fixed set and, when asked for full
 * checks on EMF+ data, also verifies the context's checksum. Both constructors install the context
 * before any width or height access, since those members dereference it without a null check.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using Point = SelneNo.Point;
using Rectangle = SelneNo.Rectangle;
using Size = SelneNo.Size;

internal sealed class EmfHeader : SelneNo.FileFormats.Emf.MetaObject
{
    public EmfHeader()
    {
        // The default constructor sets only the context with scale 96; every other field keeps its
        // zero default.
        this.SetContext(new ScaledViewport());
        this.GetContext().SetScale((int)Math.Round(96.0));
    }

    public EmfHeader(int width, int height)
    {
        // Creates an EMF+ header with scale numerator and scale both 96.
        SetIsEmfPlus(true);
        ScaledViewport head = new ScaledViewport();
        head.SetScaleNumerator(96);
        head.SetScale((int)Math.Round(96D));
        // The context must be in place before SetWidth and SetHeight, which read and write it.
        this.SetContext(head);
        SetWidth(width);
        SetHeight(height);
        // Object type 1, bit depth 9 and colour count 0 pass the non-zero-type checks in IsValid,
        // but imageSize stays 0, so IsValid is false until SetImageSize gets a positive value.
        SetObjectType(1);
        SetDataSize(0);
        SetCompression(0);
        SetBitDepth(9);
        SetColorTableSize(768);
    }

    public short GetObjectType()
    {
        return this.objectType;
    }

    public void SetObjectType(short value)
    {
        this.objectType = value;
    }

    public short GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(short value)
    {
        this.bitDepth = value;
    }

    public short GetColorTableSize()
    {
        return this.colorTableSize;
    }

    public void SetColorTableSize(short value)
    {
        this.colorTableSize = value;
    }

    public long GetImageSize()
    {
        return this.imageSize;
    }

    public void SetImageSize(long value)
    {
        this.imageSize = value;
    }

    public int GetCompression()
    {
        return this.compression;
    }

    public void SetCompression(int value)
    {
        this.compression = value;
    }

    public long GetDataSize()
    {
        return this.dataSize;
    }

    public void SetDataSize(long value)
    {
        this.dataSize = value;
    }

    public short GetColorCount()
    {
        return this.colorCount;
    }

    public void SetColorCount(short value)
    {
        this.colorCount = value;
    }

    public ScaledViewport GetContext()
    {
        return this.context;
    }

    public void SetContext(ScaledViewport value)
    {
        this.context = value;
    }

    public bool GetIsEmfPlus()
    {
        return this.isEmfPlus;
    }

    public void SetIsEmfPlus(bool value)
    {
        this.isEmfPlus = value;
    }

    /// <summary>
    /// Reads the scaled size, the inverse direction of the ToPhysicalUnits conversion used by
    /// SetWidth.
    /// </summary>
    public int GetWidth()
    {
        return this.GetContext().GetScaledSize().Width;
    }

    public void SetWidth(int value)
    {
        // Stores the width in physical units in both Size and Bounds, keeping the height and the
        // bounds' left and top.
        this.GetContext().SetSize(new Size(this.GetContext().ToPhysicalUnits(value), this.GetContext().GetSize().Height));
        this.GetContext().SetBounds(new Rectangle(this.GetContext().GetBounds().Left, this.GetContext().GetBounds().Top, this.GetContext().ToPhysicalUnits(value), this.GetContext().GetBounds().Height));
    }

    public int GetHeight()
    {
        return this.GetContext().GetScaledSize().Height;
    }

    public void SetHeight(int value)
    {
        // Mirrors SetWidth: the new height goes into Size and Bounds and the width stays
        // unchanged.
        this.GetContext().SetSize(new Size(this.GetContext().GetSize().Width, this.GetContext().ToPhysicalUnits(value)));
        this.GetContext().SetBounds(new Rectangle(this.GetContext().GetBounds().Left, this.GetContext().GetBounds().Top, this.GetContext().GetBounds().Width, this.GetContext().ToPhysicalUnits(value)));
    }

    public bool IsValid(bool checkFullData)
    {
        // Only object types 1 and 2 start as valid; type 0 is decided by the EMF+ flag alone, and
        // any other type stays false.
        bool success = this.GetObjectType() == 1 || this.GetObjectType() == 2;

        if (this.GetObjectType() == 0)
        {
            success = this.GetIsEmfPlus();
        }
        else
        {
            // For non-zero types, bit depth must be 9, colour count 0 and image size positive.
            success &= this.GetBitDepth() == 9;
            success &= (this.GetColorCount() == 0);
            success &= (this.GetImageSize() > 0);
        }

        bool notEnough = success && checkFullData;
        // The checksum is checked only when the header already passed, full checks were asked for
        // and the data is EMF+; type 0 with EMF+ set and checkFullData false returns true with no
        // checksum check.
        if (notEnough && this.GetIsEmfPlus())
        {
            notEnough &= this.GetContext().VerifyChecksum();
            if (!notEnough)
            {
                // A failed checksum throws with the checksum in the message instead of returning
                // false.
                throw new ImageLoadException(
                    global::StringTable.GetString(1522764989) + this.GetContext().GetChecksum()
                        .ToString());
            }
        }

        return success;
    }

    private short objectType;
    private short bitDepth;
    private short colorTableSize;
    private long imageSize;
    private int compression;
    private long dataSize;
    private short colorCount;
    /// <summary>
    /// Holds the viewport that stores width, height, bounds and scale.
    /// </summary>
    private ScaledViewport context;
    private bool isEmfPlus;
}
