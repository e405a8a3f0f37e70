/*
 * Holds a named node of a document tree with its images, fields and child nodes, and saves it to
 * or loads it from a binary stream. WriteTo writes the name, then each list as a variable-length
 * count followed by its items, and recurses into the children depth-first. ReadFrom consumes that
 * layout in the same order, so the two methods must change together.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Search.Common;

internal sealed class DocumentNode3 : DocumentBase2
{
    private readonly string name;

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// The lists start empty and are never replaced, so callers fill them in place before calling
    /// WriteTo.
    /// </summary>
    public List<DocumentImage> Images { get; } = new List<DocumentImage>();
    public List<DocumentField> Fields { get; } = new List<DocumentField>();
    public List<DocumentNode3> Children { get; } = new List<DocumentNode3>();

    public DocumentNode3(string name)
    {
        this.name = name;
    }

    internal void WriteTo(Stream stream)
    {
        BinarySerializer.Write(name, stream);
        BinarySerializer.WriteVarInt(Images.Count, stream);
        for (int i = 0; i < Images.Count; i++)
        {
            Images[i].WriteTo(stream);
        }

        BinarySerializer.WriteVarInt(Fields.Count, stream);
        for (int i = 0; i < Fields.Count; i++)
        {
            Fields[i].WriteTo(stream);
        }

        BinarySerializer.WriteVarInt(Children.Count, stream);
        for (int i = 0; i < Children.Count; i++)
        {
            Children[i].WriteTo(stream);
        }
    }

    internal static DocumentNode3 ReadFrom(Stream stream)
    {
        var result = new DocumentNode3(BinarySerializer.ReadString(stream));
        int imagesCount = BinarySerializer.ReadVarInt(stream);
        for (int i = 0; i < imagesCount; i++)
        {
            var image = new DocumentImage(stream);
            result.Images.Add(image);
        }

        int fieldsCount = BinarySerializer.ReadVarInt(stream);
        for (int i = 0; i < fieldsCount; i++)
        {
            DocumentField field = new DocumentField(stream);
            result.Fields.Add(field);
        }

        int childrenCount = BinarySerializer.ReadVarInt(stream);
        for (int i = 0; i < childrenCount; i++)
        {
            // Each child is read together with its whole subtree before the next child, which
            // matches WriteTo's depth-first order.
            DocumentNode3 child = ReadFrom(stream);
            result.Children.Add(child);
        }

        return result;
    }
}
