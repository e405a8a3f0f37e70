/// <summary>
/// Gathers small helpers that share no state with one another. They cover single-pixel convolution
/// and channel blending, image loading for BigTIFF and WMF along with a WMF record check,
/// reflection-based member access for Json.NET serialization, LZH compression wrappers and
/// per-platform font directories. Most of them check their input, raise a specific exception type
/// when the check fails, and otherwise hand the work to a base class, codec or library call. None
/// of them needs its members called in a particular order.
/// </summary>
internal sealed class PlaceholderSubtype : AngleEllipseXmlReader {
    public PlaceholderSubtype() {
    }
}
internal sealed class WmfObjectValidator : WmfObjectHandler {
    public WmfObjectValidator() {
    }
    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool flag, IBorderSettings settings) {
        // Any object that is not a WmfEscape throws ArgumentException, with a message that names
        // this handler's type and the object's type. Escape records pass with no further action.
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfEscape)) {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }
    }
}
[ByteValue((byte)1)]
[DataTag((byte)0)]
internal sealed class MemberValueAccessor : IValueAccessor {
    private readonly System.Reflection.MemberInfo memberInfo;
    public MemberValueAccessor(System.Reflection.MemberInfo memberInfo) {
        ArgumentGuard.RequireNotNull(memberInfo, StringTable.GetString(1523566226));
        this.memberInfo = memberInfo;
    }
    /// <summary>
    /// Any exception from the reflection call is rethrown as JsonSerializationException. The
    /// message carries the member name and the target's type, and the original exception is kept as
    /// the inner exception.
    /// </summary>
    public void SetValue(object target, [DataTag((byte)2)] object value) {
        try {
            TypeHelper.SetMemberValue(memberInfo, target, value);
        } catch (System.Exception ex) {
            throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format(StringTable.GetString(1523566221), System.Globalization.CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
        }
    }
    [return: DataTag((byte)2)]
    public object GetValue(object target) {
        try {
            System.Reflection.PropertyInfo property = memberInfo as System.Reflection.PropertyInfo;
            // The by-ref check sits inside the try, so its InvalidOperationException also reaches
            // callers wrapped as JsonSerializationException.
            if (property != null && property.PropertyType.IsByRef) {
                throw new System.InvalidOperationException(StringHelper.Format(StringTable.GetString(1523574744), System.Globalization.CultureInfo.InvariantCulture, property));
            }
            return TypeHelper.GetMemberValue(memberInfo, target);
        } catch (System.Exception ex) {
            throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format(StringTable.GetString(1523564880), System.Globalization.CultureInfo.InvariantCulture, memberInfo.Name, target.GetType()), ex);
        }
    }
}
internal sealed class ImageResampler {
    public ImageResampler() {
    }
    /// <summary>
    /// Clamps to the range 0 through size - 1: with size 10, -3 gives 0 and 12 gives 9. A size of 0
    /// would give -1.
    /// </summary>
    private static int Clamp(int value, int size) {
        value = System.Math.Max(value, 0);
        return System.Math.Min(value, size - 1);
    }
    /// <summary>
    /// Computes one destination pixel at (x, y) by summing kernel-weighted source samples. Each
    /// pixel is four ints, stride counts ints per row, and the kernel is stored row by row as
    /// kernelWidth × kernelHeight weights. channelOrder maps summed channels 0..3 to pixel offsets
    /// 2, 1, 0 and 3.
    /// </summary>
    internal static void ApplyResampleKernel(int[] source, int[] destination, int width, int height, int stride, int x, int y, int edgeMode, float[] kernel, float divisor, float bias, bool preserveAlpha, int kernelWidth, int kernelHeight, int targetX, int targetY) {
        int channel, ky, kx, outChannel;
        float[] sums = new float[4];
        int[] channelOrder = new int[]{2, 1, 0, 3};
        int sourceY, sourceX;
        int channelCount = preserveAlpha ? 3 : 4;
        for (ky = 0; ky < kernelHeight; ky++) {
            // targetX and targetY shift the kernel so that its anchor lands on (x, y); for
            // example, y = 5, targetY = 1 and ky = 0 read source row 4.
            sourceY = y + ky - targetY;
            bool outsideY = sourceY < 0 || !(sourceY < height);
            for (kx = 0; kx < kernelWidth; kx++) {
                sourceX = x + kx - targetX;
                bool outsideX = sourceX < 0 || !(sourceX < width);
                for (channel = 0; channel < channelCount; channel++) {
                    // Edge mode 0 clamps to the nearest edge pixel; mode 1 wraps around to the
                    // opposite edge; other modes skip out-of-range samples.
                    if (outsideY | outsideX) {
                        if (edgeMode == 0) {
                            sums[channel] += source[Clamp(sourceY, height) * stride + Clamp(sourceX, width) * 4 + channelOrder[channel]] * kernel[kernelWidth * ky + kx];
                        } else if (edgeMode == 1) {
                            // Adding height or width before the second modulo turns negative
                            // remainders into valid positions: sourceX = -1 with width 10 gives
                            // -1, then 9.
                            sums[channel] += source[((sourceY % height) + height) % height * stride + ((sourceX % width) + width) % width * 4 + channelOrder[channel]] * kernel[kernelWidth * ky + kx];
                        }
                    } else {
                        sums[channel] += source[sourceY * stride + 4 * sourceX + channelOrder[channel]] * kernel[kernelWidth * ky + kx];
                    }
                }
            }
        }
        for (outChannel = 0; outChannel < channelCount; outChannel++) {
            // The result is clamped to 0..255; for example a sum of 300 with divisor 1 and bias 0
            // gives 300, which clamps to 255.
            destination[y * stride + 4 * x + channelOrder[outChannel]] = Clamp((int)(sums[outChannel] / divisor + bias), 256);
        }
        if (preserveAlpha) {
            // With preserveAlpha, only offsets 2, 1 and 0 are convolved, and the alpha at offset 3
            // is copied unchanged from the same source pixel.
            destination[y * stride + 4 * x + 3] = source[y * stride + 4 * x + 3];
        }
    }
}
internal sealed class ScreenBlendOperator : AlphaBlender {
    public ScreenBlendOperator() : base(BlendMode.Exclusion) {
    }
    public override byte BlendChannel(byte background, byte foreground, byte opacity, byte foregroundAlpha, byte backgroundAlpha) {
        // The shift by 7 gives 2·b·f/256 rounded down, and the byte cast keeps the low eight bits.
        // For example, background 200 and foreground 100 give 300 - 156 = 144, while 255 and 255
        // give 510 - 508 = 2. LerpChannel then mixes the background with this result according to
        // opacity.
        byte blended = (byte)(background + foreground - (background * foreground >> 7));
        return LerpChannel(background, blended, opacity);
    }
}
internal sealed class ByteCodec {
    public ByteCodec() {
    }
    /// <summary>
    /// Null input throws ArgumentNullException before any decoder exists; each call creates a new
    /// decoder.
    /// </summary>
    public static byte[] Inflate(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523051656));
        }
        LzhDecoder decoder = new LzhDecoder();
        return decoder.Decompress(data);
    }
    public static byte[] Deflate(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523052413));
        }
        LzhEncoder encoder = new LzhEncoder();
        return encoder.Compress(data);
    }
    public static byte[] Deflate(byte[] data, int level) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1523052390));
        }
        // Only levels below 1 are rejected here; any upper limit is left to LzhEncoder.
        if (level < 1) {
            throw new System.ArgumentException(StringTable.GetString(1523052395), StringTable.GetString(1523052348));
        }
        LzhEncoder encoder = new LzhEncoder(level);
        return encoder.Compress(data);
    }
}
internal sealed class FontDirectoryProvider : INameSource {
    public FontDirectoryProvider() {
    }
    private static readonly string[] KnownDirectories = new string[]{StringTable.GetString(1523532170), StringTable.GetString(1523531875), StringTable.GetString(1523531856), StringTable.GetString(1523531831)};
    /// <summary>
    /// Windows yields the single installation path from PlatformHelper. macOS yields a fixed list,
    /// one entry of which lies under the user's Personal folder, returned without checking that the
    /// folders exist. Unix yields only those KnownDirectories that exist on disk, which may be
    /// none. Any other platform throws InvalidOperationException.
    /// </summary>
    public string[] GetNames() {
        switch (PlatformHelper.GetPlatformKind()) {
        case PlatformKind.Windows:
            return new string[]{PlatformHelper.GetInstallPath()};
        case PlatformKind.MacOS:
            return new string[]{StringTable.GetString(1523531796), System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + StringTable.GetString(1523531779), StringTable.GetString(1523532025), StringTable.GetString(1523531999), StringTable.GetString(1523531954)};
        case PlatformKind.Unix:
            System.Collections.Generic.List<string> existing = new System.Collections.Generic.List<string>();
            foreach (string directory in KnownDirectories) {
                if (System.IO.Directory.Exists(directory)) {
                    existing.Add(directory);
                }
            }
            return existing.ToArray();
        default:
            throw new System.InvalidOperationException(StringTable.GetString(1523531926));
        }
    }
    /// <summary>
    /// Returns a fixed name from StringTable on every platform.
    /// </summary>
    public string GetDefaultName() {
        return StringTable.GetString(1522890052);
    }
}
internal sealed class BigTiffLoader : TiffLoader {
    public BigTiffLoader() {
    }
    /// <summary>
    /// The header is read first so that the stream reader is created with the file's byte order;
    /// this loader always passes true as the third argument.
    /// </summary>
    protected override SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader CreateStreamReader(SelneNo.StreamContainer stream) {
        TiffHeader2 header = TiffHeaderCodec.ReadHeader(stream);
        return SelneNo.FileFormats.Tiff.FileManagement.TiffStreamFactory.GetTiffReader(stream, header.GetByteOrder(), true);
    }
    protected override SelneNo.Image CreateImage(SelneNo.FileFormats.Tiff.TiffFrame[] frames) {
        return new SelneNo.FileFormats.BigTiff.BigTiffImage(frames);
    }
    protected override SelneNo.ImageOptions.TiffOptions CreateOptions(SelneNo.FileFormats.Tiff.TiffDataType[] tags) {
        return new SelneNo.ImageOptions.BigTiffOptions(tags);
    }
}
internal sealed class WmfImageLoader : SelneNo.IImageLoader {
    public WmfImageLoader() {
    }
    public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        SelneNo.FileFormats.Wmf.WmfImage image;
        lock (stream.SyncRoot) {
            // The read happens under the container's SyncRoot, so concurrent loads on the same
            // container do not interleave. Loader settings are applied after the lock is released,
            // and only when both the options and their settings are non-null.
            image = (SelneNo.FileFormats.Wmf.WmfImage)(object)new WmfLoader(stream.Stream).Read();
        }
        if (loadOptions != null && loadOptions.LoaderSettings != null) {
            image.ApplyLoaderSettings(loadOptions.LoaderSettings);
        }
        return image;
    }
}
