/// <summary>
/// Represents a link reference definition with a label, a URL and an optional title.
/// </summary>
internal sealed class LinkReference
{
    private string label;

    private string url;

    private string title;

    /// <summary>
    /// Constructor.
    /// </summary>
    private LinkReference(string label, string url, string title)
    {
        SetLabel(label);
        SetUrl(url);
        SetTitle(title);
    }

    /// <summary>
    /// Shared result for lines that do not match; all fields are null and IsLabelEmpty is true.
    /// </summary>
    public static readonly LinkReference Empty = new LinkReference(null, null, null);

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    public string GetUrl()
    {
        return url;
    }

    private void SetUrl(string value)
    {
        url = value;
    }

    public string GetTitle()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }

    public bool IsLabelEmpty()
    {
        return string.IsNullOrEmpty(GetLabel());
    }

    /// <summary>
    /// Creates a new instance of the LinkReference class
    /// </summary>
    /// <param name="line">The line.</param>
    /// <returns>The link reference</returns>
    public static LinkReference Parse(string line)
    {
        // Unanchored, so a definition can start anywhere in the line. The URL is either bare or
        // wrapped in angle brackets, and the title is optional in quotes or parentheses.
        System.Text.RegularExpressions.Regex refRegex =
            new System.Text.RegularExpressions.Regex(@"\s{0,3}\[(?<name>.+)\]\:(\s)*((?<url>[^\<][^\s]*)|(\<(?<url>[^\s]*)\>))(\s*((\'(?<title>.+)\')|(\((?<title>.+)\))| (\""(?<title>.+)\"")))?");
        if (refRegex.IsMatch(line))
        {
            System.Text.RegularExpressions.Match match = refRegex.Matches(line)[0];

            // A matched label always has at least one character. An empty <> URL yields an empty
            // string, and a missing title yields null.
            return new LinkReference(match.Groups["name"].Value, match.Groups["url"].Value, match.Groups["title"].Success ? match.Groups["title"].Value : null);
        }

        return Empty;
    }
}
