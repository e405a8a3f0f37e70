/*
 * Checks an ID3v1 tag against fixed field limits: 30 for album, artist, title and comment, and 4
 * for year. It also range-checks the genre and track number. Each failure is collected rather than
 * thrown, so one call reports every problem.
 */
using GalnoRas.Metadata.Formats.Audio;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

/// <inheritdoc />
/// <summary>
/// The ID3V1Tag validator.
/// </summary>
internal sealed class Id3V1TagValidator : FormatDetector3
{
    private const int AlbumLength = 30;
    private const int ArtistLength = 30;
    private const int TitleLength = 30;
    private const int CommentLength = 30;
    private const int YearLength = 4;

    /// <summary>
    /// Validates metadata package.
    /// </summary>
    /// <param name="target">The target metadata package.</param>
    /// <returns>
    /// Collection of validation errors.
    /// </returns>
    protected override ComparisonException[] Validate(MetadataPackage target)
    {
        // The as cast turns any package that is not an ID3V1Tag into null, which then reaches
        // Guard.ThrowIfNull.
        return ValidateTag(target as ID3V1Tag);
    }

    private ComparisonException[] ValidateTag(ID3V1Tag tag) {
		var list = new List<ComparisonException>();
        Guard.ThrowIfNull(tag, "tag");

		if (!IsWithinLength(tag.Album, AlbumLength))
			list.Add(new StringNotExceedingPropertyValueConstraintValidationError("Album", AlbumLength));
		if (!IsWithinLength(tag.Artist, ArtistLength))
			list.Add(new StringNotExceedingPropertyValueConstraintValidationError("Artist", ArtistLength));
		if (!IsWithinLength(tag.Title, TitleLength))
			list.Add(new StringNotExceedingPropertyValueConstraintValidationError("Title", TitleLength));
		if (!IsWithinLength(tag.Comment, CommentLength))
			list.Add(new StringNotExceedingPropertyValueConstraintValidationError("Comment", CommentLength));
		if (!IsWithinLength(tag.Year, YearLength))
			list.Add(new StringNotExceedingPropertyValueConstraintValidationError("Year", YearLength));
		if (!IsInRange((byte)tag.GenreValue, 0, 0xFF))
			list.Add(new InvalidStyleArgumentException("Genre", "Invalid genre: " + tag.GenreValue));
		// A missing track number is allowed; only a present value is range-checked.
		if (tag.TrackNumber.HasValue && !IsInRange(tag.TrackNumber.Value, 0, 0xFF))
			list.Add(new InvalidStyleArgumentException("TrackNumber", "Invalid genre: " + tag.TrackNumber.Value));

		// An empty array means the tag passed every check.
		return list.ToArray();
	}
}
