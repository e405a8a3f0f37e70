/// <summary>
/// Holds an integer Index; GetKind returns the default TokenKind2 value.
/// </summary>
internal sealed class IndexedItem : TypedValueBase
{
   internal int Index;

   internal IndexedItem(int a)
   {
      this.Index = a;
   }

   internal override TokenKind2 GetKind()
   {
      return default(TokenKind2);
   }
}
