/*
 * Cipher info source that also exposes its children as IIntArrays.
 */
#nullable disable
internal interface ICompositeSource : ICipherInfoExt, ICipherInfo
{
  IIntArrays GetChildren();
}
