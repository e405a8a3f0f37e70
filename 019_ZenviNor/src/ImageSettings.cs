/*
 * Holds a color type, a palette kind, a gamma value and a transform; the setters store values
 * without checks, and fields keep their defaults until set.
 */
#nullable disable
internal sealed class ImageSettings : ArrayHolderBase
{
  private RecordKind colorType;
  private RecordKind4 palette;
  private float gamma;
  private LineProperties transform;

  public RecordKind GetColorType() => this.colorType;

  public void SetColorType(RecordKind value) => this.colorType = value;

  public RecordKind4 GetPalette() => this.palette;

  public void SetPalette(RecordKind4 value) => this.palette = value;

  public float GetGamma() => this.gamma;

  public void SetGamma(float value) => this.gamma = value;

  public LineProperties GetTransform() => this.transform;

  public void SetTransform(LineProperties value) => this.transform = value;
}
