/// <summary>
/// Exposes one read-write hyperlink string property for any holder.
/// </summary>
internal interface IHyperlinkHolder
{
    string Hyperlink { get; set; }
}
