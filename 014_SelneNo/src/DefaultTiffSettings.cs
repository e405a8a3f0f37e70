using System.Collections.Generic;

/// <summary>
/// Represents the default settings.
/// </summary>
/// <seealso cref="ExportSettings4" />
internal sealed class DefaultTiffSettings : ExportSettings4
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultTiffSettings"/> class.
    /// </summary>
    public DefaultTiffSettings()
    {
        this.Tags = new List<string>(new[]
        {
            StringDecoder.DecodeString(312694298),
            StringDecoder.DecodeString(313134522),
            StringDecoder.DecodeString(313134406),
            StringDecoder.DecodeString(312678166)
        });
        // The default tag is the same value as the first tag in the list.
        this.DefaultTag = StringDecoder.DecodeString(312694298);
        this.IsEnabled = true;
        this.IsLocked = true;
    }
}
