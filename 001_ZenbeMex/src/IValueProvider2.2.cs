/*
 * Returns its value as an object through Unbox for callers.
 */
#nullable disable
internal interface IValueProvider2
{
  object Unbox();
}
