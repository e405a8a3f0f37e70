/*
 * Chooses and builds a CAD reader for a stream. Load accepts only a RecoverableStream and takes
 * the name to test from the wrapped FileStream when there is one, otherwise from fileName.
 * GetFormat maps that name's extension to a format, and CreateReader instantiates the type
 * registered for it with a constructor argument list that depends on the format. Types enter the
 * readerTypes map only through RegisterReader, so a format must be registered before Load is
 * called for it, or the dictionary lookup throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats;

[Label]
internal static class CadReaderFactory
{
    /// <summary>
    /// Format-to-reader-type map read by CreateReader. Dictionary.Add throws on a second
    /// registration for the same format.
    /// </summary>
    private static Dictionary<EldeTixFormat, Type> readerTypes;

    public static IFinalizable Load(Stream stream, StreamContainer streamContainer, EldeTix image, CodePage2 codePage, string fileName)
    {
        RecoverableStream recoverableStream = stream as RecoverableStream;
        if (recoverableStream == null)
        {
            // A plain Stream of any other kind is rejected here, before any format is chosen.
            throw new NullReferenceException(StringTable.GetString(1522684053));
        }
        // A FileStream's own path takes priority over fileName, so the caller's name only decides
        // the format for streams that are not file streams.
        return CadReaderFactory.CreateReader((recoverableStream.GetInnerStream() is FileStream) ? CadReaderFactory.GetFormat(((FileStream)recoverableStream.GetInnerStream()).Name) : CadReaderFactory.GetFormat(fileName), stream, streamContainer, image, codePage);
    }

    private static EldeTixFormat GetFormat(string fileName)
    {
        // Only one extension, compared after lowering to invariant case, selects Dwg. Every other
        // name falls back to Dxf, including a name with no extension or a null name, because
        // Path.GetExtension(null) returns null and is replaced by an empty string.
        if (!((Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant() == StringTable.GetString(1522684046)))
        {
            return EldeTixFormat.Dxf;
        }
        return EldeTixFormat.Dwg;
    }

    private static IFinalizable CreateReader(EldeTixFormat format, Stream stream, StreamContainer streamContainer, EldeTix image, CodePage2 codePage)
    {
        switch (format)
        {
            case EldeTixFormat.Dxf:
                // Dxf readers are built from (stream, image, codePage) and Dwg readers from
                // (stream, streamContainer, image). A registered type without the matching
                // constructor makes Activator throw MissingMethodException.
                return (IFinalizable)Activator.CreateInstance(CadReaderFactory.readerTypes[format], new object[]
				{
					stream,
					image,
					codePage
				});
            case EldeTixFormat.Dwg:
                return (IFinalizable)Activator.CreateInstance(CadReaderFactory.readerTypes[format], new object[]
				{
					stream,
					streamContainer,
					image
				});
            default:
                return null;
        }
    }

    public static void RegisterReader(Type readerType, string formatName)
    {
        // The format name is parsed ignoring case, so "dxf" and "DXF" both register under Dxf. An
        // unknown name makes Enum.Parse throw ArgumentException.
        CadReaderFactory.readerTypes.Add((EldeTixFormat)Enum.Parse(typeof(EldeTixFormat), formatName, true), readerType);
    }

	static CadReaderFactory()
	{
		// The map is created before the initializer call, so any registration made during that
		// call finds it in place.
		CadReaderFactory.readerTypes = new Dictionary<EldeTixFormat, Type>();
        CompanionLoader.InvokeCompanionInitializer(CodecKind.Writers);
	}
}
