using System;
using System.Collections;

/// <summary>
/// Ordered registry of encoded extensions
/// </summary>
internal sealed class ExtensionRegistry
{
    /// <summary>
    /// The table gives lookup by identifier and the list keeps insertion order. Both must change
    /// together, so Reset replaces both.
    /// </summary>
    private IDictionary metadataProperties = EnvironmentHelpers.NewHashtable();
    private IList propertyOrder = EnvironmentHelpers.NewList();

    /// <summary>
    /// Initializes a new instance of ExtensionRegistry
    /// </summary>
    public ExtensionRegistry()
    {
    }

    /// <summary>
    /// Reset the registry
    /// </summary>
    public void Reset()
    {
        metadataProperties = EnvironmentHelpers.NewHashtable();
        propertyOrder = EnvironmentHelpers.NewList();
    }

    /// <summary>
    /// Add extension information format and value to metadata
    /// </summary>
    /// <exception cref="ArgumentException">value encoding error</exception>
    public void AddEncodedValue(ObjectIdentifier extension, bool format, AsnEncodable value)
    {
        byte[] data;
        try
        {
            data = value.GetDerOrNull();
        }
        catch (Exception x)
        {
            // Any encoding failure becomes an ArgumentException carrying the original error text.
            throw new ArgumentException("error encoding value: " + x);
        }

        AddExtension(extension, format, data);
    }

    /// <summary>
    /// Add extension information and value to metadata
    /// </summary>
    /// <exception cref="ArgumentException"><paramref name="extension"/> has already been added</exception>
    public void AddExtension(ObjectIdentifier extension, bool format, byte[] value)
    {
        // A duplicate identifier is rejected before anything is added, which keeps the list and
        // the table in step.
        if (this.metadataProperties.Contains(extension))
        {
            throw new ArgumentException("extension " + extension + " already added");
        }
        else
        {
            this.propertyOrder.Add(extension);
            this.metadataProperties.Add(extension, new ScopeKey(
                format, new BinaryPartWriter(value)));
        }
    }

    /// <summary>
    /// Checks whether this instance contains any properties
    /// </summary>
    public bool IsEmpty()
    {
        // Emptiness is judged from the order list, which grows in step with the table.
        return propertyOrder.Count < 1;
    }

    /// <summary>
    /// Gets a collection of added properties
    /// </summary>
    public Asn1Extension CreateSnapshot()
    {
        return new Asn1Extension(propertyOrder, metadataProperties);
    }
}
