/*
 * Maps lowercase file extensions to DocumentFormat2 values and supplies small stream helpers. The
 * static constructor fills one dictionary before the class is first used, and GetFormatByExtension
 * only reads it, lowercasing its input so that "PDF" and "pdf" both give Pdf. The copy helpers
 * rewind their input and copy it in 16384-byte chunks, either into a BufferedCopyStream or into a
 * byte array that CreateReader wraps in a StreamSource. ReadAllBytes skips the copy loop for
 * MemoryStream and BufferedCopyStream inputs. CloseAll and CloseSafely close StreamWrapper2
 * objects and discard any exception a close throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using IO = System.IO;

internal static class FileFormatRegistry {
    /// <summary>
    /// Keys are extensions without a leading dot, in lowercase. The dictionary uses the default
    /// case-sensitive string comparer, so a key added with uppercase letters could never be found
    /// by GetFormatByExtension, which lowercases its input before looking it up.
    /// </summary>
    private static readonly Dictionary<string, DocumentFormat2> formatsByExtension;
    /// <summary>
    /// Runs once, before the first access to any member. Dictionary.Add throws ArgumentException on
    /// a repeated key, which would make this constructor fail and every later use of the class
    /// throw TypeInitializationException, so each key added here must be new.
    /// </summary>
    static FileFormatRegistry() {
        formatsByExtension = new Dictionary<string, DocumentFormat2>();
        formatsByExtension.Add("doc", DocumentFormat2.Doc);
        formatsByExtension.Add("docm", DocumentFormat2.Docm);
        formatsByExtension.Add("docx", DocumentFormat2.Docx);
        formatsByExtension.Add("chm", DocumentFormat2.Chm);
        formatsByExtension.Add("dot", DocumentFormat2.Dot);
        formatsByExtension.Add("dotm", DocumentFormat2.Dotm);
        formatsByExtension.Add("dotx", DocumentFormat2.Dotx);
        formatsByExtension.Add("rtf", DocumentFormat2.Rtf);
        formatsByExtension.Add("txt", DocumentFormat2.Txt);
        formatsByExtension.Add("odt", DocumentFormat2.Odt);
        formatsByExtension.Add("ott", DocumentFormat2.Ott);
        formatsByExtension.Add("mobi", DocumentFormat2.Mobi);
        formatsByExtension.Add("azw3", DocumentFormat2.Azw3);
        formatsByExtension.Add("cs", DocumentFormat2.Cs);
        formatsByExtension.Add("vb", DocumentFormat2.Vb);
        formatsByExtension.Add("asm", DocumentFormat2.Asm);
        formatsByExtension.Add("as", DocumentFormat2.As);
        formatsByExtension.Add("as3", DocumentFormat2.As3);
        formatsByExtension.Add("bat", DocumentFormat2.Bat);
        formatsByExtension.Add("c", DocumentFormat2.C);
        formatsByExtension.Add("cc", DocumentFormat2.Cc);
        formatsByExtension.Add("cxx", DocumentFormat2.Cxx);
        formatsByExtension.Add("cmake", DocumentFormat2.Cmake);
        formatsByExtension.Add("cpp", DocumentFormat2.Cpp);
        formatsByExtension.Add("css", DocumentFormat2.Css);
        formatsByExtension.Add("diff", DocumentFormat2.Diff);
        formatsByExtension.Add("erb", DocumentFormat2.Erb);
        formatsByExtension.Add("groovy", DocumentFormat2.Groovy);
        formatsByExtension.Add("h", DocumentFormat2.H);
        formatsByExtension.Add("haml", DocumentFormat2.Haml);
        formatsByExtension.Add("hh", DocumentFormat2.Hh);
        formatsByExtension.Add("java", DocumentFormat2.Java);
        formatsByExtension.Add("json", DocumentFormat2.Json);
        formatsByExtension.Add("less", DocumentFormat2.Less);
        formatsByExtension.Add("log", DocumentFormat2.Log);
        formatsByExtension.Add("m", DocumentFormat2.M);
        formatsByExtension.Add("make", DocumentFormat2.Make);
        formatsByExtension.Add("ml", DocumentFormat2.Ml);
        formatsByExtension.Add("md", DocumentFormat2.Md);
        formatsByExtension.Add("mm", DocumentFormat2.Mm);
        formatsByExtension.Add("php", DocumentFormat2.Php);
        formatsByExtension.Add("pl", DocumentFormat2.Pl);
        formatsByExtension.Add("properties", DocumentFormat2.Properties);
        formatsByExtension.Add("py", DocumentFormat2.Py);
        formatsByExtension.Add("rb", DocumentFormat2.Rb);
        formatsByExtension.Add("rst", DocumentFormat2.Rst);
        formatsByExtension.Add("sass", DocumentFormat2.Sass);
        formatsByExtension.Add("scala", DocumentFormat2.Scala);
        formatsByExtension.Add("scm", DocumentFormat2.Scm);
        formatsByExtension.Add("script", DocumentFormat2.Script);
        formatsByExtension.Add("sh", DocumentFormat2.Sh);
        formatsByExtension.Add("sml", DocumentFormat2.Sml);
        formatsByExtension.Add("sql", DocumentFormat2.Sql);
        formatsByExtension.Add("vim", DocumentFormat2.Vim);
        formatsByExtension.Add("yaml", DocumentFormat2.Yaml);
        formatsByExtension.Add("xls", DocumentFormat2.Xls);
        formatsByExtension.Add("xlsx", DocumentFormat2.Xlsx);
        formatsByExtension.Add("xlsm", DocumentFormat2.Xlsm);
        formatsByExtension.Add("xlsb", DocumentFormat2.Xlsb);
        formatsByExtension.Add("csv", DocumentFormat2.Csv);
        formatsByExtension.Add("xls2003", DocumentFormat2.Xls2003);
        formatsByExtension.Add("ods", DocumentFormat2.Ods);
        formatsByExtension.Add("fods", DocumentFormat2.Fods);
        formatsByExtension.Add("ots", DocumentFormat2.Ots);
        formatsByExtension.Add("xltx", DocumentFormat2.Xltx);
        formatsByExtension.Add("xltm", DocumentFormat2.Xltm);
        formatsByExtension.Add("xlt", DocumentFormat2.Xlt);
        formatsByExtension.Add("garvira", DocumentFormat2.Garvira);
        formatsByExtension.Add("xlam", DocumentFormat2.Xlam);
        formatsByExtension.Add("sxc", DocumentFormat2.Sxc);
        formatsByExtension.Add("numbers", DocumentFormat2.Numbers);
        formatsByExtension.Add("ppt", DocumentFormat2.Ppt);
        formatsByExtension.Add("pps", DocumentFormat2.Pps);
        formatsByExtension.Add("pptx", DocumentFormat2.Pptx);
        formatsByExtension.Add("ppsx", DocumentFormat2.Ppsx);
        formatsByExtension.Add("odp", DocumentFormat2.Odp);
        formatsByExtension.Add("fodp", DocumentFormat2.Fodp);
        formatsByExtension.Add("otp", DocumentFormat2.Otp);
        formatsByExtension.Add("pot", DocumentFormat2.Pot);
        formatsByExtension.Add("potx", DocumentFormat2.Potx);
        formatsByExtension.Add("potm", DocumentFormat2.Potm);
        formatsByExtension.Add("pptm", DocumentFormat2.Pptm);
        formatsByExtension.Add("ppsm", DocumentFormat2.Ppsm);
        formatsByExtension.Add("pdf", DocumentFormat2.Pdf);
        formatsByExtension.Add("epub", DocumentFormat2.Epub);
        formatsByExtension.Add("tex", DocumentFormat2.Tex);
        formatsByExtension.Add("ps", DocumentFormat2.Ps);
        formatsByExtension.Add("eps", DocumentFormat2.Eps);
        formatsByExtension.Add("pcl", DocumentFormat2.Pcl);
        formatsByExtension.Add("xml", DocumentFormat2.Xml);
        formatsByExtension.Add("htm", DocumentFormat2.Htm);
        formatsByExtension.Add("html", DocumentFormat2.Html);
        formatsByExtension.Add("html5", DocumentFormat2.Html5);
        formatsByExtension.Add("oxps", DocumentFormat2.Oxps);
        formatsByExtension.Add("xps", DocumentFormat2.Xps);
        // tiff and tif map to two separate values rather than to one, as do jpeg and jpg below, so
        // code comparing formats must handle each pair as two cases.
        formatsByExtension.Add("tiff", DocumentFormat2.Tiff);
        formatsByExtension.Add("tif", DocumentFormat2.Tif);
        formatsByExtension.Add("jpeg", DocumentFormat2.Jpeg);
        formatsByExtension.Add("jpg", DocumentFormat2.Jpg);
        formatsByExtension.Add("jfif", DocumentFormat2.Jfif);
        formatsByExtension.Add("png", DocumentFormat2.Png);
        formatsByExtension.Add("gif", DocumentFormat2.Gif);
        formatsByExtension.Add("apng", DocumentFormat2.Apng);
        formatsByExtension.Add("bmp", DocumentFormat2.Bmp);
        formatsByExtension.Add("tga", DocumentFormat2.Tga);
        formatsByExtension.Add("ico", DocumentFormat2.Ico);
        formatsByExtension.Add("ai", DocumentFormat2.Ai);
        formatsByExtension.Add("psd", DocumentFormat2.Psd);
        formatsByExtension.Add("psb", DocumentFormat2.Psb);
        formatsByExtension.Add("djvu", DocumentFormat2.Djvu);
        formatsByExtension.Add("wmf", DocumentFormat2.Wmf);
        formatsByExtension.Add("wmz", DocumentFormat2.Wmz);
        formatsByExtension.Add("emf", DocumentFormat2.Emf);
        formatsByExtension.Add("emz", DocumentFormat2.Emz);
        formatsByExtension.Add("dcm", DocumentFormat2.Dcm);
        formatsByExtension.Add("webp", DocumentFormat2.Webp);
        formatsByExtension.Add("dng", DocumentFormat2.Dng);
        formatsByExtension.Add("svg", DocumentFormat2.Svg);
        formatsByExtension.Add("svgz", DocumentFormat2.Svgz);
        formatsByExtension.Add("jp2", DocumentFormat2.Jp2);
        formatsByExtension.Add("fodg", DocumentFormat2.Fodg);
        formatsByExtension.Add("odg", DocumentFormat2.Odg);
        formatsByExtension.Add("j2c", DocumentFormat2.J2c);
        formatsByExtension.Add("j2k", DocumentFormat2.J2k);
        formatsByExtension.Add("jpc", DocumentFormat2.Jpc);
        formatsByExtension.Add("jpx", DocumentFormat2.Jpx);
        formatsByExtension.Add("jpf", DocumentFormat2.Jpf);
        formatsByExtension.Add("jpm", DocumentFormat2.Jpm);
        formatsByExtension.Add("cgm", DocumentFormat2.Cgm);
        formatsByExtension.Add("cdr", DocumentFormat2.Cdr);
        formatsByExtension.Add("cmx", DocumentFormat2.Cmx);
        formatsByExtension.Add("dib", DocumentFormat2.Dib);
        formatsByExtension.Add("jls", DocumentFormat2.Jls);
        formatsByExtension.Add("otg", DocumentFormat2.Otg);
        // gz here and gzip further down both give Gzip, and xz and xzip, and 7z and sevenzip,
        // likewise share one value, so a returned format does not tell which of its extensions was
        // passed.
        formatsByExtension.Add("gz", DocumentFormat2.Gzip);
        formatsByExtension.Add("zip", DocumentFormat2.Zip);
        formatsByExtension.Add("tgz", DocumentFormat2.Tgz);
        formatsByExtension.Add("txz", DocumentFormat2.Txz);
        formatsByExtension.Add("xz", DocumentFormat2.Xzip);
        formatsByExtension.Add("xzip", DocumentFormat2.Xzip);
        formatsByExtension.Add("cpio", DocumentFormat2.Cpio);
        formatsByExtension.Add("tar", DocumentFormat2.Tar);
        formatsByExtension.Add("bz2", DocumentFormat2.Bz2);
        formatsByExtension.Add("rar", DocumentFormat2.Rar);
        formatsByExtension.Add("gzip", DocumentFormat2.Gzip);
        formatsByExtension.Add("7z", DocumentFormat2.SevenZip);
        formatsByExtension.Add("sevenzip", DocumentFormat2.SevenZip);
        // Each of the two PowerShell script values can be reached from its short extension and
        // also from a spelled-out key, which matches only when the caller passes that whole word.
        formatsByExtension.Add("ps1", DocumentFormat2.PowerShellScript);
        formatsByExtension.Add("psm1", DocumentFormat2.PowerShellScriptModule);
        formatsByExtension.Add("powershellscript", DocumentFormat2.PowerShellScript);
        formatsByExtension.Add("powershellscriptmodule", DocumentFormat2.PowerShellScriptModule);
        // This key is matched exactly as written, so only an input with this same spelling, in any
        // letter case, returns PowerhShellScriptModuleManifest.
        formatsByExtension.Add("powerhshellscriptmodulemanifest", DocumentFormat2.PowerhShellScriptModuleManifest);
        formatsByExtension.Add("mpt", DocumentFormat2.Mpt);
        formatsByExtension.Add("mpp", DocumentFormat2.Mpp);
        formatsByExtension.Add("mpx", DocumentFormat2.Mpx);
        formatsByExtension.Add("xer", DocumentFormat2.Xer);
        formatsByExtension.Add("msg", DocumentFormat2.Msg);
        formatsByExtension.Add("eml", DocumentFormat2.Eml);
        formatsByExtension.Add("mbox", DocumentFormat2.Mbox);
        formatsByExtension.Add("emlx", DocumentFormat2.Emlx);
        formatsByExtension.Add("pst", DocumentFormat2.Pst);
        formatsByExtension.Add("ost", DocumentFormat2.Ost);
        formatsByExtension.Add("vcf", DocumentFormat2.Vcf);
        formatsByExtension.Add("vcard", DocumentFormat2.Vcard);
        formatsByExtension.Add("mht", DocumentFormat2.Mht);
        formatsByExtension.Add("nsf", DocumentFormat2.Nsf);
        formatsByExtension.Add("vsd", DocumentFormat2.Vsd);
        formatsByExtension.Add("vsdx", DocumentFormat2.Vsdx);
        formatsByExtension.Add("vss", DocumentFormat2.Vss);
        formatsByExtension.Add("vst", DocumentFormat2.Vst);
        formatsByExtension.Add("vsx", DocumentFormat2.Vsx);
        formatsByExtension.Add("vtx", DocumentFormat2.Vtx);
        formatsByExtension.Add("vdw", DocumentFormat2.Vdw);
        formatsByExtension.Add("vdx", DocumentFormat2.Vdx);
        formatsByExtension.Add("vssx", DocumentFormat2.Vssx);
        formatsByExtension.Add("vstx", DocumentFormat2.Vstx);
        formatsByExtension.Add("vsdm", DocumentFormat2.Vsdm);
        formatsByExtension.Add("vssm", DocumentFormat2.Vssm);
        formatsByExtension.Add("vstm", DocumentFormat2.Vstm);
        formatsByExtension.Add("js", DocumentFormat2.Js);
        formatsByExtension.Add("dxf", DocumentFormat2.Dxf);
        formatsByExtension.Add("dwg", DocumentFormat2.Dwg);
        formatsByExtension.Add("dwt", DocumentFormat2.Dwt);
        formatsByExtension.Add("dgn", DocumentFormat2.Dgn);
        formatsByExtension.Add("dwf", DocumentFormat2.Dwf);
        formatsByExtension.Add("dwfx", DocumentFormat2.Dwfx);
        formatsByExtension.Add("stl", DocumentFormat2.Stl);
        formatsByExtension.Add("ifc", DocumentFormat2.Ifc);
        formatsByExtension.Add("plt", DocumentFormat2.Plt);
        formatsByExtension.Add("cf2", DocumentFormat2.Cf2);
        formatsByExtension.Add("hpg", DocumentFormat2.Hpg);
        formatsByExtension.Add("hpgl", DocumentFormat2.Hpgl);
        formatsByExtension.Add("igs", DocumentFormat2.Igs);
        formatsByExtension.Add("obj", DocumentFormat2.Obj);
        formatsByExtension.Add("one", DocumentFormat2.One);
        formatsByExtension.Add("fbx", DocumentFormat2.Fbx);
    }
	
	/// <summary>
	/// Builds the StreamSource from the full byte copy made by ReadAllBytes, so the same rewinding
	/// rules and the same MemoryStream and BufferedCopyStream shortcuts apply here.
	/// </summary>
	public static StreamSource CreateReader(IO.Stream inputStream) {return new StreamSource(ReadAllBytes(inputStream)); }
	
	/// <summary>
	/// Copies the whole input, from its start, into a new BufferedCopyStream and returns it. The
	/// input is left positioned at its end and is not closed or disposed here.
	/// </summary>
	public static BufferedCopyStream CopyToBuffer(IO.Stream inputStream) {
		// For a stream that fills every read, a 40000-byte input is copied as reads of 16384,
		// 16384 and 7232 bytes, and then a read of 0 ends the loop.
		var buffer = new Byte[16384];
		BufferedCopyStream result = new BufferedCopyStream();

		// Rewinding makes the copy complete even if the caller has already read part of the
		// stream. Seek throws NotSupportedException on a stream that cannot seek.
		inputStream.Seek(0, IO.SeekOrigin.Begin);
		int count;
		// Read may return fewer bytes than were asked for, so only count bytes are written each
		// time. A return of 0 marks the end of the stream.
		while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
			result.Write(buffer, 0, count);

		return result;
	}
	
	/// <summary>
	/// Chooses its route by the stream's type. A MemoryStream is copied straight from its contents,
	/// and a BufferedCopyStream uses its own ReadAllBytes. Any other stream is rewound and read
	/// into a temporary MemoryStream.
	/// </summary>
	public static Byte[] ReadAllBytes(IO.Stream inputStream) {
        // MemoryStream.ToArray returns the whole contents whatever the Position is, so no Seek is
        // needed and the stream's position is left unchanged.
        if (inputStream is IO.MemoryStream) return ((IO.MemoryStream)inputStream).ToArray();
        if(inputStream is BufferedCopyStream) return ((BufferedCopyStream)inputStream).ReadAllBytes();
			
		Byte[] buffer = new Byte[16384];
		// Uses the same chunked copy as CopyToBuffer. The using block disposes the temporary
		// MemoryStream after ToArray has copied out its bytes.
		using (var result = new IO.MemoryStream()) {
			inputStream.Seek(0, IO.SeekOrigin.Begin);
			int count;
			while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
				result.Write(buffer, 0, count);
			return result.ToArray();
		}
	}

    /// <summary>
    /// Closes the streams in array order. Because CloseSafely discards exceptions, one failing
    /// close does not stop the rest. A null array throws NullReferenceException from the foreach.
    /// </summary>
    public static void CloseAll(StreamWrapper2[] streams) {
        foreach(StreamWrapper2 item in streams) CloseSafely(item);
    }

    /// <summary>
    /// Any exception from Close is caught and discarded, including the NullReferenceException
    /// raised when stream is null.
    /// </summary>
    public static void CloseSafely(StreamWrapper2 stream) {
		try { stream.Close(); }
		catch { }
	}

    /// <summary>
    /// Only null and "" count as blank. A string of spaces such as "  " is not blank here.
    /// </summary>
    public static bool IsBlank(string input) {
        return string.IsNullOrEmpty(input);
    }
    
    /// <summary>
    /// Returns DocumentFormat2.Undefined for any extension not in the table, including one given
    /// with a leading dot. For example, ".pdf" stays ".pdf", which is not a key, while "PDF"
    /// becomes "pdf" and gives Pdf. A null extension throws NullReferenceException from ToLower.
    /// </summary>
    public static DocumentFormat2 GetFormatByExtension(string extension) {
        // The invariant culture makes lowercasing independent of the current culture. Under
        // Turkish rules, "TIFF" would lower to a dotless-i form and miss the "tiff" key. The input
        // is lowercased twice, once for the check and once for the fetch.
        return formatsByExtension.ContainsKey(extension.ToLower(CultureInfo.InvariantCulture))
            ? formatsByExtension[extension.ToLower(CultureInfo.InvariantCulture)]
            : DocumentFormat2.Undefined;
    }
}
