using System;

/// <summary>
/// Represents a PDF URI action.
/// </summary>
internal sealed class UriElement : PdfActionWriter
{
    /// <summary>
    /// Normalized URI.
    /// </summary>
    private readonly string uri;

    /// <summary>
    /// Initializes a new instance of the <see cref="UriElement"/> class.
    /// </summary>
    /// <param name="uri">Uri string.</param>
    internal UriElement(string uri)
    {
        // Null is rejected here; an empty string still goes on to normalization.
        if (uri == null)
        {
            throw new ArgumentNullException("uri");
        }

        // Normalized once at construction, so every write uses the same normalized form.
        this.uri = NormalizeUri(uri);
    }

    /// <summary>
    /// Gets Uri protocol type for this instance.
    /// </summary>
    /// <value>Protocol type.</value>
    internal override string ActionType
    {
        get
        {
            // Fixed action type name for every instance of this class.
            return "URI";
        }
    }

    /// <summary>
    /// Writes Uri action entries.
    /// </summary>
    /// <param name="writer">PDF writer.</param>
    internal override void WriteActionEntries(PdfWriter writer)
    {
        // Writes the normalized value under the /URI key.
        writer.WriteEntry("/URI", this.uri, true);
    }

    /// <summary>
    /// Normalizes the Uri.
    /// </summary>
    /// <param name="uri">Uri format string.</param>
    /// <returns>Uri format to write to PDF.</returns>
    internal static string NormalizeUri(string uri)
    {
        // Static, so the same normalization can be used without creating an action.
        return UriPathHelper.NormalizeUri(uri);
    }
}
