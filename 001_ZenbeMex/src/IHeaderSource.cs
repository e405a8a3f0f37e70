/*
 * Returns a HeaderPart and a ByteStreamBase2 through two getters.
 */
#nullable disable
internal interface IHeaderSource
{
  HeaderPart GetFirst();

  ByteStreamBase2 GetSecond();
}
