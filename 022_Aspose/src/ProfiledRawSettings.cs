/// <summary>
/// RawDataSettings that also carry a ScanlineReader, held behind internal accessors.
/// </summary>
internal sealed class ProfiledRawSettings : Aspose.PSD.RawDataSettings
 {
private ScanlineReader colorProfile;
public ProfiledRawSettings() : base() { } 
internal ScanlineReader GetColorProfile() {  return  colorProfile;}
internal void SetColorProfile(ScanlineReader value){  colorProfile = value;}
}
