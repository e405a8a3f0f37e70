/// <summary>
/// Holds two optional doubles in object fields, where null means unset. Each getter returns 0.0
/// when its value was never set, so only HasPrimary or HasSecondary tells an unset value from a
/// stored zero.
/// </summary>
internal sealed class DualValue
{
   private object primary;
   private object secondary;


   internal double GetPrimary()
   {
      if (!HasPrimary())
         return 0.0;

      return (double) primary;
   }

   internal void SetPrimary(double value)
   {
      primary = value;
   }


   internal double GetSecondary()
   {
      if (!HasSecondary())
         return 0.0;

      return (double) secondary;
   }

   internal void SetSecondary(double value)
   {
      secondary = value;
   }

   internal bool HasPrimary()
   {
      return primary != null;
   }


   internal bool HasSecondary()
   {
      return secondary != null;
   }
}
