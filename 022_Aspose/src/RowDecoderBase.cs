/*
 * Base for strip-based TIFF row decoders. It remembers the left edge of the rectangle it was
 * created with and compares later regions against it. ReadRegion takes the buffer from the cursor
 * before the subclass's DecodeRows runs, so it is set up first, and returns that buffer
 * afterwards. TryReadSkipCode relies on the alignment flag set there. ReadRunLength is a static
 * helper that consumes bits from the strip reader.
 */
using Aspose.PSD;

internal abstract class RowDecoderBase : DataRecoveryHandler
{
    private readonly int startLeft;
    private bool isAligned;

    protected RowDecoderBase(TiffStripReader image, IRangeSetter nestedDataStreamsFactory, LoadOptions options, Rectangle rectangle) : base(image, nestedDataStreamsFactory, options)
    {
        this.startLeft = rectangle.Left;
    }

    public byte[] ReadRegion(Rectangle rectangle)
    {
        // A region is aligned only when its left edge matches the one from construction.
        // TryReadSkipCode checks this flag.
        this.isAligned = this.startLeft == rectangle.Left;
        byte[] buf = ((BitmapScanner)this.GetCursor()).ocv(rectangle);
        this.DecodeRows();
        return buf;
    }

    /// <summary>
    /// Works in three phases. It reads 11 bits repeatedly, skipping one bit each time, until the
    /// next 11 bits peek as zero. It then reads 8 bits repeatedly until a non-zero byte is peeked.
    /// Finally it skips zero bits up to and past the next 1. An error status stops with Success
    /// false and its label in abke. Any other non-Ok status stops quietly with Success still true.
    /// </summary>
    protected static ParseResult ReadRunLength(TiffStripReader reader)
    {
        bool flag = true;
        ParseResult result = default(ParseResult);
        result.Success = true;

        while (true)
        {
            RecoveryInfo exception = reader.ReadBits(11, false);
            if (exception.Handler == DecodeStatus.Error)
            {
                flag = false;
                result.abke = exception.Label;
                result.Success = false;
                break;
            }
            if (exception.Handler != DecodeStatus.Ok)
            {
                flag = false;
                break;
            }
            if (reader.PeekBits(11) == 0)
            {
                break;
            }
            reader.SkipBits(1);
        }
        if (flag)
        {
            while (true)
            {
                RecoveryInfo num = reader.ReadBits(8, false);
                if (num.Handler == DecodeStatus.Error)
                {
                    flag = false;
                    result.abke = num.Label;
                    result.Success = false;
                    break;
                }
                if (num.Handler != DecodeStatus.Ok)
                {
                    flag = false;
                    break;
                }
                if (reader.PeekBits(8) != 0)
                {
                    break;
                }
                reader.SkipBits(8);
            }
            if (flag)
            {
                while (reader.PeekBits(1) == 0)
                {
                    reader.SkipBits(1);
                }
                reader.SkipBits(1);
            }
        }

        return result;
    }

    protected bool TryReadSkipCode()
    {
        bool result = false;
        // Only for an aligned region whose current strip offset equals the cursor's Advance()
        // value. The strip then seeks to the value from a second Advance() call.
        if (this.isAligned && this.abob.GetCurrentStripOffset() == this.GetCursor().Advance())
        {
            int position = this.GetCursor().Advance();
            this.abob.SeekStripOffset(position);
            result = true;
        }
        return result;
    }

    protected abstract void DecodeRows();
}
