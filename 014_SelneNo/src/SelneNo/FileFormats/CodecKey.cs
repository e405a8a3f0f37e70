/*
 * Identifies a codec by the combination of colour mode, compression method and bit depth, so two
 * keys built from the same three values count as equal. The fields are set once in the
 * constructor, and equality, hashing and text output all read the same three fields.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

namespace SelneNo.FileFormats
{
    namespace Psd
    {
        internal sealed class CodecKey
        {
            private readonly ColorModes colorMode;
            private readonly CompressionMethod compressionMethod;
            private readonly int depth;

            public CodecKey(ColorModes colorMode, CompressionMethod compressionMethod, int depth)
            {
                this.colorMode = colorMode;
                this.compressionMethod = compressionMethod;
                this.depth = depth;
            }

            public ColorModes GetColorMode()
            {
                return colorMode;
            }

            public CompressionMethod GetCompressionMethod()
            {
                return compressionMethod;
            }

            public int GetDepth()
            {
                return depth;
            }

            /// <summary>
            /// Reference-equal operands, including two nulls, are equal at once; otherwise both
            /// must be non-null and match on all three fields, so exactly one null gives false.
            /// </summary>
            public static bool operator == (CodecKey left, CodecKey right)
            {
                if (object.ReferenceEquals(left, right))
                {
                    return true;
                }
                else if (!object.ReferenceEquals(left, null) && !object.ReferenceEquals(right, null))
                {
                    return left.colorMode == right.colorMode && left.compressionMethod == right.compressionMethod && left.depth == right.depth;
                }
                else
                {
                    return object.ReferenceEquals(left, null) && object.ReferenceEquals(right, null);
                }
            }

            public static bool operator != (CodecKey left, CodecKey right)
            {
                return !(left == right);
            }

            public override bool Equals(object obj)
            {
                var other = (obj as CodecKey);
                var result = false;
                // The overloaded != is used here, and its null checks go by reference only, so
                // comparing against null does not call back into Equals.
                if (other != default(CodecKey))
                {
                    result = other.colorMode == this.colorMode && other.compressionMethod == this.compressionMethod && other.depth == this.depth;
                }
                return result;
            }

            public override int GetHashCode()
            {
                // The hash packs compression into bits 0 to 1, colour mode into bits 2 to 5 and
                // depth from bit 6 up; for example compression 1, colour mode 3 and depth 8 give 1
                // | 12 | 512 = 525. Values wider than their masks can make distinct keys share a
                // hash, and Equals still tells them apart.
                var compressionBits = (ushort)((ushort)((short)this.compressionMethod) & (ushort)0x3);
                var colorModeBits = (ushort)((ushort)((short)this.colorMode) & (ushort)0xf);
                return compressionBits | (colorModeBits << 2) | (this.depth << 6);
            }

            public override string ToString()
            {
                // Doubled braces print as literal braces, so a depth of 8 shows as {mode, method,
                // 8}.
                return string.Format("{{{0}, {1}, {2}}}", this.colorMode, this.compressionMethod, this.depth);
            }
        }
    }
}
