using System.IO;

/// <summary> 
/// Remove operation for named attributes.
/// </summary>
sealed class NamedStringList : AttributeChange
{
    private readonly string namespaceUri;
    private readonly string[] names;

    /// <summary>
    /// Creates the remove operation.
    /// </summary>
    /// <param name="namespaceURI">The namespace of the names.</param>
    /// <param name="localNames">The local names to remove.</param>
    public NamedStringList(string namespaceURI, string[] localNames)
    {
        AttributeChange.ValidatePath(namespaceURI);
        AttributeChange.ValidateAttributeNames(localNames);

        namespaceUri = namespaceURI;
        names = localNames;
    }

    /// <summary>
    /// Reads the remove operation from a stream.
    /// </summary>
    /// <param name="stream">Stream for reading</param>
    internal NamedStringList(Stream stream)
    {
        namespaceUri = BinarySerializer.ReadString(stream);
        names = BinarySerializer.ReadStrings(stream);
    }

    /// <summary>
    /// Gets the namespace whose names should be removed.
    /// </summary>
    public string GetKeyName()
    {
        return namespaceUri;
    }

    /// <summary>
    /// Gets the local names that should be removed.
    /// </summary>
    public string[] GetKeyValues()
    {
        // Returns the stored array itself, so changes made by the caller alter this operation.
        return names;
    }

    /// <summary>
    /// Gets the operation type.
    /// </summary>
    /// <returns>The <see cref="ListOperation"/> values.</returns>
    internal override ListOperation GetChangeType()
    {
        return ListOperation.Remove;
    }

    /// <summary>
    /// Applies the operation to the token index.
    /// </summary>
    /// <param name="paginatedDoc">The token index.</param>
    public override void ApplyTo(TokenIndex paginatedDoc)
    {
        // A namespace absent from the document makes the whole operation a no-op.
        if (!paginatedDoc.Source().byfk().ContainsKey(namespaceUri))
        {
            return;
        }

        int namespaceIndex = paginatedDoc.Source().byfk()[namespaceUri];
        for (int i = 0; i < names.Length; ++i)
        {
            string localName = names[i];
            AttributeChange.RemoveAttributeIndex(paginatedDoc, namespaceIndex, localName);
        }
    }

    /// <summary>
    /// Writes the specified operation settings within the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    internal override void WriteTo(Stream stream)
    {
        // Layout is a varint change type, then the namespace string, then the names array.
        BinarySerializer.WriteVarInt((int)GetChangeType(), stream);

        BinarySerializer.Write(namespaceUri, stream);
        BinarySerializer.Write(names, stream);
    }
}
