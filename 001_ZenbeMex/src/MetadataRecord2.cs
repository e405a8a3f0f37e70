using System;
using System.Collections.Generic;

/// <summary>
/// Descriptive metadata of a single media track.
/// </summary>
internal sealed class MetadataRecord2
{
    /// <summary>
    /// The title.
    /// </summary>
    private string title;

    /// <summary>
    /// The artist.
    /// </summary>
    private string artist;

    /// <summary>
    /// Whether the artist was derived from the title rather than read from an artist key.
    /// </summary>
    private bool artistDerived;

    /// <summary>
    /// The album.
    /// </summary>
    private string album;

    /// <summary>
    /// The genre.
    /// </summary>
    private string genre;

    /// <summary>
    /// The comment.
    /// </summary>
    private string comment;

    /// <summary>
    /// The tags.
    /// </summary>
    private List<string> tags;

    /// <summary>
    /// The track number.
    /// </summary>
    private int trackNumber = int.MinValue;

    /// <summary>
    /// The disc number.
    /// </summary>
    private int discNumber = int.MinValue;

    /// <summary>
    /// The explicit flag.
    /// </summary>
    private int explicitFlag = int.MinValue;

    /// <summary>
    /// The start time in seconds.
    /// </summary>
    private double startSeconds = double.MinValue;

    /// <summary>
    /// The end time in seconds.
    /// </summary>
    private double endSeconds = double.MinValue;

    /// <summary>
    /// The duration in seconds.
    /// </summary>
    private double durationSeconds = double.MinValue;

    /// <summary>
    /// The year.
    /// </summary>
    private int year = int.MinValue;

    /// <summary>
    /// The rating.
    /// </summary>
    private int rating = int.MinValue;

    /// <summary>
    /// The default constructor.
    /// </summary>
    public MetadataRecord2()
    {
        // ignored
    }

    /// <summary>
    /// Initializes an instance of the class using a JSON reader.
    /// </summary>
    internal static MetadataRecord2 ReadFrom(JsonReader reader)
    {
        // Every numeric field starts at its MinValue sentinel, and the strings and tags start at
        // null, so HasValue and IsEmpty can tell a field that was never read from one that was
        // read. A real value equal to the sentinel would count as unset.
        MetadataRecord2 record = new MetadataRecord2();
        string key = reader.ReadString();
        while (key != null)
        {
            // A title also fills the artist, but only when no artist has been read yet. A later
            // artist key simply overwrites the derived one.
            if (key == StringTable2.Lookup(-2076914704))
            {
                record.SetTitle(reader.ReadStringField());
                if (record.GetArtist() == null)
                {
                    // When the separator is found, the artist becomes the text after its first
                    // occurrence, skipping exactly one character. Otherwise the whole title is
                    // used. For example, if the separator is at index 4 of a 10-character title,
                    // the artist is the last 5 characters. If the separator is more than one
                    // character long, the rest of it stays at the front of the artist.
                    int index = record.GetTitle().IndexOf(StringTable2.Lookup(-2076934812), StringComparison.InvariantCulture);
                    record.SetArtist(index != -1 ? record.GetTitle().Substring(index + 1) : record.GetTitle());
                    record.artistDerived = true;
                }
            }
            else if (key == StringTable2.Lookup(-2076903949) || key == StringTable2.Lookup(-2076746048))
            {
                record.SetArtist(reader.ReadStringField());
                record.artistDerived = false;
            }
            else if (key == StringTable2.Lookup(-2076717247))
            {
                record.SetAlbum(reader.ReadStringField());
            }
            else if (key == StringTable2.Lookup(-2076745994))
            {
                record.SetGenre(reader.ReadStringField());
            }
            else if (key == StringTable2.Lookup(-2076746012))
            {
                record.SetComment(reader.ReadStringField());
            }
            else if (key == StringTable2.Lookup(-2076749512))
            {
                record.trackNumber = reader.ReadIntField();
            }
            else if (key == StringTable2.Lookup(-2076749534))
            {
                record.discNumber = reader.ReadIntField();
            }
            else if (key == StringTable2.Lookup(-2076749493))
            {
                record.SetTags(reader.ReadStringArray());
            }
            else if (key == StringTable2.Lookup(-2076749462))
            {
                // The boolean read is stored as an int, so MinValue can mean "not read" alongside
                // the read value. IsExplicit is true only when the stored value is 1.
                record.explicitFlag = reader.ReadBoolField();
            }
            else if (key == StringTable2.Lookup(-2076749558))
            {
                record.startSeconds = reader.ReadDoubleField();
            }
            else if (key == StringTable2.Lookup(-2076749413))
            {
                record.endSeconds = reader.ReadDoubleField();
            }
            else if (key == StringTable2.Lookup(-2076746018))
            {
                record.durationSeconds = reader.ReadDoubleField();
            }
            else if (key == StringTable2.Lookup(-2076746037))
            {
                record.year = reader.ReadIntField();
            }
            else if (key == StringTable2.Lookup(-2076935329))
            {
                record.rating = reader.ReadIntField();
            }

            // Keys that match none of the branches above are read past without being stored.
            // Because HasValue also returns false for them, they never end a record.
            key = reader.ReadString();
            // Reading stops at the first key whose field already holds a value. The reader is
            // rewound so that key stays unread, and the next ReadFrom call starts a new record on
            // it. A repeated key therefore marks where one record ends and the next begins.
            if (record.HasValue(key))
            {
                reader.Rewind();
                return record;
            }
        }

        // This point is reached only when the reader returns a null key. The record can then be
        // returned with no fields set, and IsEmpty reports that case.
        return record;
    }

    /// <summary>
    /// Determines whether the field named by the supplied key is already set.
    /// </summary>
    private bool HasValue(string key)
    {
        // A null key means the input is exhausted, and that is not treated as a repeated field.
        if (key == null)
        {
            return false;
        }

        if (key == StringTable2.Lookup(-2076914704))
        {
            return GetTitle() != null;
        }

        if (key == StringTable2.Lookup(-2076903949) || key == StringTable2.Lookup(-2076746048))
        {
            return GetArtist() != null && !artistDerived;
        }

        if (key == StringTable2.Lookup(-2076717247))
        {
            return GetAlbum() != null;
        }

        if (key == StringTable2.Lookup(-2076745994))
        {
            return GetGenre() != null;
        }

        if (key == StringTable2.Lookup(-2076746012))
        {
            return GetComment() != null;
        }

        if (key == StringTable2.Lookup(-2076749512))
        {
            return trackNumber != int.MinValue;
        }

        if (key == StringTable2.Lookup(-2076749534))
        {
            return discNumber != int.MinValue;
        }

        if (key == StringTable2.Lookup(-2076749493))
        {
            return GetTags() != null;
        }

        if (key == StringTable2.Lookup(-2076749462))
        {
            return explicitFlag != int.MinValue;
        }

        if (key == StringTable2.Lookup(-2076749558))
        {
            // Doubles are compared with MathUtil.efpg against their double.MinValue sentinel
            // instead of with !=. IsEmpty uses the same comparison, so the two stay consistent.
            return !MathUtil.efpg(startSeconds, double.MinValue);
        }

        if (key == StringTable2.Lookup(-2076749413))
        {
            return !MathUtil.efpg(endSeconds, double.MinValue);
        }

        if (key == StringTable2.Lookup(-2076746018))
        {
            return !MathUtil.efpg(durationSeconds, double.MinValue);
        }

        if (key == StringTable2.Lookup(-2076746037))
        {
            return year != int.MinValue;
        }

        if (key == StringTable2.Lookup(-2076935329))
        {
            return rating != int.MinValue;
        }

        // Unrecognized keys never count as set.
        return false;
    }

    /// <summary>
    /// Determines whether the object is empty.
    /// </summary>
    internal bool IsEmpty()
    {
        // This is true only when every field still holds its initial sentinel or null. Setting any
        // single field, even to an empty string or an empty list, makes the record non-empty.
        return GetTitle() == null && GetArtist() == null && GetAlbum() == null && GetGenre() == null && GetComment() == null &&
               trackNumber == int.MinValue && discNumber == int.MinValue && GetTags() == null && explicitFlag == int.MinValue &&
               MathUtil.efpg(startSeconds, double.MinValue) && MathUtil.efpg(endSeconds, double.MinValue) &&
               MathUtil.efpg(durationSeconds, double.MinValue) && year == int.MinValue && rating == int.MinValue;
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <returns>The title.</returns>
    internal string GetTitle()
    {
        return title;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    /// <param name="value">The title.</param>
    private void SetTitle(string value)
    {
        // The setters are private, so fields are set only while ReadFrom runs.
        title = value;
    }

    /// <summary>
    /// Gets the artist.
    /// </summary>
    /// <returns>The artist.</returns>
    internal string GetArtist()
    {
        return artist;
    }

    /// <summary>
    /// Sets the artist.
    /// </summary>
    /// <param name="value">The artist.</param>
    private void SetArtist(string value)
    {
        artist = value;
    }

    /// <summary>
    /// Gets the album.
    /// </summary>
    /// <returns>The album.</returns>
    internal string GetAlbum()
    {
        return album;
    }

    /// <summary>
    /// Sets the album.
    /// </summary>
    /// <param name="value">The album.</param>
    private void SetAlbum(string value)
    {
        album = value;
    }

    /// <summary>
    /// Gets the genre.
    /// </summary>
    /// <returns>The genre.</returns>
    internal string GetGenre()
    {
        return genre;
    }

    /// <summary>
    /// Sets the genre.
    /// </summary>
    /// <param name="value">The genre.</param>
    private void SetGenre(string value)
    {
        genre = value;
    }

    /// <summary>
    /// Gets the comment.
    /// </summary>
    /// <returns>The comment.</returns>
    internal string GetComment()
    {
        return comment;
    }

    /// <summary>
    /// Sets the comment.
    /// </summary>
    /// <param name="value">The comment.</param>
    private void SetComment(string value)
    {
        comment = value;
    }

    /// <summary>
    /// Gets the track number.
    /// </summary>
    /// <returns>The track number.</returns>
    internal int GetTrackNumber()
    {
        return trackNumber;
    }

    /// <summary>
    /// Gets the disc number.
    /// </summary>
    /// <returns>The disc number.</returns>
    internal int GetDiscNumber()
    {
        return discNumber;
    }

    /// <summary>
    /// Gets the tags.
    /// </summary>
    /// <returns>The tags.</returns>
    internal List<string> GetTags()
    {
        return tags;
    }

    /// <summary>
    /// Sets the tags.
    /// </summary>
    /// <param name="value">The tags.</param>
    private void SetTags(List<string> value)
    {
        tags = value;
    }

    /// <summary>
    /// Gets whether the track is marked explicit.
    /// </summary>
    /// <returns>True if the explicit flag is set.</returns>
    internal bool IsExplicit()
    {
        // Both the unread sentinel and any other stored value read as not explicit.
        return explicitFlag == 1;
    }

    /// <summary>
    /// Gets the start time in seconds.
    /// </summary>
    /// <returns>The start time in seconds.</returns>
    internal double GetStartSeconds()
    {
        return startSeconds;
    }

    /// <summary>
    /// Gets the end time in seconds.
    /// </summary>
    /// <returns>The end time in seconds.</returns>
    internal double GetEndSeconds()
    {
        return endSeconds;
    }

    /// <summary>
    /// Gets the duration in seconds.
    /// </summary>
    /// <returns>The duration in seconds.</returns>
    internal double GetDurationSeconds()
    {
        return durationSeconds;
    }

    /// <summary>
    /// Gets the year.
    /// </summary>
    /// <returns>The year.</returns>
    internal int GetYear()
    {
        return year;
    }

    /// <summary>
    /// Gets the rating.
    /// </summary>
    /// <returns>The rating.</returns>
    internal int GetRating()
    {
        return rating;
    }
}
