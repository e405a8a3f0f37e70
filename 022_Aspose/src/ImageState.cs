/// <summary>
/// Mutable bag of state: unsigned counters, two flags and several arrays, each read and replaced
/// through a getter and setter pair with no checks. Getters return the stored array references, so
/// callers that write into Samples, Weights or Tiles change this object's state directly. After
/// construction only the sample, weight and tile arrays exist; every other array stays null and
/// every number zero until set.
/// </summary>
internal sealed class ImageState {
private uint version;
private ColorPalette header;
private uint channels;
private uint depth;
private uint mode;
private float[] samples;
private uint pitch;
private ImageHeader3[] tiles;
private float[] weights;
private ArithmeticDecoderState[] palettes;
private uint offset;
private byte[] data;
private uint length;
private double[] coefficients;
private float[] gains;
private TiffLoadState[] masks;
private uint stride;
private uint origin;
private MetadataBlock[] entries;
private uint index;
private uint limit;
private bool isEnabled;
private bool isVisible;

public ImageState() {
// Samples and Weights start with 100 entries each, all zero.
this.Samples(new float[100]);
this.Weights(new float[100]);
this.Tiles(new ImageHeader3[32]);
// Each of the 32 tile slots gets its own ImageHeader3, so callers can index any slot without a
// null check.
for (int i = 0; i < this.Tiles().Length; i++) {
this.Tiles()[i] = new ImageHeader3();
}
}

public uint Version() {
return this.version;
}

public void Version(uint value) {
this.version = value;
}

public ColorPalette Header() {
return this.header;
}

public void Header(ColorPalette value) {
this.header = value;
}

public uint Channels() {
return this.channels;
}

public void Channels(uint value) {
this.channels = value;
}

public uint Depth() {
return this.depth;
}

public void Depth(uint value) {
this.depth = value;
}

public uint Mode() {
return this.mode;
}

public void Mode(uint value) {
this.mode = value;
}

public float[] Samples() {
return this.samples;
}

/// <summary>
/// Replacing Samples or Weights can change their length; nothing here holds them to 100.
/// </summary>
public void Samples(float[] value) {
this.samples = value;
}

public uint Pitch() {
return this.pitch;
}

public void Pitch(uint value) {
this.pitch = value;
}

public ImageHeader3[] Tiles() {
return this.tiles;
}

/// <summary>
/// Replacing the array drops the 32 prefilled headers; the new array's slots are used as given,
/// null or not.
/// </summary>
public void Tiles(ImageHeader3[] value) {
this.tiles = value;
}

public float[] Weights() {
return this.weights;
}

public void Weights(float[] value) {
this.weights = value;
}

public ArithmeticDecoderState[] Palettes() {
return this.palettes;
}

public void Palettes(ArithmeticDecoderState[] value) {
this.palettes = value;
}

public uint Offset() {
return this.offset;
}

public void Offset(uint value) {
this.offset = value;
}

public byte[] Data() {
return this.data;
}

public void Data(byte[] value) {
this.data = value;
}

public uint Length() {
return this.length;
}

public void Length(uint value) {
this.length = value;
}

public double[] Coefficients() {
return this.coefficients;
}

public void Coefficients(double[] value) {
this.coefficients = value;
}

public float[] Gains() {
return this.gains;
}

public void Gains(float[] value) {
this.gains = value;
}

public TiffLoadState[] Masks() {
return this.masks;
}

public void Masks(TiffLoadState[] value) {
this.masks = value;
}

public uint Stride() {
return this.stride;
}

public void Stride(uint value) {
this.stride = value;
}

public uint Origin() {
return this.origin;
}

public void Origin(uint value) {
this.origin = value;
}

public MetadataBlock[] Entries() {
return this.entries;
}

public void Entries(MetadataBlock[] value) {
this.entries = value;
}

public uint Index() {
return this.index;
}

public void Index(uint value) {
this.index = value;
}

public uint Limit() {
return this.limit;
}

public void Limit(uint value) {
this.limit = value;
}

public bool IsEnabled() {
return this.isEnabled;
}

public void IsEnabled(bool value) {
this.isEnabled = value;
}

public bool IsVisible() {
return this.isVisible;
}

public void IsVisible(bool value) {
this.isVisible = value;
}
}
