/*
 * A HandleObject2 subtype whose GetKind always reports 112.
 */
namespace ZenviNor.Internal
{
  internal sealed class ByteTagSource : HandleObject2
  {
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() => (byte) 112;
  }
}
