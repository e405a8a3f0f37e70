/*
 * Chunk encoder whose target is a single RasterOperation2, built around this host at construction.
 */
#nullable disable

internal sealed class ObjectHost : ChunkEncoderBase
{
  private readonly RecordHandlerBase2 target;

  public ObjectHost() => this.target = new RasterOperation2(this);

  public override RecordHandlerBase2 GetTarget() => this.target;
}
