/// <summary>
/// Channel writer whose WriteChannel ignores all its arguments and leaves the output buffer
/// untouched.
/// </summary>
[LabelAttribute]
internal sealed class NullChannelWriter : ColorPalette2 {
    public NullChannelWriter() {
    }

    public void WriteChannel(int channel, int[] colors, int colorOffset, int count, byte[] output, int outputOffset, int unused) {
    }
}
