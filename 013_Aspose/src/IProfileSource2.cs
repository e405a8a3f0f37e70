/// <summary>
/// Returns a profile as a Bitmap2 through GetProfile.
/// </summary>
internal interface IProfileSource2
{
    Bitmap2 GetProfile();
}
