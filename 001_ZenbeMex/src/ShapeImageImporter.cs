/*
 * Reads a shape from the current token stream into a Shape. ImportShape takes the name given by
 * the current token's aavj and passes the attributes to ProcessShapeAttributes. It then reads
 * child items until that name ends and inserts the shape through czir unless it is already a
 * direct child. The source attribute either stores a path or pulls bytes from a package part,
 * converting them and caching them by content; the resulting class id or data value then sets
 * OleFormat.ProgId.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;

internal static class ShapeImageImporter
{
    internal static void ImportShape(DocumentContext3 context, CompositeNode compositeNode, Shape shape)
    {
        context.SetPendingText(null);
        string text = context.GetCurrentToken().aavj();
        ImportShapeData(context, shape, text);
        ReadChildElements(context, shape, text);
        // A null composite node still goes to czir; the direct-children check stops the same shape
        // from being inserted twice.
        if (compositeNode == null || !compositeNode.GetChildNodes(NodeType.Any, isDeep: false).Contains(shape))
        {
            context.czir(compositeNode, shape);
        }
    }

    internal static void ImportShapeData(DocumentContext3 context, Shape shape, string text)
    {
        ProcessShapeAttributes(context, shape, text, false);
    }

    internal static void ProcessShapeAttributes(DocumentContext3 context, Shape shape, string text, bool extractImage)
    {
        string attributeName;
        TokenReader4 reader = context.GetCurrentToken();
        string data = null;
        string clsid = null;
        // Attributes are handled in order, and if the source or data attribute repeats, the last
        // one wins; clsid is overwritten on each source attribute.
        while (reader.aavb())
        {
            attributeName = reader.aavj();
            if (attributeName == jqq.cgza(1247103682))
            {
                clsid = ImportSource(context, shape, text, extractImage);
                continue;
            }

            if (attributeName == jqq.cgza(1247751138))
            {
                data = reader.aavm();
                continue;
            }

            // Attributes in this list are not imported; each one only raises a MajorFormattingLoss
            // warning carrying the name.
            if (attributeName == jqq.cgza(1247211131)
                || attributeName == jqq.cgza(1247136171)
                || attributeName == jqq.cgza(1247103616)
                || attributeName == jqq.cgza(1247751105)
                || attributeName == jqq.cgza(1247612326)
                || attributeName == jqq.cgza(1247751123)
                || attributeName == jqq.cgza(1247139446)
                || attributeName == jqq.cgza(1247571712)
                || attributeName == jqq.cgza(1247210752))
            {
                context.czir(WarningType.MajorFormattingLoss, false, text);
                continue;
            }

            // Any other attribute goes to czir with the name and the attribute name.
            context.czir(text, reader.aavj());
        }

        ApplyProgId(shape, text, clsid, data);
    }

    private static string ImportSource(DocumentContext3 context, Shape shape, string text, bool extractImage)
    {
        string text2 = context.GetCurrentToken().aavm();
        string text3 = null;
        // Values starting with any of three fixed prefixes are kept as a path on the shape, and
        // other values are resolved as package parts below. Only the branch through
        // ImportOleObject can return a non-null class id.
        if (text2.StartsWith(jqq.cgza(1247751091), StringComparison.Ordinal) || text2.StartsWith(jqq.cgza(1247751087), StringComparison.Ordinal) || text2.StartsWith(jqq.cgza(1247751066), StringComparison.Ordinal))
        {
            if (text == jqq.cgza(1247751062) || text == jqq.cgza(1247103741))
            {
                shape.OleFormat.SourceFullName = WordValueConverter.EncodeFileName(text2);
            }

            if (text.EndsWith(jqq.cgza(1247211506), StringComparison.Ordinal))
            {
                shape.ImageData.SourceFullName = WordValueConverter.EncodeFileName(text2);
            }
        }
        else if (text == jqq.cgza(1247751062) || text == jqq.cgza(1247103741))
        {
            text3 = ImportOleObject(context, text2, shape);
        }
        else if (text.EndsWith(jqq.cgza(1247211506), StringComparison.Ordinal))
        {
            byte[] array = ReadImageBytes(context);
            if (array != null)
            {
                if (extractImage)
                {
                    shape.fevh().ajsn(array);
                }
                else
                {
                    shape.ImageData.fehr(array);
                }
            }
        }

        return text3;
    }

    private static void ApplyProgId(Shape shape, string text, string clsid, string data)
    {
        if (ShouldSkipProgId(shape, text))
            return;

        // clsid is preferred when dwlf holds for it and it differs from a fixed string; otherwise
        // data is used, and the chosen value is mapped through MapHashedKey.
        string progId = ((StringHelper.dwlf(clsid) && clsid != jqq.cgza(1247751045)) ? clsid : data);
        if (StringHelper.dwlf(progId))
        {
            shape.OleFormat.ProgId = DocumentCodeTables.MapHashedKey(progId);
        }
    }

    private static bool ShouldSkipProgId(Shape shape, string text)
    {
        // ProgId is left alone when the shape has no OleFormat, when dwlf holds for its current
        // ProgId, or when the name is not one of the two that also select ImportOleObject.
        return shape.OleFormat == null || StringHelper.dwlf(shape.OleFormat.ProgId) || (text != jqq.cgza(1247751062) && text != jqq.cgza(1247103741));
    }

    private static string ImportOleObject(DocumentContext3 context, string path, Shape shape)
    {
        byte[] array = ReadImageBytes(context);
        // With no package part, the path is stored as ImageData.SourceFullName and no class id is
        // returned.
        if (array == null)
        {
            shape.ImageData.SourceFullName = WordValueConverter.EncodeFileName(path);
            return null;
        }

        BinaryContainer package = new BinaryContainer(new MemoryStream(array));
        BinaryMetadataRecord classInfo = WordValueConverter.LoadEmbeddedFont(package.bicv());
        OleFormat oleFormat = shape.OleFormat;
        oleFormat.felc(CreateOleSource(context, classInfo, package, path));
        if (classInfo != null && StringHelper.dwlf(classInfo.GetDisplayName()))
        {
            oleFormat.ProgId = classInfo.GetDisplayName();
        }

        // The returned class id becomes clsid in ProcessShapeAttributes, but ApplyProgId skips the
        // shape if ProgId was already set from the display name above.
        return oleFormat.Clsid.ToString();
    }

    private static ITextFormatter CreateOleSource(DocumentContext3 context, BinaryMetadataRecord itemInfoForPackage, BinaryContainer package, string text)
    {
        // Only a path whose property value equals a fixed string gets a kind lookup; every other
        // path keeps the whole package as an EmbeddedObjectSource.
        if (WordValueConverter.GetPropertyValue(context, text) != jqq.cgza(1247590970))
        {
            return new EmbeddedObjectSource(package.bicv());
        }

        string text2;
        if (itemInfoForPackage == null)
        {
            // The default kind is the same key that is compared at the end, so a missing class
            // record falls back to EmbeddedObjectSource.
            text2 = jqq.cgza(1247591134);
        }
        else if (StringHelper.dwlf(itemInfoForPackage.GetDisplayName()) && itemInfoForPackage.GetDisplayName().EndsWith(jqq.cgza(1247750994), StringComparison.Ordinal))
        {
            text2 = DocumentCodeTables.MapNameToGroup(itemInfoForPackage.GetDisplayName());
        }
        else
        {
            text2 = DocumentCodeTables.MapGuidToKind(itemInfoForPackage.GetIdentifier().ToString());
        }

        if (text2 != jqq.cgza(1247591134))
        {
            return new EmbeddedObject(package.bicv().exna(jqq.cgza(1247245069)), text2, text);
        }

        return new EmbeddedObjectSource(package.bicv());
    }

    private static void ReadChildElements(DocumentContext3 context, Shape shape, string endTag)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.aaux(endTag))
        {
            // Each child is offered to czir first. Unhandled children with one of the three listed
            // names raise a DataLoss warning, and all others are skipped through aauy.
            if (!context.czir(shape.fevz()))
            {
                string name = reader.aavj();
                if (name == jqq.cgza(1247750984) || name == jqq.cgza(1247038764) || name == jqq.cgza(1247024177))
                {
                    context.czir(WarningType.DataLoss, true, jqq.cgza(1247750974));
                }
                else
                {
                    reader.aauy();
                }
            }
        }
    }

    private static byte[] ReadImageBytes(DocumentContext3 context)
    {
        // The part path comes from the current attribute value with a fixed substring removed,
        // inserted into a format string.
        string text = context.GetCurrentToken().aavm().Replace(jqq.cgza(1247798650), string.Empty);
        text = string.Format(jqq.cgza(1247210197), text);
        EmbeddedPart part = context.GetPackage().didt(new string[] { text });
        if (part == null)
        {
            return null;
        }

        byte[] array = ConvertImage(context, part.byeb());
        CacheKey3 key = DigestHelper.bvoo(array);
        // Converted bytes are cached by a digest of their content, so a second image with
        // identical bytes returns the array stored first, and both shapes share it.
        ByteArrayDictionary<byte[]> cache = context.GetImageBytes();
        byte[] result = cache[key];
        if (result == null)
        {
            result = array;
            cache.bkhn(key, result);
        }

        return result;
    }

    private static byte[] ConvertImage(DocumentContext3 context, MemoryStream imageStream)
    {
        ImageConverter converter = new ImageConverter(imageStream, new WarningForwarder(context.Options().WarningCallback), context.GetDocument().fcrx());
        // When bwus is false, the original stream bytes are returned unchanged. Otherwise the
        // converter's group shape is rendered to EMF with EmfPlusDual records, without the GDI EMF
        // renderer, on a page whose width and height come from bwwa and bwvz.
        if (!converter.bwus())
        {
            return imageStream.ToArray();
        }

        using (MemoryStream memoryStream = new MemoryStream())
        {
            GroupShape4 groupShape = converter.bwur();
            System.Drawing.SizeF pageSize = new System.Drawing.SizeF((float)converter.bwwa(), (float)converter.bwvz());
            ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFormat.Emf);
            imageSaveOptions.fics(System.Drawing.Imaging.EmfType.EmfPlusDual);
            imageSaveOptions.UseGdiEmfRenderer = false;
            ShapeImageRenderer.SaveToStream(groupShape, pageSize, memoryStream, imageSaveOptions, context.GetDocument().fcry().efjx());
            return StreamHelper2.ReadAllBytes(memoryStream);
        }
    }
}
