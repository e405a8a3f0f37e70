/// <summary>
/// Reports the same kind for every index and resolves to a ChangeList that maps each of the 256
/// byte values to CharsetMap.GetCodePage of that value. Apply does nothing and GetCount is 0;
/// IsBinary accepts only 0 and 1.
/// </summary>
internal sealed class FixedIndexMap : FactoryBase
{
   private readonly int kind;

   public FixedIndexMap(int kind)
   {
      this.kind = kind;
   }

   public static bool IsBinary(int value)
   {
      return (value == 0) || (value == 1);
   }

   public override int GetKind(int index)
   {
      return kind;
   }

   public override void Apply(AttributeSet2 attributes)
   {
   }

   public override ChangeList Resolve(DecodeOptions options)
   {
      var map = new ChangeList();

      for (int i = 0; i < 256; i++)
      {
         map.Set(i, CharsetMap.GetCodePage(i));
      }
      return map;
   }

   [System.Runtime.CompilerServices.SpecialName]
   public override int GetCount()
   { return 0; }
}
