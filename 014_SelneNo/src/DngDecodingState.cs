/*
 * Acts as a mutable holder for values used while decoding a DNG image: the black and white level
 * arrays, four two-dimensional matrices, the image parameters, a TableHeader, a FileHeader and a
 * DecodeState. Every setter stores the reference it is given without copying or validation, and
 * every getter returns that same reference. A caller that changes an array it got from a getter
 * therefore changes the state seen by everyone else. Each field stays null until its setter runs.
 */
using SelneNo.FileFormats.Dng.Decoder;

internal sealed class DngDecodingState
{
    /// <summary>
    /// One level value per array entry. The code sets no relation between the length of this array
    /// and the length of whiteLevels.
    /// </summary>
    private ushort[] blackLevels;

    private ushort[] whiteLevels;

    /// <summary>
    /// Two-dimensional; the dimensions come from whoever calls the setter.
    /// </summary>
    private ushort[,] colorMatrix;

    private ushort[,] forwardMatrix;

    private ushort[,] cameraCalibration;

    private ushort[,] analogBalance;

    private ImageParameters imageParameters;

    private TableHeader tagSet;

    /// <summary>
    /// The field is named frameInfo but holds a FileHeader. The getter and setter keep that same
    /// type.
    /// </summary>
    private FileHeader frameInfo;

    private DecodeState stripInfo;

    public DngDecodingState() {
    }

    public ushort[] GetBlackLevels() { return blackLevels; }

    public void SetBlackLevels(ushort[] ushortArray) {
        this.blackLevels = ushortArray;
    }

    public ushort[] GetWhiteLevels() { return whiteLevels; }

    public void SetWhiteLevels(ushort[] ushortArray) {
        this.whiteLevels = ushortArray;
    }

    public ushort[,] GetColorMatrix() { return colorMatrix; }

    public void SetColorMatrix(ushort[,] wArrArrField) {
        this.colorMatrix = wArrArrField;
    }

    public ushort[,] GetForwardMatrix() { return forwardMatrix; }

    public void SetForwardMatrix(ushort[,] wArrArrField) {
        this.forwardMatrix = wArrArrField;
    }

    public ushort[,] GetCameraCalibration() { return cameraCalibration; }

    public void SetCameraCalibration(ushort[,] wArrArrField) {
        this.cameraCalibration = wArrArrField;
    }

    public ushort[,] GetAnalogBalance() { return analogBalance; }

    public void SetAnalogBalance(ushort[,] wArrArrField) {
        this.analogBalance = wArrArrField;
    }

    public ImageParameters GetImageParameters() { return imageParameters; }

    public void SetImageParameters(ImageParameters imageParameters) {
        this.imageParameters = imageParameters;
    }

    public TableHeader GetTagSet() { return tagSet; }

    public void SetTagSet(TableHeader tagSet) {
        this.tagSet = tagSet;
    }

    public FileHeader GetFrameInfo() { return frameInfo; }

    public void SetFrameInfo(FileHeader frameInfo) {
        this.frameInfo = frameInfo;
    }

    public DecodeState GetStripInfo() { return stripInfo; }

    public void SetStripInfo(DecodeState stripInfo) {
        this.stripInfo = stripInfo;
    }
}
