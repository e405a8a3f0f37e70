/*
 * Builds border and block style objects from the style source it wraps. Each side, corner and
 * border-image method hands the same GetSource() result to a different Create call. The spacing
 * pair instead reads a single property value.
 */
#nullable disable
internal sealed partial class BlockSourceFactory : StyleSourceBase
{
  internal static BlockSourceFactory Wrap(ColorResolverBase a) => new BlockSourceFactory(a);

  /// <summary>
  /// The four mode methods map in clockwise order to Top, Right, Bottom and Left, in the order
  /// None, One, Two, Three.
  /// </summary>
  public BorderSideStyle CreateNoneMode() => BorderSideStyle.Create(this.GetSource(), BorderSideStyle.BorderSide.Top);

  public BorderSideStyle CreateOneMode() => BorderSideStyle.Create(this.GetSource(), BorderSideStyle.BorderSide.Right);

  public BorderSideStyle CreateTwoMode() => BorderSideStyle.Create(this.GetSource(), BorderSideStyle.BorderSide.Bottom);

  public BorderSideStyle CreateThreeMode() => BorderSideStyle.Create(this.GetSource(), BorderSideStyle.BorderSide.Left);

  /// <summary>
  /// Only the BorderSpacing value is passed in, not the whole source.
  /// </summary>
  public ChannelPair CreateLength() => ChannelPair.Create(this.GetValue(CssProperty.BorderSpacing));

  public BorderRadiusCorners CreateTransform() => BorderRadiusCorners.Create(this.GetSource());

  public BorderImageStyle CreateResizer() => BorderImageStyle.Create(this.GetSource());
}
