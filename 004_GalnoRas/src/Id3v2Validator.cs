/*
 * Checks an ID3v2 tag frame by frame and returns one issue per frame that fails. Validate hands
 * the package to CheckTag as an ID3V2Tag. CheckFrame routes APIC frames to the picture check and
 * text frames to the fixed-length check. Any other frame yields no issue.
 */
using System.Collections.Generic;
using System.Globalization;

internal sealed class Id3v2Validator : FormatDetector3
{
    protected override ComparisonException[] Validate(GalnoRas.Metadata.Common.MetadataPackage package)
    {
        // A package that is not an ID3V2Tag arrives at CheckTag as null and reaches its null
        // guard.
        return this.CheckTag(package as GalnoRas.Metadata.Formats.Audio.ID3V2Tag);
    }

    private ComparisonException[] CheckTag(GalnoRas.Metadata.Formats.Audio.ID3V2Tag tag)
    {
        Guard.ThrowIfNull(tag, "tag");

        List<ComparisonException> issues = new List<ComparisonException>();

        foreach (GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame frame in tag.ToList())
        {
            var issue = this.CheckFrame(frame);
            if (issue != null)
            {
                issues.Add(issue);
            }
        }

        // A tag with no failing frames gives an empty array, not null.
        return issues.ToArray();
    }

    private ComparisonException CheckFrame(GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame frame)
    {
        Guard.ThrowIfNull(frame, "frame");
        if (frame.Id == "APIC")
        {
            return this.CheckPicture(frame as GalnoRas.Metadata.Formats.Audio.ID3V2AttachedPictureFrame);
        }

        if (FrameIdClassifier.IsTextFrame(frame))
        {
            return this.CheckTextFrame(frame as GalnoRas.Metadata.Formats.Audio.ID3V2TextFrame);
        }

        return null;
    }

    private ComparisonException CheckTextFrame(GalnoRas.Metadata.Formats.Audio.ID3V2TextFrame frame)
    {
        Guard.ThrowIfNull(frame, "frame");

        switch (frame.Id)
        {
            case "TDAT":
            case "TIME":
            case "TYER":
                // TDAT, TIME and TYER must be exactly 4 characters and TSRC exactly 12; other text
                // frames are not checked.
                return this.CheckLength(frame, 4);
            case "TSRC":
                return this.CheckLength(frame, 12);
        }

        return null;
    }

    private ComparisonException CheckLength(GalnoRas.Metadata.Formats.Audio.ID3V2TextFrame frame, int length)
    {
        if (!this.HasExactLength(frame.Text, length))
        {
            // For a TYER frame holding "99", the length 2 is not 4, so the message reads "TYER has
            // always 4 characters".
            return new FrameLengthIssue(
                frame.Id,
                string.Format(CultureInfo.InvariantCulture, "{0} has always {1} characters", frame.Id, length));
        }

        return null;
    }

    private ComparisonException CheckPicture(GalnoRas.Metadata.Formats.Audio.ID3V2AttachedPictureFrame frame)
    {
        byte[] data = frame.PictureData;
        // Missing or empty picture data is not reported; only data that is present and that
        // CanLoadImage rejects is reported.
        if (data == null || data.Length == 0)
        {
            return null;
        }

        if (!this.CanLoadImage(data))
        {
            return new InvalidStyleArgumentException(frame.Id, "PictureData contains non-image format");
        }

        return null;
    }
}
