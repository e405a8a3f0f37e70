using System.IO;

/// <summary>Holds either a text value or a resource kind.</summary>
internal sealed class ResourceReference3
{
    #region Object Members

    private readonly string text;
    private readonly ResourceKind2 kind = ResourceKind2.None;

    #endregion

    #region Constructor

    /// <summary>Creates a reference to a resource kind.</summary>
    internal ResourceReference3(ResourceKind2 referenceID)
    {
        this.kind = referenceID;
    }

    /// <summary>Creates a reference holding a text value.</summary>
    internal ResourceReference3(string truncatedArray)
    {
        this.text = truncatedArray;
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Loads an object from binary serialized data.
    /// </summary>
    /// <param name="reader">binary reader.</param>
    /// <param name="isUnicode">string storage type flag.</param>
    /// <returns>loaded object.</returns>
    internal static ResourceReference3 Read(BinaryReader reader, bool isUnicode)
    {
        // A positive length means text, a negative one means a kind ID follows, and zero means
        // Null.
        var length = reader.ReadInt32();
        return length > 0? new ResourceReference3(isUnicode ? BinaryStringReader.ReadUnicodeString(reader, length) : OleEmbedding.ReadStringOfLength(reader, length)) :
               length < 0? new ResourceReference3((ResourceKind2)reader.ReadInt32()) : new ResourceReference3(ResourceKind2.None);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Saves object using this format: 4 bytes of length plus array contents for strings,
    /// 0xFFFFFFFF followed by ID for reference and value 0 for reference NULL.
    /// </summary>
    /// <param name="writer">Writer to save to.</param>
    /// <param name="isUnicode">True to save strings with the Unicode writer.</param>
    internal void Write(BinaryWriter writer, bool isUnicode)
    {
        // Kind takes precedence; when both are set, only the kind is written.
        if (this.kind != ResourceKind2.None)
        {
            // ~0 is -1, the negative marker that Read takes for a kind ID.
            writer.Write(~0);
            writer.Write((int)this.kind);
        }
        else if (StringHelper.IsValid(this.text))
        {
            if (isUnicode)
                BinaryStringWriter.WriteLengthPrefixedString(this.text, writer);
            else
                OleEmbedding.WriteOptionalString(writer, this.text);
        }
        else
        {
            // Written for text that is not valid as well, so it reads back as a Null kind.
            writer.Write(0);
        }
    }


    /// <summary>
    /// Gets reference number or <c>Null</c> if not a reference.
    /// </summary>
    internal ResourceKind2 GetKind()
    {
        return this.kind;
    }
    internal string GetText()
    {
        return this.text;
    }

    #endregion
}
