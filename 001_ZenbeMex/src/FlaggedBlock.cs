/// <summary>
/// Command that, on Configure, puts the base alpha into its stroke options as the fill alpha, makes
/// them visible and applies the dashed flag from the constructor.
/// </summary>
internal sealed class FlaggedBlock : CommandBase
{
  private readonly bool dashed;

  public FlaggedBlock(float value, IStrokeOptions options, bool dashed)
    : base(value, options)
  {
    this.dashed = dashed;
  }

  public override void Configure()
  {
    this.GetOptions().SetFillAlpha(this.GetAlpha());
    this.GetOptions().SetVisible(true);
    this.GetOptions().SetDashed(this.dashed);
  }
}
