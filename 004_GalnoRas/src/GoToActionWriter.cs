#pragma warning disable 1591 // Disable missing XML comment

/// <summary>
/// GoTo represents an action that causes the viewer application to jump to a different part of the document.
/// </summary>
internal sealed class GoToActionWriter : PdfActionWriter
{
    private readonly PdfDestination destination;

    internal GoToActionWriter(PdfDestination destination)
    {
        // WriteActionEntries dereferences the destination, so it is required here rather than at
        // write time.
        if (destination == null)
        {
            throw new System.ArgumentNullException("destination");
        }
        
        this.destination = destination;
    }
    
    internal override string SubType { get { return("GoTo"); } }

    internal override void WriteActionEntries(PdfWriter outWriter)
    {
        // The /D key must be written before the destination dumps its value.
        outWriter.Write("/D ");
        this.destination.Dump(outWriter);
    }
}
