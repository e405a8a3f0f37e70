/// <summary>
/// Holds pixel-source settings as private fields, with defaults of 1728 columns and endOfBlock set
/// to true.
/// </summary>
internal sealed class CaptureSettings : PixelDataSource {
    private bool encodedByteAlign;
    private bool blackIs1;
    private int kParameter;
    private int rows;
    private bool endOfBlock = true;
    private int columns = 1728;
    public CaptureSettings() {
    }
}
