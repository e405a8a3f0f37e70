/*
 * Holds a file's size, title and owner bag as plain mutable values with no validation; size starts
 * at 0 and title at null.
 */
using Aspose.Cells;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class FileMetadata
{
    private long size;

    private string title;

    private MetadataBag owner;

    public FileMetadata()
    {
        // Owner starts as an empty MetadataBag, so GetOwner returns a bag until SetOwner replaces
        // it.
        owner = new MetadataBag();
    }

    public long GetSize()
    {
        return size;
    }

    public void SetSize(long value)
    {
        size = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public MetadataBag GetOwner()
    {
        return owner;
    }

    public void SetOwner(MetadataBag value)
    {
        owner = value;
    }
}
