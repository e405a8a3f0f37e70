/// <summary>
/// Caches the RelativePoint from eprf().bzvu() when Initialize runs; GetCachedValue returns the
/// field's default value until then.
/// </summary>
internal sealed class ValueHolder5 : RecordBase3
{
   private RelativePoint value;

   public ValueHolder5()
   {
   }

   protected override void Initialize()
   {
      SetCachedValue(eprf().bzvu());
   }

   public RelativePoint GetCachedValue()
   {
      return value;
   }

   private void SetCachedValue(RelativePoint point)
   {
      value = point;
   }
}
