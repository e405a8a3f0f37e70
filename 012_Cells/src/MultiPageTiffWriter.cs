/*
 * Turns a series of bitmaps into one multi-frame image through GDI+. Initialize builds shared
 * encoder parameters: a save flag, a compression setting and, when set, a colour depth. It also
 * looks up the image codec. The first WriteBitmap saves a frame to the output stream, and later
 * calls append pages to that first frame with SaveAdd. Flush closes a file that holds more than
 * one frame. Each stage rewrites slot 0 of the shared parameters with its own save-flag value: 18
 * is MultiFrame, 23 is FrameDimensionPage and 20 is Flush.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class MultiPageTiffWriter : BaseEncoder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Bitmap firstFrame;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Encoder saveFlagEncoder = Encoder.SaveFlag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int frameCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImageCodecInfo tiffCodec;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EncoderParameters encoderParameters;

    internal MultiPageTiffWriter(RenderOptions5 options, int value, bool flag, Stream stream) : base(options, value, flag, stream)
    {
        this.Initialize();
    }

    internal override void WriteBitmap(Bitmap bitmap)
    {
        if (this.frameCount == 0)
        {
            this.firstFrame = this.ConvertFrame(bitmap);
            this.firstFrame.Save(this.Output, this.tiffCodec, this.encoderParameters);
        }
        else if (!DiagnosticsHelper.IsSuppressed())
        {
            this.encoderParameters.Param[0] = new EncoderParameter(this.saveFlagEncoder, 0x17L);
            Bitmap image = this.ConvertFrame(bitmap);
            this.firstFrame.SaveAdd(image, this.encoderParameters);
            // Appended frames are disposed once SaveAdd returns, while only the first frame is
            // kept.
            image.Dispose();
            image = null;
        }
        this.frameCount++;
    }

    internal override void Flush()
    {
        // A single frame needs no flush; with two or more frames the file is finished by a SaveAdd
        // call with the Flush flag.
        if ((this.firstFrame != null) && (this.frameCount > 1))
        {
            if (!DiagnosticsHelper.IsSuppressed())
            {
                this.encoderParameters.Param[0] = new EncoderParameter(this.saveFlagEncoder, 20L);
                this.firstFrame.SaveAdd(this.encoderParameters);
            }
        }
    }

    [SpecialName]
    internal override bool IsDone()
    {
        // Reports true once the first frame has been saved, whatever number of frames has been
        // appended after it.
        return (this.firstFrame != null);
    }

    public override void Dispose()
    {
        if (this.firstFrame != null)
        {
            this.firstFrame.Dispose();
            this.firstFrame = null;
        }
        // Assumes Initialize has run, since the constructor always calls it before the object is
        // handed out.
        this.encoderParameters.Dispose();
    }

    private void Initialize()
    {
        EncoderValue compression;
        switch (this.Options.GetCompression())
        {
            case CompressionKind.None:
                compression = EncoderValue.CompressionNone;
                break;
            case CompressionKind.Rle:
                compression = EncoderValue.CompressionRle;
                break;
            // Any compression value not listed falls through to LZW.
            default:
            case CompressionKind.Lzw:
                compression = EncoderValue.CompressionLZW;
                break;
            case CompressionKind.Ccitt3:
                compression = EncoderValue.CompressionCCITT3;
                break;
            case CompressionKind.Ccitt4:
                compression = EncoderValue.CompressionCCITT4;
                break;
        }
        // The colour-depth parameter is left out when the depth is 0 or IsFinal is true, which is
        // why the array holds 2 slots instead of 3.
        if ((this.Options.GetColorDepth() == 0) || this.IsFinal())
        {
            this.encoderParameters = new EncoderParameters(2);
        }
        else
        {
            this.encoderParameters = new EncoderParameters(3);
            this.encoderParameters.Param[2] = new EncoderParameter(Encoder.ColorDepth, (long) this.Options.GetColorDepth());
        }
        this.encoderParameters.Param[0] = new EncoderParameter(this.saveFlagEncoder, 0x12L);
        this.encoderParameters.Param[1] = new EncoderParameter(Encoder.Compression, (long) compression);
        this.firstFrame = null;
        this.frameCount = 0;
        ImageCodecInfo[] infoArray = ImageCodecInfo.GetImageEncoders();
        // Every encoder in the list is examined; if nothing matches, tiffCodec stays
        // null.
        for (int i = 0; i < infoArray.Length; i++)
        {
            // The description is upper-cased before it is compared, and a later match replaces an
            // earlier one.
            if (infoArray[i].FormatDescription.ToUpper().Equals(StringPool.Lookup(-187711403)))
            {
                this.tiffCodec = infoArray[i];
            }
        }
    }

    private Bitmap ConvertFrame(Bitmap bitmap)
    {
        // When IsFinal is false the bitmap is returned unchanged; otherwise _isWhiteToBlack picks
        // a dithering method, 0 passes the bitmap through, and any other value throws.
        if (this.IsFinal())
        {
            Bitmap image;
            if (base._isWhiteToBlack == 2)
            {
                image = ImageDithering.DitherBitmap(bitmap);
                // The source bitmap is disposed after dithering, so the caller must use only the
                // returned image.
                bitmap.Dispose();
            }
            else if (base._isWhiteToBlack == 1)
            {
                image = ImageDithering.DitherToBitmap(bitmap);
                bitmap.Dispose();
            }
            else
            {
                if (base._isWhiteToBlack != 0)
                {
                    throw new ArgumentException(StringPool.Lookup(-187711394) + base._isWhiteToBlack);
                }
                image = bitmap;
            }
            return image;
        }
        return bitmap;
    }
}
