/// <summary>
/// Singleton exposing fifteen public readonly string fields named for tag fields, from title and
/// artist through lyrics and image; being readonly, they are fixed once the instance is
/// constructed.
/// </summary>
internal sealed class FieldNames : Singleton<FieldNames>
{
    public readonly string TitleField;
    public readonly string ArtistField;
    public readonly string AlbumField;
    public readonly string YearField;
    public readonly string CommentField;
    public readonly string GenreField;
    public readonly string TrackField;
    public readonly string ComposerField;
    public readonly string EncoderField;
    public readonly string CopyrightField;
    public readonly string AlbumArtistField;
    public readonly string PublisherField;
    public readonly string UrlField;
    public readonly string LyricsField;
    public readonly string ImageField;
}
