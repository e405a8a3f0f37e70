/*
 * Maps file extensions to FileFormat2 values and provides small stream helpers. A static table,
 * built once from StringTable entries, backs FindFormat, which lowercases the extension with the
 * invariant culture before the lookup and falls back to FileFormat2.Undefined. ReadBytes turns any
 * stream into a byte array, with shortcuts for MemoryStream and BufferingStream, and WrapStream
 * builds on it to return a ReadOnlyStreamWrapper over those bytes. CopyToBuffer copies a stream
 * into a new BufferingStream, and CloseEach and CloseQuietly close wrappers while swallowing any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GalnoRas.Viewer;
internal static class FileFormatLookup
{
	/// <summary>
	/// Extension-to-format table, filled only by the static constructor and afterwards only read by
	/// FindFormat. Because FindFormat lowercases its argument with the invariant culture, a key
	/// that contains any uppercase letter can never be matched.
	/// </summary>
	private static readonly Dictionary<string, FileFormat2> formats;
	/// <summary>
	/// Runs once, before the first use of any member of this class. Dictionary.Add throws
	/// ArgumentException when a key is already present, so every looked-up string must be distinct;
	/// a repeat would make this constructor fail, and every later access to the class would then
	/// throw TypeInitializationException.
	/// </summary>
	static FileFormatLookup()
	{
		formats = new Dictionary<string, FileFormat2>();
		// Each key comes from StringTable.Lookup by numeric id and only the target format is
		// visible here, so when adding an entry, check that the returned string is lowercase and
		// not already in the table.
		formats.Add(StringTable.Lookup(678470198), FileFormat2.Doc);
		formats.Add(StringTable.Lookup(678470156), FileFormat2.Docm);
		formats.Add(StringTable.Lookup(678470169), FileFormat2.Docx);
		formats.Add(StringTable.Lookup(678470166), FileFormat2.Chm);
		formats.Add(StringTable.Lookup(678470252), FileFormat2.Dot);
		formats.Add(StringTable.Lookup(678470266), FileFormat2.Dotm);
		formats.Add(StringTable.Lookup(678470263), FileFormat2.Dotx);
		formats.Add(StringTable.Lookup(678470220), FileFormat2.Rtf);
		formats.Add(StringTable.Lookup(678470234), FileFormat2.Txt);
		formats.Add(StringTable.Lookup(678470224), FileFormat2.Odt);
		formats.Add(StringTable.Lookup(678470062), FileFormat2.Ott);
		formats.Add(StringTable.Lookup(678470052), FileFormat2.Mobi);
		formats.Add(StringTable.Lookup(678470065), FileFormat2.Azw3);
		formats.Add(StringTable.Lookup(678470030), FileFormat2.Epub);
		formats.Add(StringTable.Lookup(678441385), FileFormat2.Cs);
		formats.Add(StringTable.Lookup(678459189), FileFormat2.Vb);
		formats.Add(StringTable.Lookup(678470043), FileFormat2.Asm);
		formats.Add(StringTable.Lookup(678470033), FileFormat2.As);
		formats.Add(StringTable.Lookup(678470120), FileFormat2.As3);
		formats.Add(StringTable.Lookup(678470118), FileFormat2.Bat);
		formats.Add(StringTable.Lookup(678442657), FileFormat2.C);
		formats.Add(StringTable.Lookup(678470140), FileFormat2.Cc);
		formats.Add(StringTable.Lookup(678470091), FileFormat2.Cxx);
		formats.Add(StringTable.Lookup(678470081), FileFormat2.Cmake);
		formats.Add(StringTable.Lookup(678441350), FileFormat2.Cpp);
		formats.Add(StringTable.Lookup(678442681), FileFormat2.Css);
		formats.Add(StringTable.Lookup(678470109), FileFormat2.Diff);
		formats.Add(StringTable.Lookup(678469930), FileFormat2.Erb);
		formats.Add(StringTable.Lookup(678469920), FileFormat2.Groovy);
		formats.Add(StringTable.Lookup(678469939), FileFormat2.H);
		formats.Add(StringTable.Lookup(678469899), FileFormat2.Haml);
		formats.Add(StringTable.Lookup(678469888), FileFormat2.Hh);
		formats.Add(StringTable.Lookup(678435969), FileFormat2.Java);
		formats.Add(StringTable.Lookup(678433068), FileFormat2.Json);
		formats.Add(StringTable.Lookup(678469919), FileFormat2.Less);
		formats.Add(StringTable.Lookup(678469908), FileFormat2.Log);
		formats.Add(StringTable.Lookup(678469986), FileFormat2.M);
		formats.Add(StringTable.Lookup(678470010), FileFormat2.Make);
		formats.Add(StringTable.Lookup(678470007), FileFormat2.Ml);
		formats.Add(StringTable.Lookup(678455311), FileFormat2.Md);
		formats.Add(StringTable.Lookup(678469966), FileFormat2.Mm);
		formats.Add(StringTable.Lookup(678455302), FileFormat2.Php);
		formats.Add(StringTable.Lookup(678469957), FileFormat2.Pl);
		formats.Add(StringTable.Lookup(678469980), FileFormat2.Properties);
		formats.Add(StringTable.Lookup(678469795), FileFormat2.Py);
		formats.Add(StringTable.Lookup(678469818), FileFormat2.Rb);
		formats.Add(StringTable.Lookup(678469809), FileFormat2.Rst);
		formats.Add(StringTable.Lookup(678469775), FileFormat2.Sass);
		formats.Add(StringTable.Lookup(678469764), FileFormat2.Scala);
		formats.Add(StringTable.Lookup(678469776), FileFormat2.Scm);
		formats.Add(StringTable.Lookup(678469870), FileFormat2.Script);
		formats.Add(StringTable.Lookup(678469881), FileFormat2.Sh);
		formats.Add(StringTable.Lookup(678469872), FileFormat2.Sml);
		formats.Add(StringTable.Lookup(678453808), FileFormat2.Sql);
		formats.Add(StringTable.Lookup(678469838), FileFormat2.Vim);
		formats.Add(StringTable.Lookup(678469828), FileFormat2.Yaml);
		// Dictionary lookup ignores insertion order, so a new entry can go anywhere in this list;
		// only key uniqueness matters.
		formats.Add(StringTable.Lookup(678469841), FileFormat2.Xls);
		formats.Add(StringTable.Lookup(678469679), FileFormat2.Xlsx);
		formats.Add(StringTable.Lookup(678469668), FileFormat2.Xlsm);
		formats.Add(StringTable.Lookup(678469681), FileFormat2.Xlsb);
		formats.Add(StringTable.Lookup(678469646), FileFormat2.Csv);
		formats.Add(StringTable.Lookup(678469636), FileFormat2.Xls2003);
		formats.Add(StringTable.Lookup(678469654), FileFormat2.Ods);
		formats.Add(StringTable.Lookup(678469740), FileFormat2.Fods);
		formats.Add(StringTable.Lookup(678469753), FileFormat2.Ots);
		formats.Add(StringTable.Lookup(678469751), FileFormat2.Xltx);
		formats.Add(StringTable.Lookup(678469708), FileFormat2.Xltm);
		formats.Add(StringTable.Lookup(678469721), FileFormat2.Xlt);
		formats.Add(StringTable.Lookup(678469719), FileFormat2.Garvira);
		formats.Add(StringTable.Lookup(678471597), FileFormat2.Xlam);
		formats.Add(StringTable.Lookup(678471610), FileFormat2.Sxc);
		formats.Add(StringTable.Lookup(678471600), FileFormat2.Numbers);
		formats.Add(StringTable.Lookup(678471554), FileFormat2.Ppt);
		formats.Add(StringTable.Lookup(678471576), FileFormat2.Pps);
		formats.Add(StringTable.Lookup(678471574), FileFormat2.Pptx);
		formats.Add(StringTable.Lookup(678471651), FileFormat2.Ppsx);
		formats.Add(StringTable.Lookup(678471672), FileFormat2.Odp);
		formats.Add(StringTable.Lookup(678471670), FileFormat2.Fodp);
		formats.Add(StringTable.Lookup(678471619), FileFormat2.Otp);
		formats.Add(StringTable.Lookup(678471641), FileFormat2.Pot);
		formats.Add(StringTable.Lookup(678471639), FileFormat2.Potx);
		formats.Add(StringTable.Lookup(678471468), FileFormat2.Potm);
		formats.Add(StringTable.Lookup(678471481), FileFormat2.Pptm);
		formats.Add(StringTable.Lookup(678471478), FileFormat2.Ppsm);
		formats.Add(StringTable.Lookup(678471427), FileFormat2.Pdf);
		formats.Add(StringTable.Lookup(678471449), FileFormat2.Tex);
		formats.Add(StringTable.Lookup(678471447), FileFormat2.Ps);
		formats.Add(StringTable.Lookup(678471534), FileFormat2.Eps);
		formats.Add(StringTable.Lookup(678471524), FileFormat2.Pcl);
		formats.Add(StringTable.Lookup(678471538), FileFormat2.Ofd);
		formats.Add(StringTable.Lookup(678459239), FileFormat2.Xml);
		formats.Add(StringTable.Lookup(678435979), FileFormat2.Htm);
		formats.Add(StringTable.Lookup(678436425), FileFormat2.Html);
		formats.Add(StringTable.Lookup(678471496), FileFormat2.Html5);
		formats.Add(StringTable.Lookup(678471492), FileFormat2.Oxps);
		formats.Add(StringTable.Lookup(678471505), FileFormat2.Xps);
		formats.Add(StringTable.Lookup(678471343), FileFormat2.Tiff);
		formats.Add(StringTable.Lookup(678471332), FileFormat2.Tif);
		formats.Add(StringTable.Lookup(678471346), FileFormat2.Jpeg);
		formats.Add(StringTable.Lookup(678471311), FileFormat2.Jpg);
		formats.Add(StringTable.Lookup(678471301), FileFormat2.Png);
		formats.Add(StringTable.Lookup(678471315), FileFormat2.Gif);
		formats.Add(StringTable.Lookup(678471401), FileFormat2.Apng);
		formats.Add(StringTable.Lookup(678471398), FileFormat2.Bmp);
		formats.Add(StringTable.Lookup(678471420), FileFormat2.Tga);
		formats.Add(StringTable.Lookup(678471370), FileFormat2.Ico);
		formats.Add(StringTable.Lookup(678471360), FileFormat2.Ai);
		formats.Add(StringTable.Lookup(678471391), FileFormat2.Psd);
		formats.Add(StringTable.Lookup(678471381), FileFormat2.Psb);
		formats.Add(StringTable.Lookup(678471203), FileFormat2.Djvu);
		formats.Add(StringTable.Lookup(678471224), FileFormat2.Wmf);
		formats.Add(StringTable.Lookup(678471222), FileFormat2.Wmz);
		formats.Add(StringTable.Lookup(678471180), FileFormat2.Emf);
		formats.Add(StringTable.Lookup(678471194), FileFormat2.Emz);
		formats.Add(StringTable.Lookup(678471184), FileFormat2.Dcm);
		formats.Add(StringTable.Lookup(678471278), FileFormat2.Webp);
		formats.Add(StringTable.Lookup(678471291), FileFormat2.Dng);
		formats.Add(StringTable.Lookup(678471281), FileFormat2.Svg);
		formats.Add(StringTable.Lookup(678471247), FileFormat2.Svgz);
		formats.Add(StringTable.Lookup(678471236), FileFormat2.Jp2);
		formats.Add(StringTable.Lookup(678471250), FileFormat2.Fodg);
		formats.Add(StringTable.Lookup(678471087), FileFormat2.Odg);
		formats.Add(StringTable.Lookup(678471077), FileFormat2.J2c);
		formats.Add(StringTable.Lookup(678471091), FileFormat2.J2k);
		formats.Add(StringTable.Lookup(678471049), FileFormat2.Jpc);
		formats.Add(StringTable.Lookup(678471047), FileFormat2.Jpx);
		formats.Add(StringTable.Lookup(678471069), FileFormat2.Jpf);
		formats.Add(StringTable.Lookup(678471147), FileFormat2.Jpm);
		formats.Add(StringTable.Lookup(678471137), FileFormat2.Cgm);
		formats.Add(StringTable.Lookup(678471167), FileFormat2.Cdr);
		formats.Add(StringTable.Lookup(678471157), FileFormat2.Cmx);
		formats.Add(StringTable.Lookup(678471107), FileFormat2.Dib);
		formats.Add(StringTable.Lookup(678471129), FileFormat2.Jls);
		formats.Add(StringTable.Lookup(678471127), FileFormat2.Otg);
		formats.Add(StringTable.Lookup(678470957), FileFormat2.Jfif);
		formats.Add(StringTable.Lookup(678470970), FileFormat2.Heic);
		formats.Add(StringTable.Lookup(678470967), FileFormat2.Avif);
		// Gzip is mapped here and again a few lines down under a different key, so the mapping is
		// many-to-one in places.
		formats.Add(StringTable.Lookup(678470924), FileFormat2.Gzip);
		formats.Add(StringTable.Lookup(678470939), FileFormat2.Zip);
		formats.Add(StringTable.Lookup(678470929), FileFormat2.Tar);
		formats.Add(StringTable.Lookup(678471023), FileFormat2.Bz2);
		formats.Add(StringTable.Lookup(678471013), FileFormat2.Rar);
		formats.Add(StringTable.Lookup(678471027), FileFormat2.Gzip);
		// Two keys both map to SevenZ; FindFormat returns only the enum value, so callers cannot
		// tell which of the two keys was given.
		formats.Add(StringTable.Lookup(678470984), FileFormat2.SevenZ);
		formats.Add(StringTable.Lookup(678470983), FileFormat2.SevenZ);
		formats.Add(StringTable.Lookup(678470994), FileFormat2.Lz);
		formats.Add(StringTable.Lookup(678470825), FileFormat2.Cpio);
		formats.Add(StringTable.Lookup(678470822), FileFormat2.Xz);
		formats.Add(StringTable.Lookup(678470845), FileFormat2.Txz);
		formats.Add(StringTable.Lookup(678470795), FileFormat2.Xzip);
		formats.Add(StringTable.Lookup(678470784), FileFormat2.Cab);
		formats.Add(StringTable.Lookup(678470814), FileFormat2.Z);
		formats.Add(StringTable.Lookup(678470806), FileFormat2.Lzma);
		formats.Add(StringTable.Lookup(678470883), FileFormat2.Iso);
		formats.Add(StringTable.Lookup(678470905), FileFormat2.Uue);
		formats.Add(StringTable.Lookup(678470903), FileFormat2.Lha);
		formats.Add(StringTable.Lookup(678470861), FileFormat2.Lz4);
		formats.Add(StringTable.Lookup(678470875), FileFormat2.Tgz);
		formats.Add(StringTable.Lookup(678470865), FileFormat2.Zst);
		formats.Add(StringTable.Lookup(678470703), FileFormat2.Tzst);
		formats.Add(StringTable.Lookup(678470692), FileFormat2.TarZst);
		// PowerShellScript and PowerShellScriptModule are each registered under two keys, here and
		// two lines below, while the manifest format further down has a single key.
		formats.Add(StringTable.Lookup(678453818), FileFormat2.PowerShellScript);
		formats.Add(StringTable.Lookup(678470711), FileFormat2.PowerShellScriptModule);
		formats.Add(StringTable.Lookup(678470668), FileFormat2.PowerShellScript);
		formats.Add(StringTable.Lookup(678470677), FileFormat2.PowerShellScriptModule);
		formats.Add(StringTable.Lookup(678470768), FileFormat2.PowerhShellScriptModuleManifest);
		formats.Add(StringTable.Lookup(678476714), FileFormat2.Mpt);
		formats.Add(StringTable.Lookup(678476704), FileFormat2.Mpp);
		formats.Add(StringTable.Lookup(678476734), FileFormat2.Mpx);
		formats.Add(StringTable.Lookup(678476724), FileFormat2.Xer);
		formats.Add(StringTable.Lookup(678476674), FileFormat2.Msg);
		formats.Add(StringTable.Lookup(678476696), FileFormat2.Eml);
		formats.Add(StringTable.Lookup(678476694), FileFormat2.Mbox);
		formats.Add(StringTable.Lookup(678476771), FileFormat2.Emlx);
		formats.Add(StringTable.Lookup(678476792), FileFormat2.Pst);
		formats.Add(StringTable.Lookup(678476790), FileFormat2.Ost);
		formats.Add(StringTable.Lookup(678476748), FileFormat2.Vcf);
		formats.Add(StringTable.Lookup(678476762), FileFormat2.Vcard);
		formats.Add(StringTable.Lookup(678476758), FileFormat2.Mht);
		formats.Add(StringTable.Lookup(678476588), FileFormat2.Nsf);
		formats.Add(StringTable.Lookup(678476602), FileFormat2.Olm);
		formats.Add(StringTable.Lookup(678476592), FileFormat2.Vsd);
		formats.Add(StringTable.Lookup(678476558), FileFormat2.Vsdx);
		formats.Add(StringTable.Lookup(678476571), FileFormat2.Vss);
		formats.Add(StringTable.Lookup(678476561), FileFormat2.Vst);
		formats.Add(StringTable.Lookup(678476655), FileFormat2.Vsx);
		formats.Add(StringTable.Lookup(678476645), FileFormat2.Vtx);
		formats.Add(StringTable.Lookup(678476659), FileFormat2.Vdw);
		formats.Add(StringTable.Lookup(678476617), FileFormat2.Vdx);
		formats.Add(StringTable.Lookup(678476615), FileFormat2.Vssx);
		formats.Add(StringTable.Lookup(678476636), FileFormat2.Vstx);
		formats.Add(StringTable.Lookup(678476457), FileFormat2.Vsdm);
		formats.Add(StringTable.Lookup(678476454), FileFormat2.Vssm);
		formats.Add(StringTable.Lookup(678476467), FileFormat2.Vstm);
		formats.Add(StringTable.Lookup(678433237), FileFormat2.Js);
		formats.Add(StringTable.Lookup(678476424), FileFormat2.Dxf);
		formats.Add(StringTable.Lookup(678476422), FileFormat2.Dwg);
		formats.Add(StringTable.Lookup(678476444), FileFormat2.Dwt);
		formats.Add(StringTable.Lookup(678476522), FileFormat2.Dgn);
		formats.Add(StringTable.Lookup(678476512), FileFormat2.Dwf);
		formats.Add(StringTable.Lookup(678476542), FileFormat2.Dwfx);
		formats.Add(StringTable.Lookup(678476491), FileFormat2.Stl);
		formats.Add(StringTable.Lookup(678476481), FileFormat2.Ifc);
		formats.Add(StringTable.Lookup(678476511), FileFormat2.Plt);
		formats.Add(StringTable.Lookup(678476501), FileFormat2.Cf2);
		formats.Add(StringTable.Lookup(678476323), FileFormat2.Hpg);
		formats.Add(StringTable.Lookup(678476345), FileFormat2.Hpgl);
		formats.Add(StringTable.Lookup(678476342), FileFormat2.Igs);
		formats.Add(StringTable.Lookup(678439008), FileFormat2.Obj);
		formats.Add(StringTable.Lookup(678476300), FileFormat2.One);
		formats.Add(StringTable.Lookup(678476314), FileFormat2.Fbx);
		formats.Add(StringTable.Lookup(678476304), FileFormat2.Wav);
		formats.Add(StringTable.Lookup(678476398), FileFormat2.Mp3);
	}
	/// <summary>
	/// Reads the whole stream through ReadBytes and wraps the resulting array. The source stream is
	/// left open, and any stream other than a MemoryStream or BufferingStream is left positioned at
	/// its end.
	/// </summary>
	public static ReadOnlyStreamWrapper WrapStream(Stream stream)
	{
		return new ReadOnlyStreamWrapper(ReadBytes(stream));
	}
	/// <summary>
	/// Copies from the start of the stream whatever its current position, so the stream must
	/// support seeking; Seek on a stream that does not support it throws NotSupportedException.
	/// </summary>
	public static BufferingStream CopyToBuffer(Stream stream)
	{
		// 16 KB scratch buffer; each Read may return fewer bytes than this.
		byte[] text = new byte[16384];
		// Created before the source is touched; if Seek or Read throws, the partly filled buffer
		// is simply dropped.
		BufferingStream result = new BufferingStream();
		stream.Seek(0L, SeekOrigin.Begin);
		int num;
		// Read returns 0 only at the end of the stream. For a 20000-byte stream this loop reads
		// 16384 bytes, then 3616, then gets 0 and stops.
		while ((num = stream.Read(text, 0, text.Length)) > 0)
		{
			// Only num bytes are written, so stale data left in text by an earlier, longer read
			// never reaches the result.
			result.Write(text, 0, num);
		}
		return result;
	}
	public static byte[] ReadBytes(Stream stream)
	{
		// MemoryStream.ToArray copies the entire contents whatever the current position, so this
		// path neither seeks nor reads.
		if (stream is MemoryStream)
		{
			return ((MemoryStream)stream).ToArray();
		}
		// BufferingStream supplies its own whole-content read, so it is not copied block by block.
		if (stream is BufferingStream)
		{
			return ((BufferingStream)stream).ReadAllBytes();
		}
		// Fallback for every other stream type.
		byte[] text = new byte[16384];
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// Rewinds before copying so the result always holds the full stream from byte 0, not
			// just the part after the current position; this requires a seekable stream.
			stream.Seek(0L, SeekOrigin.Begin);
			int count;
			// For a 40000-byte stream this reads 16384, 16384 and 7232 bytes, then gets 0 and
			// stops.
			while ((count = stream.Read(text, 0, text.Length)) > 0)
			{
				memoryStream.Write(text, 0, count);
			}
			// ToArray returns a new array sized to the bytes written, and the using block disposes
			// the MemoryStream after the array is taken.
			return memoryStream.ToArray();
		}
	}
	/// <summary>
	/// Closes the wrappers in array order. Each close goes through CloseQuietly, so a failure on
	/// one does not stop the rest; a null array still throws NullReferenceException from the
	/// foreach.
	/// </summary>
	public static void CloseEach(StreamWrapper[] wrappers)
	{
		StreamWrapper[] array = wrappers;
		foreach (StreamWrapper wrapper in array)
		{
			CloseQuietly(wrapper);
		}
	}
	/// <summary>
	/// Swallows every exception from Close, including the NullReferenceException a null wrapper
	/// raises, so callers get no sign that closing failed.
	/// </summary>
	public static void CloseQuietly(StreamWrapper wrapper)
	{
		try
		{
			wrapper.Close();
		}
		catch
		{
		}
	}
	/// <summary>
	/// True only for null or zero-length strings; a string of spaces counts as not blank.
	/// </summary>
	public static bool IsBlank(string s)
	{
		return string.IsNullOrEmpty(s);
	}
	/// <summary>
	/// Returns FileFormat2.Undefined for any extension that is not in the table and throws
	/// NullReferenceException for null. An argument that differs from a lowercase key only in
	/// letter case finds the same entry.
	/// </summary>
	public static FileFormat2 FindFormat(string extension)
	{
		// The extension is lowercased twice, once for ContainsKey and once for the indexer, so a
		// hit costs two lookups. Both calls use the invariant culture, so the result does not
		// change with the current thread culture, as it could with the Turkish dotted and dotless
		// i.
		if (!formats.ContainsKey(extension.ToLower(CultureInfo.InvariantCulture)))
		{
			return FileFormat2.Undefined;
		}
		return formats[extension.ToLower(CultureInfo.InvariantCulture)];
	}
}
