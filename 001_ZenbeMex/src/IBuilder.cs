/*
 * Renders a Drawable shape from a BuildInput.
 */
#nullable disable
internal interface IBuilder
{
  Drawable RenderShape(BuildInput input);
}
