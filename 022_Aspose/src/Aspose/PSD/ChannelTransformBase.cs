/*
 * Abstract transform that maps one positioned element and a float amount to an array of elements,
 * with header context kept for subclasses.
 */
namespace Aspose.PSD
{
  internal abstract class ChannelTransformBase
  {
    protected HeaderHolder context;

    public abstract PositionedElement[] Apply(float amount, PositionedElement element);

    protected ChannelTransformBase(HeaderHolder header) => this.context = header;
  }
}
