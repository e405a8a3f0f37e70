/*
 * An immutable key that combines color mode, compression and bit depth, compared by value so that
 * equal combinations match. This lets it serve as a dictionary or set key.
 */
using Aspose.PSD.FileFormats.Psd;

internal sealed class ImageFormatKey
{
    private readonly ColorModes colorMode;

    private readonly CompressionMethod compression;

    private readonly int bitDepth;

    public ImageFormatKey(ColorModes colorMode, CompressionMethod compression, int bitDepth)
    {
        this.colorMode = colorMode;
        this.compression = compression;
        this.bitDepth = bitDepth;
    }

    public ColorModes GetColorMode()
    {
        return this.colorMode;
    }

    public CompressionMethod GetCompression()
    {
        return this.compression;
    }

    public int GetBitDepth()
    {
        return this.bitDepth;
    }

    public static bool operator ==(ImageFormatKey left, ImageFormatKey right)
    {
        bool result;
        // The same reference or two nulls give true. Exactly one null gives false. Otherwise all
        // three fields must match.
        if (ReferenceEquals(left, right))
        {
            result = true;
        }
        else if ((object)left != null && (object)right != null)
        {
            result = (left.colorMode == right.colorMode && left.compression == right.compression && left.bitDepth == right.bitDepth);
        }
        else
        {
            result = ((object)left == null && (object)right == null);
        }

        return result;
    }

    public static bool operator !=(ImageFormatKey left, ImageFormatKey right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        ImageFormatKey other = obj as ImageFormatKey;
        bool result = false;
        if (other != null)
        {
            result = ((other.colorMode == this.colorMode && other.compression == this.compression) && other.bitDepth == this.bitDepth);
        }

        return result;
    }

    public override int GetHashCode()
    {
        // The hash packs the low 2 bits of compression, then the low 4 bits of color mode shifted
        // left 2, then bit depth shifted left 6. For example, compression 1, mode 3 and depth 8
        // give 1 | 12 | 512 = 525. Because of the masking, different keys can collide, but equal
        // keys always hash alike.
        ushort compressionBits = (ushort)((ushort)((short)this.compression) & 3);
        ushort colorModeBits = (ushort)((ushort)((short)this.colorMode) & 15);
        return (int)compressionBits | (int)colorModeBits << 2 | this.bitDepth << 6;
    }

    public override string ToString()
    {
        return string.Format(StringTable.DecodeString(2109643100), this.colorMode, this.compression, this.bitDepth);
    }
}
