/*
 * Abstract base for JPEG stages: it keeps the constructor's ColorFactory for subclasses, which
 * report a state value and process blocks.
 */
using SelneNo;

internal abstract class JpegStageBase {
    protected readonly ColorFactory decoderOptions;
    public abstract uint GetStateValue();
    public abstract void ProcessBlock(StreamDataWriter writer);
    protected JpegStageBase(ColorFactory options) {
        decoderOptions = options;
    }
}
