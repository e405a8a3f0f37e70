namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Represents the method that will handle the structured event
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Structured event arguments</param>
    public delegate void StructuredEventHandler<T>(object sender, StructuredEventArgs<T> e) where T : StructuredElementProperties;

    /// <summary>
    /// Represents the method that will handle the structured text event
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">Structured text event arguments</param>
    public delegate void StructuredTextEventHandler(object sender, StructuredTextEventArgs e);
}
