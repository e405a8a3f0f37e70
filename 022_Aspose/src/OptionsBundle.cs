/// <summary>
/// Groups a ChannelOptions, a DitherOptions and a ReadBlockCallback behind get/set pairs so they
/// travel as one object; nothing is checked, and each stays null until set.
/// </summary>
internal sealed class OptionsBundle
  { 
   private ChannelOptions primaryOptions;
   private DitherOptions secondaryOptions;
   private ReadBlockCallback fallbackOptions;
   public OptionsBundle() { }
   public ChannelOptions GetPrimaryOptions() {  return  primaryOptions;}
   public void SetPrimaryOptions(ChannelOptions value){  primaryOptions=value;}
   public DitherOptions GetSecondaryOptions() {  return  secondaryOptions;}
   public void SetSecondaryOptions(DitherOptions value){  secondaryOptions=value;}
   public ReadBlockCallback GetFallbackOptions() {  return  fallbackOptions;}
   public void SetFallbackOptions(ReadBlockCallback value){  fallbackOptions=value;}
}
