/*
 * Encodes one component's scan. ksh builds a codec over the big-endian stream from the options and
 * options.atui(). It then builds a transform from the stored component index, data and parameter,
 * plus that component's entry in options.atum(), and hands both to codec.kcx.
 */
using System.Collections.Generic;

internal sealed class ImageTagWriter : JpegLsScanEncoderBase {
    private readonly System.Collections.Generic.IList<byte> data;
    private readonly int parameter;
    private readonly JpegLsEncoderOptions options;
    private readonly int componentIndex;
    public ImageTagWriter(int componentIndex, System.Collections.Generic.IList<byte> data, int parameter, JpegLsEncoderOptions options) {
        this.componentIndex = componentIndex;
        this.data = data;
        this.parameter = parameter;
        this.options = options;
    }

    public override void ksh(BigEndianStreamContainer stream) {
        var codec = wtd(stream, options, options.atui());
        var transform = wtd(componentIndex, data, parameter, options, options.atum()[componentIndex]);
        codec.kcx(componentIndex, transform);
    }
}
