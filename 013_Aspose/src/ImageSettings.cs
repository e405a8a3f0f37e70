internal sealed partial class ImageSettings : JpegEncodingOptions {
  public ImageSettings() {
  }
  public ImageSettings(JpegEncodingOptions other) : base(other) {
  }
  /// <summary>
  /// These accessors store and return the given array and ink set directly, without copying or
  /// validating them.
  /// </summary>
  public SubsamplingInfo[] GetSamples() { return samples; }

  public void SetSamples(SubsamplingInfo[] value) { samples = value; }

  public InkSet GetInkSet() { return this.inkSet; }

  public void SetInkSet(InkSet value) { this.inkSet = value; }

}
