using System;
using System.IO;

/// <summary>
///     Writes an OLE object shape together with its embedded data and its replacement image.
/// </summary>
internal sealed class ShapeImporter3 {
    #region private fields
    
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor visitor;

    private string packageObjectId;
    private string objectPath;
    private DocumentSource objectSource;
    
    #endregion
    
    #region constructors and deconstructors

    /// <summary>
    ///     Constructor.
    /// </summary>
    /// <param name="visitor">
    ///     The writer that receives the object.
    /// </param>
    internal ShapeImporter3(OdtWriterVisitor visitor) {
        this.visitor = visitor;
    }
    
    #endregion
    
    #region internal methods

    /// <summary>
    ///     Writes the OLE object of the shape and then its replacement image.
    /// </summary>
    /// <param name="shape">
    ///     The shape to write.
    /// </param>
    internal void ImportShape(ZenbeMex.Drawing.Shape shape) {
        // Raising the shared shape index first gives the object part and the replacement image
        // built from this shape the same number in their part names.
        OdtWriterVisitor owner = visitor;
        int index = owner.GetShapeIndex() + 1;
        owner.SetShapeIndex(index);
        // The object element is written before the replacement image, so the image element always
        // follows it in the content.
        WriteObject(shape);
        this.WriteReplacementImage(StringTable2.Lookup(-2076306616), shape);
    }
    
    #endregion
    
    #region private methods

    /// <summary>
    ///     Stores the embedded object data in the package, or resolves the path of a linked object, and writes the object element.
    /// </summary>
    /// <param name="shape">
    ///     The shape that holds the object.
    /// </param>
    private void WriteObject(ZenbeMex.Drawing.Shape shape) {
        ZenbeMex.Drawing.OleFormat oleFormat = shape.OleFormat;
        string elementName = StringTable2.Lookup(-2076601780);
        // These fields survive from the previous shape, so they are cleared before each object; a
        // later check on objectSource depends on it being null unless this call stored a part.
        packageObjectId = null;
        objectPath = null;
        objectSource = null;
        IDocumentWriter2 oleData = shape.GetOleData();
        if (!oleFormat.IsLink) {
            if (oleData == null) {
                // An embedded object with no data writes nothing at all, not even the object
                // element.
                return;
            }
            string objectName = string.Format(StringTable2.Lookup(-2076601738), visitor.GetShapeIndex());
            // An embedded file entry is stored whole as a compound document; only other data is
            // opened and checked for an inner package stream.
            bool isPackage = this.TryWritePackage(shape, objectName);
            if (!isPackage) {
                CompoundDocument document = new CompoundDocument(oleData.GetOptions().GetData());
                Stream packageStream = document.GetRootStorage().GetStream(StringTable2.Lookup(-2076812048));
                if (packageStream != null) {
                    // A compound document holding the package stream is written with a different
                    // element name, and its parts are copied one by one rather than saved as a
                    // single part.
                    elementName = StringTable2.Lookup(-2076582973);
                    this.WritePackageParts(packageStream, objectName);
                } else {
                    objectSource = new DocumentSource(objectName);
                    document.Save(objectSource.GetBuffer());
                }
            }
            // Only a stored compound document sets objectSource; the package-parts branch leaves
            // it null and sets objectPath itself.
            if (objectSource != null) {
                string mediaType = isPackage ? StringTable2.Lookup(-2076318610) : StringTable2.Lookup(-2076601755);
                visitor.GetSettingsParts().Add(new NodeHeader(mediaType, objectName));
                visitor.GetPackage().GetParts().AddPart(objectSource);
                objectPath = objectName;
            }
        } else {
            // A linked object stores no part; the element refers to the resolved source path.
            objectPath = FormatHelper3.ResolveLinkTarget(oleFormat.SourceFullName, visitor.GetDocument().GetOriginalFileName(), true);
        }
        // objectPath stays null when the package stream had no matching relationship, and the
        // element is still written.
        this.WriteImage(elementName, objectPath, this.GetClassId(shape));
    }

    /// <summary>
    ///     Stores the object as a compound document when the shape holds an embedded file entry.
    /// </summary>
    /// <param name="shape">
    ///     The shape we are analyzing.
    /// </param>
    /// <param name="objectName">
    ///     Name of the object part.
    /// </param>
    /// <returns>
    ///     True if the object was stored this way.
    /// </returns>
    private bool TryWritePackage(ZenbeMex.Drawing.Shape shape, string objectName) {
        EmbeddedFile2 entry = shape.GetOleData() as EmbeddedFile2;
        if (entry == null) {
            return false;
        }
        // The value of shape attribute 4113 is passed through to build the compound document from
        // the file entry.
        CompoundDocument document = new CompoundDocument(OleEmbedding.OpenFromFileEntry((string) shape.GetShapeAttribute(4113), entry, true));
        objectSource = new DocumentSource(objectName);
        document.Save(objectSource.GetBuffer());
        return true;
    }

    /// <summary>
    ///     Reads the relationships of a package stream and copies the referenced parts into the output package.
    /// </summary>
    /// <param name="packageStream">
    ///     The binary data.
    /// </param>
    /// <param name="objectName">
    ///     Name of the object part.
    /// </param>
    private void WritePackageParts(Stream packageStream, string objectName) {
        Package package = new Package(packageStream);
        PathDataStream reader = new PathDataStream(package.GetParts()[StringTable2.Lookup(-2076301317)].GetBuffer());
        while (reader.ReadToElement(StringTable2.Lookup(-2076435249))) {
            if (reader.GetLocalName() != StringTable2.Lookup(-2076294038)) {
                // For a non-matching element the reader skips ahead, but the attribute loop below
                // still runs for the current position.
                reader.SkipToEnd();
            }
            // An id defaults to empty, so the prefix test never fails on null; a relationship
            // without a target is ignored.
            string id = string.Empty;
            string target = null;
            while (reader.HasAttributes()) {
                string attributeName = reader.GetLocalName();
                if (attributeName == StringTable2.Lookup(-2076435227)) {
                    id = reader.GetValue();
                    continue;
                }
                if (attributeName == StringTable2.Lookup(-2076438199)) {
                    target = reader.GetValue();
                }
            }
            if (target != null) {
                // The relationship that matches both the id prefix and this target becomes the
                // object itself, and its id is kept for the class-id lookup in GetClassId.
                if (id.StartsWith(StringTable2.Lookup(-2076601668), StringComparison.Ordinal) && target == StringTable2.Lookup(-2076934812)) {
                    objectPath = string.Format(StringTable2.Lookup(-2076601654), objectName);
                    visitor.GetSettingsParts().Add(new NodeHeader(id, string.Format(StringTable2.Lookup(-2076583083), objectName)));
                    packageObjectId = id;
                    continue;
                }
                if (target.EndsWith(StringTable2.Lookup(-2076583023), StringComparison.Ordinal)) {
                    // Targets with this ending are neither copied nor listed in the settings
                    // parts.
                    continue;
                }
                string partName = string.Format(StringTable2.Lookup(-2076715407), target);
                string partPath = string.Format(StringTable2.Lookup(-2076897589), objectName, partName);
                DocumentSource part = package.GetParts()[partName];
                if (part != null) {
                    // A missing part is skipped, but its entry is still added to the settings
                    // parts.
                    visitor.GetPackage().GetParts().AddPart(new DocumentSource(partPath, part.GetBuffer()));
                }
                visitor.GetSettingsParts().Add(new NodeHeader(id, partPath));
            }
        }
    }

    /// <summary>
    ///     Finds the CLSID of the object held by the shape.
    /// </summary>
    /// <param name="shape">
    ///     Shape we are analyzing.
    /// </param>
    /// <returns>
    ///     CLSID (GUID), or an empty GUID when none is known.
    /// </returns>
    private string GetClassId(ZenbeMex.Drawing.Shape shape) {
        IDocumentWriter2 oleData = shape.GetOleData();
        string classId;
        if (oleData != null) {
            // A non-empty CLSID from the data wins unless it is the package class, which says
            // nothing about the real object.
            classId = oleData.GetFormat();
            if (classId != Guid.Empty.ToString()) {
                if (classId != OleEmbedding.PackageClassId.ToString()) {
                    return classId.ToUpper();
                }
            }
        }
        // After that, shape attribute 4113 is tried, then the package object id, which stays null
        // unless package parts were written.
        classId = LocaleEntry.GetCode((string) shape.GetShapeAttribute(4113));
        if (classId != Guid.Empty.ToString()) {
            return classId.Trim('{', '}').ToUpper();
        }
        classId = LocaleEntry.GetCode(ValueConverter2.ToProgId(packageObjectId));
        if (classId != Guid.Empty.ToString()) {
            return classId.Trim('{', '}').ToUpper();
        }
        // With no match, the empty GUID is written rather than leaving the attribute out.
        return Guid.Empty.ToString();
    }

    /// <summary>
    ///     Writes the replacement image of the shape, either stored in the package or linked.
    /// </summary>
    /// <param name="elementName">
    ///     Name of the element written for an embedded image.
    /// </param>
    /// <param name="shape">
    ///     The shape we are analyzing.
    /// </param>
    private void WriteReplacementImage(string elementName, ZenbeMex.Drawing.Shape shape) {
        ZenbeMex.Drawing.ImageData imageData = shape.ImageData;
        if (imageData.HasEmbeddedImage()) {
            byte[] imageBytes = imageData.ImageBytes;
            string imagePath = string.Format(StringTable2.Lookup(-2076601658), visitor.GetShapeIndex());
            DocumentSource imageSource = new DocumentSource(imagePath);
            visitor.GetPackage().GetParts().AddPart(imageSource);
            // The settings entry is added before the bytes are written into the part buffer.
            visitor.GetSettingsParts().Add(new NodeHeader(string.Empty, imagePath));
            imageSource.GetBuffer().Write(imageBytes, 0, imageBytes.Length);
            this.WriteImage(elementName, imagePath, null);
            // Only the embedded-image path sets the space-after flag; a linked image leaves it as
            // is.
            visitor.SetSpaceAfter(true);
            return;
        }
        if (imageData.IsLink) {
            string linkedPath = FormatHelper3.ResolveLinkTarget(imageData.SourceFullName, visitor.GetDocument().GetOriginalFileName(), true);
            // An image that is neither embedded nor linked writes no element.
            this.WriteImage(StringTable2.Lookup(-2076306616), linkedPath, null);
        }
    }

    /// <summary>
    ///     Writes an element that refers to an object or image part.
    /// </summary>
    /// <param name="elementName">
    ///     Name of the element.
    /// </param>
    /// <param name="path">
    ///     Path of the referenced part.
    /// </param>
    /// <param name="classId">
    ///     Class id of the object - may be null.
    /// </param>
    private void WriteImage(string elementName, string path, string classId) {
        AttributeWriter2 writer = visitor.GetContentWriter();
        writer.WriteStartElement(elementName);
        writer.WriteAttribute(StringTable2.Lookup(-2076717652), path);
        writer.WriteAttribute(StringTable2.Lookup(-2076598817), StringTable2.Lookup(-2076255345));
        writer.WriteAttribute(StringTable2.Lookup(-2076602249), StringTable2.Lookup(-2076721029));
        writer.WriteAttribute(StringTable2.Lookup(-2076602266), StringTable2.Lookup(-2076602230));
        // A null classId is passed through when an image is written.
        writer.WriteAttribute(StringTable2.Lookup(-2076601062), classId);
        writer.WriteEndElement(StringTable2.Lookup(-2076973731));
    }
    
    #endregion
}
