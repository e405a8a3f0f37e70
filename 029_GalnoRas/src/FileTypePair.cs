/// <summary>
/// Pairs two viewer file types, and the one-argument constructor sets both fields to the same type.
/// </summary>
internal struct FileTypePair
{
	public GalnoRas.Viewer.FileType Primary;
	public GalnoRas.Viewer.FileType Secondary;
    public FileTypePair(GalnoRas.Viewer.FileType fileType)
    {
        Primary = fileType;
        Secondary = fileType;
    }
    public FileTypePair(GalnoRas.Viewer.FileType primary, GalnoRas.Viewer.FileType secondary)
    {
        Primary = primary;
        Secondary = secondary;
    }
}
