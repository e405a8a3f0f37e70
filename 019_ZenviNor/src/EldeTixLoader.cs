/*
 * Picks a CAD loader type by file format and builds it by reflection. RegisterType fills the type
 * table by format name. Load needs a SharedStream and takes the format from the inner FileStream's
 * name, or else from the name passed in. Create then passes format-specific constructor arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.ImageOptions;

internal static class EldeTixLoader
{
	private static readonly Dictionary<CadFileFormat2, Type> loaderTypes;

	static EldeTixLoader()
	{
		loaderTypes = new Dictionary<CadFileFormat2, Type>();
		Bootstrapper.LoadAssembly(ConfigKey.Cad);
	}

	internal static ICloseable Load(Stream A_0, StreamContainer A_1, EldeTix A_2, CodePages A_3, string A_4)
	{
		SharedStream sharedStream = A_0 as SharedStream;
		if (sharedStream == null)
		{
			// Any other stream type, or null, throws here.
			throw new NullReferenceException(ResourceStrings2.GetString(-923293163));
		}
		return Create(sharedStream.GetInnerStream() is FileStream ? GetFileType(((FileStream)sharedStream.GetInnerStream()).Name, A_2.FileFormat) : GetFileType(A_4, A_2.FileFormat), A_0, A_1, A_2, A_3);
	}

	private static CadFileFormat2 GetFileType(string A_0, HeaderFlag A_1)
	{
		string text = (Path.GetExtension(A_0) ?? string.Empty).ToLowerInvariant();
		// With no extension the header flag decides: Dwg gives Dwg, anything else gives Dxf.
		if (string.IsNullOrEmpty(text))
		{
			if (A_1 != HeaderFlag.Dwg)
			{
				return CadFileFormat2.Dxf;
			}
			return CadFileFormat2.Dwg;
		}
		// Only an extension equal to this resource string gives Dwg; every other extension gives
		// Dxf.
		if (!(text == ResourceStrings2.GetString(-923312016)))
		{
			return CadFileFormat2.Dxf;
		}
		return CadFileFormat2.Dwg;
	}

	private static ICloseable Create(CadFileFormat2 A_0, Stream A_1, StreamContainer A_2, EldeTix A_3, CodePages A_4)
	{
		switch (A_0)
		{
		case CadFileFormat2.Dxf:
			// The dictionary indexer throws KeyNotFoundException if no type was registered for the
			// format.
			return (ICloseable)Activator.CreateInstance(loaderTypes[A_0], new object[6]
			{
				A_1,
				A_3,
				RasterizationQualityValue.Medium,
				CadFileFormat.Ascii,
				true,
				A_4
			});
		case CadFileFormat2.Dwg:
			return (ICloseable)Activator.CreateInstance(loaderTypes[A_0], new object[3] { A_1, A_2, A_3 });
		default:
			return null;
		}
	}

	internal static void RegisterType(Type A_0, string A_1)
	{
		// The format name is parsed case-insensitively. An unknown name throws from Enum.Parse,
		// and registering the same format twice throws from Dictionary.Add.
		loaderTypes.Add((CadFileFormat2)Enum.Parse(typeof(CadFileFormat2), A_1, true), A_0);
	}
}
