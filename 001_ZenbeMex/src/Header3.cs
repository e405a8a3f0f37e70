/// <summary>
/// Immutable flag whose ToString returns one of two lookup strings, chosen by whether the flag is
/// enabled.
/// </summary>
internal sealed class Header3
{
   private readonly bool enabled;

   internal Header3(bool enabled)
   {
      this.enabled = enabled;
   }

   internal bool IsEnabled()
   {
      return enabled;
   }

   public override string ToString()
   {
      return IsEnabled() ? StringTable2.Lookup(-2076802060) : StringTable2.Lookup(-2076429496);
   }
}
