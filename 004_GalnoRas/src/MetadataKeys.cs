/// <summary>
/// Supplies metadata property names used as keys, each value being the field name without its Key
/// suffix; for example, AuthorKey is "Author". The fields are public static but neither const nor
/// readonly, so any code may reassign one, and every later lookup through that field then uses the
/// new string.
/// </summary>
internal static class MetadataKeys
{
	public static string DirectorKey = "Director";

	public static string DescriptionKey = "Description";

	public static string LocationMotionKey = "LocationMotion";

	public static string LocationFacingKey = "LocationFacing";

	public static string LocationDateKey = "LocationDate";

	public static string LocationRoleKey = "LocationRole";

	public static string LocationNoteKey = "LocationNote";

	public static string LocationBodyKey = "LocationBody";

	public static string LocationNameKey = "LocationName";

	public static string UserRatingsKey = "UserRatings";

	public static string UsersKey = "Users";

	public static string YearKey = "Year";

	public static string SoftwareKey = "Software";

	public static string ProducerKey = "Producer";

	public static string AlbumKey = "Album";

	public static string KeywordsKey = "Keywords";

	public static string InformationKey = "Information";

	public static string GenreKey = "Genre";

	public static string TitleKey = "Title";

	public static string CreationDateKey = "CreationDate";

	public static string CopyrightKey = "Copyright";

	public static string CommentKey = "Comment";

	public static string AuthorKey = "Author";

	public static string ArtworkKey = "Artwork";

	public static string ArtistKey = "Artist";

	public static string PublisherKey = "Publisher";
}
