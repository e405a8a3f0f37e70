using System.Text;

/// <summary>
///     Represents a class that builds a text description of a document.
/// </summary>
internal sealed class ReportFormatter
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ReportFormatter" /> class.
    /// </summary>
    public ReportFormatter()
    {
    }

    /// <summary>
    ///     Returns a string containing information about a given document.
    /// </summary>
    /// <param name="document">Document to describe.</param>
    /// <returns>String describing the given document.</returns>
    public static string Describe(IDocument document)
    {
        StringBuilder builder = new StringBuilder();

        // Format strings come from ResourceCache by id, and their placeholders must match the
        // arguments given.
        builder.AppendFormat(ResourceCache.Lookup(596736113), document.VWiFd());
        builder.AppendFormat(ResourceCache.Lookup(596736106), document.d());

        // A null list and an empty list both lead to the same no-files text.
        if (document.khg() != null && document.khg().Length != 0)
        {
            // No arguments are passed, so this resource text must contain no placeholders, or
            // AppendFormat throws.
            builder.AppendFormat(ResourceCache.Lookup(596736071));
            foreach (FileDescriptor descriptor in document.khg())
            {
                builder.AppendFormat(ResourceCache.Lookup(596736952), descriptor.GetFileName());
                builder.AppendFormat(ResourceCache.Lookup(596736917), descriptor.GetExtension());
                // Any source other than FilePathSource gets the second text.
                builder.AppendFormat(ResourceCache.Lookup(596736907), descriptor.GetSource() is FilePathSource ? ResourceCache.Lookup(596736986) : ResourceCache.Lookup(596737005));
            }
        }
        else
        {
            builder.AppendFormat(ResourceCache.Lookup(596736961));
        }

        return builder.ToString();
    }
}
