/// <summary>
/// Holds an already extracted document in memory and round-trips it through a binary stream.
/// WriteSourceKind writes these parts in order: the optional root pair, the key, the date, the
/// extension, the attributes and the signature, then counted lists of images, fields and child
/// nodes. ReadDocument2 reads the same parts in the same order and rebuilds an instance. The three
/// lists start empty and are handed out by reference, so callers fill them before writing. The root
/// pair is set apart from the constructor through SetRootNode and may stay null.
/// </summary>
internal sealed class StoredDocument : GalnoRas.Search.Common.Document, DocumentBase2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string documentKey;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.DateTime modificationDate;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string extension;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string signature;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ValueFlagPair rootNode;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Search.Common.DocumentImage> images = new System.Collections.Generic.List<GalnoRas.Search.Common.DocumentImage>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Search.Common.DocumentField> fields = new System.Collections.Generic.List<GalnoRas.Search.Common.DocumentField>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<DocumentNode3> children = new System.Collections.Generic.List<DocumentNode3>();

    internal StoredDocument(string documentKey, System.DateTime modificationDate, string extension, string[] attributes, string signature) {
        this.documentKey = documentKey;
        this.modificationDate = modificationDate;
        this.extension = extension;
        // Kept as given; null and a zero-length array are both written as count 0 and read back as
        // null.
        Attributes = attributes;
        this.signature = signature;
    }

    public ValueFlagPair GetRootNode() {
        return rootNode;
    }

    public void SetRootNode(ValueFlagPair node) {
        rootNode = node;
    }

    public override GalnoRas.Search.Common.DocumentSourceKind DocumentSourceKind {
        get {
            return GalnoRas.Search.Common.DocumentSourceKind.ExtractedData;
        }
    }

    public override string DocumentKey {
        get {
            return documentKey;
        }
    }

    /// <summary>
    /// Always false; every value this document exposes is already held in its own fields and lists.
    /// </summary>
    public override bool IsLazy {
        get {
            return false;
        }
    }

    public override System.DateTime ModificationDate {
        get {
            return modificationDate;
        }
    }

    public override string Extension {
        get {
            return extension;
        }
    }

    public string GetSignature() {
        return signature;
    }

    public System.Collections.Generic.List<GalnoRas.Search.Common.DocumentImage> Images() {
        return images;
    }

    public System.Collections.Generic.List<GalnoRas.Search.Common.DocumentField> Fields() {
        return fields;
    }

    public System.Collections.Generic.List<DocumentNode3> Children() {
        return children;
    }

    /// <summary>
    /// Both overrides throw NotSupportedException, so callers must not invoke them on a stored
    /// document.
    /// </summary>
    internal override void Prepare() {
        throw new System.NotSupportedException();
    }

    internal override GalnoRas.Search.Common.Document __n469c3e733face37c2ff66971() {
        throw new System.NotSupportedException();
    }

    internal override void WriteSourceKind(System.IO.Stream stream) {
        // Writes true when the root is missing, the inverse of a presence flag; the flag and
        // varint value follow only when a root exists.
        BinarySerializer.Write(this.GetRootNode() == null, stream);
        if (this.GetRootNode() != null) {
            BinarySerializer.Write(this.GetRootNode().GetFlag(), stream);
            BinarySerializer.WriteVarInt(this.GetRootNode().GetValue(), stream);
        }
        BinarySerializer.Write(documentKey, stream);
        // ToBinary packs the ticks and the DateTimeKind into one long, so FromBinary on the read
        // side restores both.
        BinarySerializer.Write(modificationDate.ToBinary(), stream);
        BinarySerializer.WriteNullableString(extension, stream);
        int i;
        // A null array is written as count 0 with no items after it.
        if (Attributes == null) {
            BinarySerializer.WriteVarInt(0, stream);
        } else {
            BinarySerializer.WriteVarInt(Attributes.Length, stream);
            for (i = 0; i < Attributes.Length; i++) {
                BinarySerializer.Write(Attributes[i], stream);
            }
        }
        BinarySerializer.WriteNullableString(signature, stream);
        // Each list is preceded by its count so the reader knows how many items to consume; each
        // item serializes itself.
        BinarySerializer.WriteVarInt(images.Count, stream);
        int imageIndex;
        for (imageIndex = 0; imageIndex < images.Count; imageIndex++) {
            images[imageIndex].WriteTo(stream);
        }
        BinarySerializer.WriteVarInt(fields.Count, stream);
        int fieldIndex;
        for (fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++) {
            fields[fieldIndex].WriteTo(stream);
        }
        BinarySerializer.WriteVarInt(children.Count, stream);
        int childIndex;
        for (childIndex = 0; childIndex < children.Count; childIndex++) {
            children[childIndex].WriteTo(stream);
        }
    }

    internal static StoredDocument ReadDocument2(System.IO.Stream stream) {
        StoredDocument document;
        string[] attributes;
        int i, imageIndex, fieldIndex, childIndex;
        ValueFlagPair rootNode;
        // Fields must be read in exactly the order WriteSourceKind wrote them; a leading true
        // means no root pair follows.
        if (BinarySerializer.ReadBool(stream)) {
            rootNode = null;
        } else {
            bool flag = BinarySerializer.ReadBool(stream);
            int value = BinarySerializer.ReadVarInt(stream);
            rootNode = new ValueFlagPair(flag, value);
        }
        int attributeCount;
        string documentKey = BinarySerializer.ReadString(stream);
        System.DateTime modificationDate = System.DateTime.FromBinary(BinarySerializer.ReadLong(stream));
        string extension = BinarySerializer.ReadNullableString(stream);
        attributeCount = BinarySerializer.ReadVarInt(stream);
        // A count of 0 yields null, so an array of length 0 written earlier comes back as null,
        // not as an empty array; a count of 3 reads three strings.
        if (attributeCount == 0) {
            attributes = null;
        } else {
            attributes = new string[attributeCount];
            for (i = 0; i < attributes.Length; i++) {
                attributes[i] = BinarySerializer.ReadString(stream);
            }
        }
        string signature = BinarySerializer.ReadNullableString(stream);
        // The constructor takes only the scalar values; the lists are filled afterward straight
        // from the stream.
        document = new StoredDocument(documentKey, modificationDate, extension, attributes, signature);
        {
            int imageCount = BinarySerializer.ReadVarInt(stream);
            imageIndex = 0;
            for (; imageIndex < imageCount; imageIndex++) {
                // The DocumentImage constructor reads one image from the current stream position,
                // advancing it for the next item.
                GalnoRas.Search.Common.DocumentImage image = new GalnoRas.Search.Common.DocumentImage(stream);
                document.images.Add(image);
            }
        }
        {
            int fieldCount = BinarySerializer.ReadVarInt(stream);
            fieldIndex = 0;
            for (; fieldIndex < fieldCount; fieldIndex++) {
                GalnoRas.Search.Common.DocumentField field = new GalnoRas.Search.Common.DocumentField(stream);
                document.fields.Add(field);
            }
        }
        {
            int childCount = BinarySerializer.ReadVarInt(stream);
            childIndex = 0;
            for (; childIndex < childCount; childIndex++) {
                // Each child is read by DocumentNode3.ReadFrom, which must consume exactly what
                // that node's WriteTo produced.
                DocumentNode3 child = DocumentNode3.ReadFrom(stream);
                document.children.Add(child);
            }
        }
        // The root pair, read first, is attached only after every list has been consumed from the
        // stream.
        document.SetRootNode(rootNode);
        return document;
    }
}
