/*
 * Identifies a file's format from a seekable read-only stream and reports it as a FileFormat2
 * value, where Undefined means no resolver recognised it. DetectFormatWithPassword runs a fixed
 * chain of resolvers and stops at the first result other than Undefined, so an earlier resolver
 * wins whenever two could claim the same bytes. The resolvers use three kinds of evidence: leading
 * bytes compared as dash-separated hex strings, text and regex heuristics over decoded content,
 * and detection calls or test loads through document libraries, with failures inside try blocks
 * turned into Undefined. Resolvers reset the stream position themselves, directly or through
 * GetBytes, which always reads from offset 0. A password reaches only the slide and spreadsheet
 * resolvers, where it is used to test-open encrypted files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Aspose.Email.Storage.Mbox;
using DraneZo;
using Aspose.Zip;
using Aspose.Zip.Gzip;
using VDF = Aspose.Diagram.FileFormatInfo;

/// <summary>
/// Holds no fields, and every call builds its own signature tables, so a result depends only on the
/// stream contents and the password passed in.
/// </summary>
internal sealed class FileFormatDetector : ITransformer
{
    public FileFormatDetector()
    {
    }

    /// <summary>
    /// Runs the full detection chain with a null password, so an encrypted workbook or presentation
    /// is reported only if the test open with a null password succeeds.
    /// </summary>
    public FileFormat2 Transform(ReadOnlyStreamWrapper stream)
    {
        return DetectFormatWithPassword(stream, null);
    }

    /// <summary>
    /// Each resolver runs only while ret is still Undefined, so the order of the calls below sets
    /// priority. For example, a ZIP-based Office file is claimed by the slide, diagram, spreadsheet
    /// or document resolvers before ResolZip at the end would report it as a plain Zip. Resolvers
    /// that do not catch their own exceptions (ResolTasks, ResolveTex, ResolveCad) let those
    /// exceptions leave this method.
    /// </summary>
    public FileFormat2 DetectFormatWithPassword(ReadOnlyStreamWrapper stream, string password)
    {
        // Cheap byte and XML checks run first, so images, flat ODF drawings, gzipped EMF or WMF
        // and Illustrator files are settled before any library-based detection is tried.
        FileFormat2 ret = ResolveCommon(stream);
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveDrawings(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveWebs(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            // The password is used only when Aspose.Slides reports the presentation as encrypted;
            // a failed test open yields Undefined and lets the chain continue.
            ret = ResolveSlides(stream, password);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveDiagrams(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            // As with slides, an encrypted workbook that cannot be opened with this password falls
            // through to the later resolvers instead of being reported.
            ret = ResolSpreadSheets(stream, password);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveMarkups(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveNotes(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            // When ZenbeMex maps the stream to Txt, ResolDocs returns Txt or a refined type,
            // never Undefined, so the resolvers below never see such a stream.
            ret = ResolDocs(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolTasks(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolEbooks(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolXps(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveImagingFormats(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            // Archive detection runs here for streams that ResolDocs did not map to Txt; when
            // ResolDocs returned Txt this call has already happened inside it.
            ret = ResoveEncodingFileType(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveCad(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveTex(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolvePcl(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveSvg(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveSvgZipped(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveFods(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            // A final signature-only check, so only an archive whose leading bytes match and that
            // no earlier resolver claimed ends up here.
            ret = ResolZip(stream);
        }
        return ret;
    }

    /// <summary>
    /// Order matters: an image signature beats the XML check, which beats the gzip-content check,
    /// which beats the PostScript line scan, and the first non-Undefined answer is returned.
    /// </summary>
    private FileFormat2 ResolveCommon(ReadOnlyStreamWrapper stream)
    {
        FileFormat2 imageType = ResolveImages(stream);
        if (imageType != FileFormat2.Undefined)
        {
            return imageType;
        }
        FileFormat2 xmlType = ResolveXml(stream);
        if (xmlType != FileFormat2.Undefined)
        {
            return xmlType;
        }
        FileFormat2 zippedType = ResolveEmfZipped(stream);
        if (zippedType != FileFormat2.Undefined)
        {
            return zippedType;
        }
        FileFormat2 aiType = ResolveAi(stream);
        if (aiType != FileFormat2.Undefined)
        {
            return aiType;
        }
        return FileFormat2.Undefined;
    }

    /// <summary>
    /// The key is split on '-' like any other signature and compared with the hex form of the
    /// stream's leading bytes through Resolve.
    /// </summary>
    private FileFormat2 ResolveFods(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add(StringTable.Lookup(678451852), FileFormat2.Fods);
        return Resolve(stream, signatures);
    }

    /// <summary>
    /// Resolves images
    /// </summary>
    /// <param name="stream"></param>
    /// <returns></returns>
    private FileFormat2 ResolveImages(ReadOnlyStreamWrapper stream)
    {
        // Keys are tried in the dictionary's enumeration order and the first match returns, so a
        // longer key listed before a shorter one with the same prefix (the eight-byte Psb key
        // before the four-byte Psd key) is tested first.
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("FF-D8-FF-DB", FileFormat2.Jpg);
        signatures.Add("FF-D8-FF-DC", FileFormat2.Jpg);
        signatures.Add("FF-D8-FF-E0", FileFormat2.Jpg);
        signatures.Add("FF-D8-FF-E1", FileFormat2.Jpg);
        signatures.Add("FF-D8-FF-C3", FileFormat2.Jpg);
        signatures.Add("FF-D8-FF-EE", FileFormat2.Jfif);
        signatures.Add("42-4D", FileFormat2.Bmp); //http://www.file-recovery.com/bmp-signature-format.htm
        signatures.Add("89-50-4E-47-0D-0A-1A-0A", FileFormat2.Png); //http://en.wikipedia.org/wiki/Portable_Network_Graphics
        signatures.Add("49-20-49", FileFormat2.Tiff);
        signatures.Add("49-49-2A-00", FileFormat2.Tiff);
        signatures.Add("47-49-46-38-39-61", FileFormat2.Gif); //http://en.wikipedia.org/wiki/GIF#File_format
        signatures.Add("47-49-46-38-37-61", FileFormat2.Gif); //http://en.wikipedia.org/wiki/GIF#File_format
        signatures.Add("00-00-01-00", FileFormat2.Ico);
        signatures.Add("38-42-50-53-00-00-00-02", FileFormat2.Psb);
        signatures.Add("38-42-50-53", FileFormat2.Psd);
        signatures.Add("44-49-4A-56-55", FileFormat2.Djvu);
        signatures.Add("D7-CD-C6-9A", FileFormat2.Wmf);
        signatures.Add("01-00-00-00", FileFormat2.Emf);
        signatures.Add("44-49-43-4D", FileFormat2.Dcm);
        signatures.Add("52-4D-4D-50", FileFormat2.Jpm);
        signatures.Add("00-00-00-0C-6A-50-20-20", FileFormat2.Jp2);
        signatures.Add("FF-4F-FF-51", FileFormat2.J2c);
        signatures.Add("C5-D0-D3-C6", FileFormat2.Eps);
        signatures.Add("FF-00-00-F7-50-4C-4C-00", FileFormat2.Jls);

        foreach (string key in signatures.Keys)
        {
            // A key's byte count is its number of dash-separated pairs: "42-4D" gives 2 and
            // "89-50-4E-47-0D-0A-1A-0A" gives 8.
            int bytesCount = key.Split(new char[] { '-' }).Length;
            string signature = string.Empty;
            try
            {
                // GetBytes throws EndOfStreamException when the stream is shorter than the key;
                // the empty signature then cannot equal any key, so short streams just skip that
                // key.
                signature = BitConverter.ToString(GetBytes(stream, bytesCount));
            }
            catch (EndOfStreamException)
            {
            }
            // GetBytes leaves the position after the bytes it read; rewinding keeps the refinement
            // checks and SelneNo's detection working from the start of the stream.
            stream.Seek(0, SeekOrigin.Begin);
            if (signature == key)
            {
                // A DNG also starts with a TIFF signature, so SelneNo is asked to tell them
                // apart.
                if (signatures[key] == FileFormat2.Tiff && SelneNo.Image.GetFileFormat(stream) == SelneNo.FileFormat.Dng)
                {
                    return FileFormat2.Dng;
                }
                // A JP2 match is refined by reading the first 24 bytes and checking how their hex
                // string ends; a match on the looked-up suffix turns Jp2 into Jpx.
                if (signatures[key] == FileFormat2.Jp2)
                {
                    string header = BitConverter.ToString(GetBytes(stream, 24));
                    stream.Seek(0, SeekOrigin.Begin);
                    if (header.EndsWith(StringTable.Lookup(678451232)))
                    {
                        return FileFormat2.Jpx;
                    }
                }
                // PNG is refined by decoding up to 10000 leading bytes as ASCII without throwing
                // on short streams; both looked-up markers must appear for Apng, otherwise plain
                // Png is returned.
                if (signatures[key] == FileFormat2.Png)
                {
                    string text = GetString(stream, 10000, false);
                    stream.Seek(0, SeekOrigin.Begin);
                    if (text.Contains(StringTable.Lookup(678451202)) && text.Contains(StringTable.Lookup(678451231)))
                    {
                        return FileFormat2.Apng;
                    }
                }
                return signatures[key];
            }
        }

        //DICOM files carry their marker after a 128-byte preamble
        try
        {
            // No leading key matched, so the DICOM marker is looked for at bytes 128 to 131.
            // GetBytes throws on a stream shorter than 132 bytes, and the catch then returns
            // Undefined, so the WEBP, CMX, OTG and ODG checks below are never reached for such
            // short streams.
            if (BitConverter.ToString(GetBytes(stream, 132)).EndsWith("44-49-43-4D"))
            {
                return FileFormat2.Dcm;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        try
        {
            // The first 12 bytes decoded as ASCII only need to contain "WEBP" somewhere, not at a
            // fixed offset.
            if (Regex.IsMatch(Encoding.ASCII.GetString(GetBytes(stream, 12)), @"WEBP"))
            {
                return FileFormat2.Webp;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        try
        {
            string signature = BitConverter.ToString(GetBytes(stream, 11));
            stream.Seek(0, SeekOrigin.Begin);
            // CMX needs both a three-byte start and a three-byte end within the first 11 bytes;
            // with 11 bytes the hex string is 32 characters long, and its last 8 hold bytes 8 to
            // 10.
            if (signature.StartsWith("FF-00-02") && signature.EndsWith("05-41-61"))
            {
                return FileFormat2.Cmx;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        try
        {
            // The 90-byte prefix must end exactly in "DRAW", which places those four letters at
            // bytes 86 to 89.
            if (Encoding.ASCII.GetString(GetBytes(stream, 90)).EndsWith("DRAW"))
            {
                return FileFormat2.Otg;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        try
        {
            // Same idea with an 81-byte prefix and a looked-up ending; any read failure ends the
            // whole method with Undefined rather than falling to the final return.
            if (Encoding.ASCII.GetString(GetBytes(stream, 81)).EndsWith(StringTable.Lookup(678453149)))
            {
                return FileFormat2.Odg;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveAi(ReadOnlyStreamWrapper stream)
    {
        // Scans at most 1000 lines; the first line must contain "%!PS-Adobe", and both the
        // Illustrator creator comment and the private-data marker must appear somewhere in the
        // scanned lines to give Ai.
        stream.Position = 0;
        int lineNumer = 0;
        string line;
        bool privateData = false;
        bool aiPrivate = false;
        StreamReader reader = new StreamReader(stream);
        while (lineNumer < 1000 && !reader.EndOfStream)
        {
            line = reader.ReadLine();
            if (line == null)
            {
                continue;
            }
            // A first line without the PostScript header stops the scan at once, so non-PostScript
            // input costs a single line read.
            if (lineNumer == 0 && !line.Contains("%!PS-Adobe"))
            {
                return FileFormat2.Undefined;
            }
            if (line.Contains("%%Creator: Adobe Illustrator"))
            {
                privateData = true;
            }
            if (line.Contains("%AI9_PrivateDataBegin"))
            {
                aiPrivate = true;
            }
            lineNumer++;
        }
        // Either marker alone is not enough; a plain PostScript file with only one of them stays
        // Undefined here and can later be reported as Ps by ResolveWebs.
        if (!privateData || !aiPrivate)
        {
            return FileFormat2.Undefined;
        }
        return FileFormat2.Ai;
    }

    private FileFormat2 ResolveSvg(ReadOnlyStreamWrapper stream)
    {
        // Copies the whole stream into memory in 8192-byte chunks, so the cost grows with file
        // size; the bytes are then decoded with Encoding.Default before the SVG test.
        stream.Position = 0;
        using (MemoryStream ms = new MemoryStream())
        {
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, bytesRead);
            }

            ms.Position = 0;
            // IsSvg needs an opening "<svg" and a later "</svg>" anywhere in the text, so SVG
            // embedded in another text document also matches.
            string body = Encoding.Default.GetString(ms.ToArray());
            if (IsSvg(body))
            {
                return FileFormat2.Svg;
            }
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveSvgZipped(ReadOnlyStreamWrapper stream)
    {
        // A stream already recognised by ResolZip as Svgz returns at once; a generic gzip stream
        // is fully decompressed and its text tested with IsSvg.
        stream.Position = 0;
        FileFormat2 signature = ResolZip(stream);
        if (signature == FileFormat2.Svgz)
        {
            return FileFormat2.Svgz;
        }
        if (signature == FileFormat2.Gzip)
        {
            stream.Position = 0;
            // The GzipArchive wraps the caller's stream without taking a copy of it, and only the
            // decompressed entry stream and the MemoryStream are disposed here.
            using (Stream zipStream = new GzipArchive(stream, false).Open())
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] buffer = new byte[8192];
                int bytesRead;
                while ((bytesRead = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, bytesRead);
                }

                ms.Position = 0;
                string body = Encoding.Default.GetString(ms.ToArray());
                if (IsSvg(body))
                {
                    return FileFormat2.Svgz;
                }
            }
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveEmfZipped(ReadOnlyStreamWrapper stream)
    {
        // Gzip content is classified by its first decompressed bytes: a WMF signature gives Wmz
        // and an EMF signature gives Emz, any other content gives Undefined.
        stream.Position = 0;
        FileFormat2 signature = ResolZip(stream);
        if (signature == FileFormat2.Emz)
        {
            return FileFormat2.Emz;
        }
        if (signature == FileFormat2.Wmz)
        {
            return FileFormat2.Wmz;
        }
        if (signature == FileFormat2.Svgz)
        {
            return FileFormat2.Svgz;
        }
        if (signature == FileFormat2.Gzip)
        {
            stream.Position = 0;
            using (var zipStream = new GzipArchive(stream, false).Open())
            using (var ms = new MemoryStream())
            {
                // A single Read of up to 100 bytes is enough because the WMF and EMF keys are four
                // bytes; a shorter first read still works since only bytesRead bytes are copied.
                var buffer = new byte[100];
                var bytesRead = zipStream.Read(buffer, 0, buffer.Length);

                ms.Write(buffer, 0, bytesRead);
                ms.Position = 0;
                // The sample is wrapped so ResolveImages can run on it unchanged. With at most 100
                // bytes, the 132-byte DICOM probe in ResolveImages throws and returns Undefined,
                // but the WMF and EMF keys are matched in its first loop, before that probe.
                using (ReadOnlyStreamWrapper stream1 = new ReadOnlyStreamWrapper(ms))
                {
                    FileFormat2 resolved = ResolveImages(stream1);
                    if (resolved == FileFormat2.Wmf)
                    {
                        return FileFormat2.Wmz;
                    }
                    if (resolved == FileFormat2.Emf)
                    {
                        return FileFormat2.Emz;
                    }
                }
            }
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveXml(ReadOnlyStreamWrapper stream)
    {
        // Any parse failure, including non-XML input, lands in the catch and gives Undefined, so
        // this check costs one XML load attempt per stream.
        stream.Position = 0;
        try
        {
            var xDoc = new XmlDocument();
            // With no resolver the document load does not fetch external DTDs or entities
            // referenced by the input.
            xDoc.XmlResolver = null;
            xDoc.Load(stream);
            XmlAttribute officeVersion = xDoc.DocumentElement.Attributes["office:version"];
            // Only the root element's attribute is checked, and it must equal the looked-up value
            // exactly; a root without that attribute gives Undefined.
            if (officeVersion != null && officeVersion.Value == StringTable.Lookup(678453149))
            {
                return FileFormat2.Fodg;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveDrawings(ReadOnlyStreamWrapper stream)
    {
        // The byte signatures are built first but used only after the five content probes below
        // all return Undefined.
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("00-00-00-00-6D", FileFormat2.Dwg);

        signatures.Add("46-4F-52-4D-00-00-00-00", FileFormat2.Dxf);
        signatures.Add("41-43-44-53-4D", FileFormat2.Dxf);
        signatures.Add("42-4D-46-49-4C-45", FileFormat2.Dwf);

        // Each probe runs only while the result is still Undefined, so PLT beats CF2, which beats
        // OBJ, IGS and DWFX, and the signatures come last.
        FileFormat2 ret = ResolvePlt(stream);
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveCf2(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveObj(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolveIgs(stream);
        }
        if (ret == FileFormat2.Undefined)
        {
            ret = ResolDwfx(stream);
        }
        if (ret == FileFormat2.Undefined)
        {

            // Resolve returns the last key that matched, so if the stream could match both DXF
            // keys the later one decides; both map to Dxf anyway.
            return Resolve(stream, signatures);
        }
        return ret;
    }

    private FileFormat2 ResolDwfx(ReadOnlyStreamWrapper stream)
    {
        // Only ZIP-signature streams are opened; each entry whose file name, ignoring folders and
        // case, equals the looked-up name is read as UTF-8 text and searched for a second
        // looked-up string.
        stream.Position = 0;
        if (ResolZip(stream) == FileFormat2.Zip)
        {
            stream.Position = 0;
            foreach (ArchiveEntry entry in new Archive(stream).Entries)
            {
                // Path.GetFileName strips any folder part of the entry name, so the match works
                // wherever the entry sits in the archive.
                if (Path.GetFileName(entry.Name).Equals(StringTable.Lookup(678452909), StringComparison.InvariantCultureIgnoreCase))
                {
                    using (Stream entryStream = entry.Open())
                    {
                        if (ReadText(entryStream, null, false).Contains(StringTable.Lookup(678452914)))
                        {
                            return FileFormat2.Dwfx;
                        }
                    }
                }
            }
        }
        return FileFormat2.Undefined;
    }

    /// <summary>
    /// Reads the rest of the stream to a string; a null encoding means UTF-8, and rewind chooses
    /// whether reading starts at 0 or at the current position.
    /// </summary>
    private string ReadText(Stream stream, Encoding encoding, bool rewind)
    {
        if (rewind)
        {
            stream.Position = 0;
        }
        return new StreamReader(stream, encoding ?? Encoding.UTF8).ReadToEnd();
    }

    /// <summary>
    /// Accepts fixed-width text: each examined line must be exactly 80 characters long, and a line
    /// with 'S' at index 72 (column 73) gives Igs. The first line whose length is not 80 stops the
    /// scan with Undefined, as does the 1000-line limit.
    /// </summary>
    private FileFormat2 ResolveIgs(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        FileFormat2 ret = FileFormat2.Undefined;
        int lineNumber = 0;
        StreamReader reader = new StreamReader(stream);
        string line = String.Empty;
        while (lineNumber < 1000 && !reader.EndOfStream)
        {
            // A line is examined on the pass after it was read, so the loop starts with an empty
            // line that skips both checks, and the last line read when the stream ends is not
            // examined.
            if (!String.IsNullOrEmpty(line) && line.Length != 80)
            {
                break;
            }
            if (!String.IsNullOrEmpty(line) && line[72] == 'S')
            {
                ret = FileFormat2.Igs;
                break;
            }
            line = reader.ReadLine();
            lineNumber++;
        }
        return ret;
    }

    private FileFormat2 ResolveObj(ReadOnlyStreamWrapper stream)
    {
        // Tests up to 1000 non-empty lines against a looked-up regular expression and stops at the
        // first match.
        stream.Position = 0;
        int lineNumber = 0;
        FileFormat2 ret = FileFormat2.Undefined;
        string line;
        string objPattern = StringTable.Lookup(678452894);

        line = String.Empty;
        StreamReader reader = new StreamReader(stream);
        while (lineNumber < 1000 && !reader.EndOfStream)
        {
            if (!String.IsNullOrEmpty(line))
            {
                if (Regex.IsMatch(line, objPattern))
                {
                    ret = FileFormat2.Obj;
                    break;
                }
            }
            line = reader.ReadLine();
            lineNumber++;
        }
        // Rewinds before returning whether or not a match was found, unlike several other probes
        // that leave the position wherever their reader stopped.
        stream.Position = 0;
        return ret;
    }

    private FileFormat2 ResolveCf2(ReadOnlyStreamWrapper stream)
    {
        // The first 100 bytes are decoded as ASCII without throwing on short streams, and the
        // marker may sit anywhere in them.
        if (GetString(stream, 100, false).Contains("ItypCF2X"))
        {
            return FileFormat2.Cf2;
        }

        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolvePlt(ReadOnlyStreamWrapper stream)
    {
        // Reads the stream in 1000-byte chunks and applies four tests to each chunk: escape
        // sequences at the start of the chunk, quoted command names, a fixed escape sequence, and
        // then semicolon-separated commands once that sequence has been seen.
        stream.Position = 0;
        Byte[] bytes;
        string text;
        //stream.ReadByte gets too much overhead.
        const int streamSampleLength = 1000;
        bool hpglFound = false;
        bytes = new Byte[streamSampleLength];
        // The buffer is reused for each chunk without clearing, and the hex and text forms are
        // always built from all 1000 bytes.
        while (stream.Read(bytes, 0, streamSampleLength) > 0)
        {
            string hexString = BitConverter.ToString(bytes);

            // ESC% or ESC%- followed by a digit 0-3 and B
            byte[] hpglQuickSearch = new byte[]
            {
                  0x1B, 0x25
            };

            byte[] hpglQuickSearch2 = new byte[]
            {
                  0x1B, 0x25, 0x2D
            };
            // Worked example: bytes 1B 25 31 42 match the first form because bytes[2] is '1'
            // (inside '0' to '3') and bytes[3] is 'B'; 1B 25 2D 30 42 match the second form with
            // the digit at index 3.
            if ((hexString.StartsWith(BitConverter.ToString(hpglQuickSearch)) && bytes[2] >= '0' && bytes[2] <= '3' && bytes[3] == 'B')
                || (hexString.StartsWith(BitConverter.ToString(hpglQuickSearch2)) && bytes[3] >= '0' && bytes[3] <= '3' && bytes[4] == 'B'))
            {
                return FileFormat2.Plt;
            }

            // ESC.Y||ESC.(
            byte[] hpglQuickScan = new byte[]
            {
                  0x1B, 0x2E, 0x59
            };

            byte[] hpglQuickScan2 = new byte[]
            {
                  0x1B, 0x2E, 0x28
            };
            if (hexString.StartsWith(BitConverter.ToString(hpglQuickScan))
                || hexString.StartsWith(BitConverter.ToString(hpglQuickScan2)))
            {
                return FileFormat2.Plt;
            }

            // Carriage returns and line feeds are removed so that commands split across lines can
            // still match the quoted names and the command regex below.
            text = Encoding.Default.GetString(bytes, 0, streamSampleLength).Replace("\r", string.Empty).Replace("\n", string.Empty);

            //Comp lines check
            if (text.Contains("\"IN\"")
            || text.Contains("\"SC\"")
            || text.Contains("\"IP\"")
            || text.Contains("\"AR\""))
            {
                return FileFormat2.Plt;
            }

            //Standard HPGL command check
            byte[] standardCommandQuickScan = new byte[]
            {
                0x1B, 0x25, 0x2D, 0x31, 0x32, 0x33, 0x34, 0x35, 0x58, 0x40, 0x50, 0x4A, 0x4C
            };

            if (hexString.Contains(BitConverter.ToString(standardCommandQuickScan)))
            {
                // The flag persists across chunks, so the sequence can appear in one chunk and the
                // commands in a later one. Example matches for the regex: ";PD;" fits the first
                // alternative, ";PA10.5;" the second and ";SP 1;" the third.
                hpglFound = true;
            }

            //Commands are quite possible only in root file (if references used there may not be any commands in first 1000 bytes)
            if (hpglFound && Regex.IsMatch(text, @";[A-Z]{2,2};|;[A-Z]{2,2}[+-]?([0-9]*[.])?[0-9]+;|;[A-Z]{2,2} [+-]?[0-9]*;", RegexOptions.IgnoreCase))
            {
                return FileFormat2.Plt;
            }
        }
        return FileFormat2.Undefined;
    }

    /// <summary>
    /// Parses the stream as XML; non-XML input makes Resolve2003Xml throw, and the exception
    /// reaches the caller because nothing here catches it.
    /// </summary>
    public bool IsXls2003(ReadOnlyStreamWrapper stream)
    {
        return Resolve2003Xml(stream) == FileFormat2.Xls2003;
    }

    private FileFormat2 Resolve2003Xml(ReadOnlyStreamWrapper stream)
    {
        // Unlike ResolveXml, this parse is not wrapped in a try block, and the processing
        // instruction's value must equal progid="Excel.Sheet" exactly, quotes included.
        stream.Position = 0;
        XmlDocument xDoc = new XmlDocument();
        xDoc.XmlResolver = null;
        xDoc.Load(stream);
        XmlNode node = xDoc.SelectSingleNode("processing-instruction('mso-application')") as XmlProcessingInstruction;
        if (node != null && node.Value == "progid=\"Excel.Sheet\"")
        {
            return FileFormat2.Xls2003;
        }
        return FileFormat2.Undefined;
    }

    /// <summary>
    /// True only when the first four bytes equal the PDF key; a stream shorter than four bytes
    /// fails the length check in Resolve and gives false.
    /// </summary>
    public bool IsPdf(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("25-50-44-46", FileFormat2.Pdf);
        return (Resolve(stream, signatures) == FileFormat2.Pdf);
    }

    public bool IsOfd(ReadOnlyStreamWrapper stream)
    {
        try
        {
            // Confirms by a full DraneZo load with OFD options. Any exception means false, so a
            // damaged OFD file also yields false.
            stream.Position = 0;
            LoadOptions loadOptions = new OfdLoadOptions();
            using (Document document = new Document(stream, loadOptions))
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// The five-byte key is compared only at offset 0, so leading whitespace or a byte-order mark
    /// before the markup prevents a match.
    /// </summary>
    private FileFormat2 ResolveMarkups(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("3C-68-74-6D-6C", FileFormat2.Mht);
        FileFormat2 ret = Resolve(stream, signatures);
        return ret;
    }

    /// <summary>
    /// A CGM signature is only a first hint; ResolveCgm then test-loads the stream and turns it
    /// back into Undefined if the load fails.
    /// </summary>
    private FileFormat2 ResolveWebs(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("25-50-44-46", FileFormat2.Pdf);
        signatures.Add("25-21-50-53", FileFormat2.Ps);
        signatures.Add("00-25-24", FileFormat2.Cgm);
        // Resolving CGM file format
        FileFormat2 ret = Resolve(stream, signatures);
        // PDF and PostScript are accepted on the signature alone, with no load check.
        if (ret == FileFormat2.Cgm)
        {
            ret = ResolveCgm(stream);
        }
        return ret;
    }

    /// <summary>
    /// Maps the LoadFormat reported by ZenbeMex to FileFormat2; formats that are not in the map
    /// leave Undefined, and a Txt answer is refined further below.
    /// </summary>
    private FileFormat2 ResolDocs(ReadOnlyStreamWrapper stream)
    {
        FileFormat2 foFormat = FileFormat2.Undefined;

        // fill supported LoadFormat
        stream.Position = 0;
        // Several ZenbeMex formats such as Html, Mobi, Chm and Azw3 are decided here, before the
        // ebook and XPS resolvers later in the chain get a chance.
        Dictionary<ZenbeMex.LoadFormat, FileFormat2> signatures = new Dictionary<ZenbeMex.LoadFormat, FileFormat2>();
        signatures.Add(ZenbeMex.LoadFormat.Doc, FileFormat2.Doc);
        signatures.Add(ZenbeMex.LoadFormat.Docx, FileFormat2.Docx);
        signatures.Add(ZenbeMex.LoadFormat.Dot, FileFormat2.Dot);
        signatures.Add(ZenbeMex.LoadFormat.Dotm, FileFormat2.Dotm);
        signatures.Add(ZenbeMex.LoadFormat.Dotx, FileFormat2.Dotx);
        signatures.Add(ZenbeMex.LoadFormat.Docm, FileFormat2.Docm);
        signatures.Add(ZenbeMex.LoadFormat.Rtf, FileFormat2.Rtf);
        signatures.Add(ZenbeMex.LoadFormat.Markdown, FileFormat2.Md);
        signatures.Add(ZenbeMex.LoadFormat.Odt, FileFormat2.Odt);
        signatures.Add(ZenbeMex.LoadFormat.Ott, FileFormat2.Ott);
        signatures.Add(ZenbeMex.LoadFormat.Html, FileFormat2.Html);
        signatures.Add(ZenbeMex.LoadFormat.Mobi, FileFormat2.Mobi);
        signatures.Add(ZenbeMex.LoadFormat.Text, FileFormat2.Txt);
        signatures.Add(ZenbeMex.LoadFormat.Chm, FileFormat2.Chm);
        signatures.Add(ZenbeMex.LoadFormat.Azw3, FileFormat2.Azw3);

        // Get LoadFormat
        ZenbeMex.FileFormatInfo info;
        try
        {
            // Any exception from ZenbeMex means the stream is not a document. A LoadFormat
            // missing from the map leaves Undefined.
            info = ZenbeMex.FileFormatUtil.DetectFileFormat(stream);
            if (signatures.ContainsKey(info.LoadFormat))
            {
                foFormat = signatures[info.LoadFormat];
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }

        // A Txt answer from ZenbeMex is refined in two steps: archive probes first, then
        // content heuristics. If both give Undefined, Txt stands, so an Undefined from
        // ResoveEncodings means "keep it as plain text", not "unknown".
        if (foFormat == FileFormat2.Txt)
        {
            // Archive probing comes before the text heuristics, so a stream reported as text but
            // carrying an archive signature is returned as that archive type.
            FileFormat2 zFile = ResoveEncodingFileType(stream);
            if (zFile != FileFormat2.Undefined)
            {
                return zFile;
            }
            FileFormat2 encodingType = ResoveEncodings(stream);
            if (encodingType != FileFormat2.Undefined)
            {
                return encodingType;
            }
        }

        //return file format type
        return foFormat;
    }

    /// <summary>
    /// Only formats in this map are reported; Ooxml and Xlsx both map to Xlsx, and both Numbers
    /// versions map to Numbers.
    /// </summary>
    private FileFormat2 ResolSpreadSheets(ReadOnlyStreamWrapper stream, string password)
    {
        stream.Position = 0;
        // create and fill supported FileFormatType
        Dictionary<Aspose.Cells.FileFormatType, FileFormat2> signatures = new Dictionary<Aspose.Cells.FileFormatType, FileFormat2>();
        signatures.Add(Aspose.Cells.FileFormatType.Xlsx, FileFormat2.Xlsx);
        signatures.Add(Aspose.Cells.FileFormatType.Excel97To2003, FileFormat2.Xls);
        signatures.Add(Aspose.Cells.FileFormatType.Excel2003XML, FileFormat2.Xls2003);
        signatures.Add(Aspose.Cells.FileFormatType.Csv, FileFormat2.Csv);
        signatures.Add(Aspose.Cells.FileFormatType.Ods, FileFormat2.Ods);
        signatures.Add(Aspose.Cells.FileFormatType.Ots, FileFormat2.Ots);
        signatures.Add(Aspose.Cells.FileFormatType.Xlsb, FileFormat2.Xlsb);
        signatures.Add(Aspose.Cells.FileFormatType.Xlsm, FileFormat2.Xlsm);
        signatures.Add(Aspose.Cells.FileFormatType.Xml, FileFormat2.Xml);
        signatures.Add(Aspose.Cells.FileFormatType.Ooxml, FileFormat2.Xlsx);
        signatures.Add(Aspose.Cells.FileFormatType.Xltx, FileFormat2.Xltx);
        signatures.Add(Aspose.Cells.FileFormatType.Xltm, FileFormat2.Xltm);
        signatures.Add(Aspose.Cells.FileFormatType.Xlt, FileFormat2.Xlt);
        signatures.Add(Aspose.Cells.FileFormatType.Xlam, FileFormat2.Xlam);
        signatures.Add(Aspose.Cells.FileFormatType.Fods, FileFormat2.Fods);
        signatures.Add(Aspose.Cells.FileFormatType.Sxc, FileFormat2.Sxc);
        signatures.Add(Aspose.Cells.FileFormatType.Numbers09, FileFormat2.Numbers);
        signatures.Add(Aspose.Cells.FileFormatType.Numbers35, FileFormat2.Numbers);

        // Get Excel file FileFormatInfo info
        Aspose.Cells.FileFormatInfo info;
        try
        {
            info = Aspose.Cells.FileFormatUtil.DetectFileFormat(stream);
            if (signatures.ContainsKey(info.FileFormatType))
            {
                // An unencrypted match is returned straight from detection. An encrypted one must
                // survive a full Workbook load with the given password, and any load failure makes
                // the spreadsheet resolver give up with Undefined.
                if (info.IsEncrypted)
                {
                    try
                    {
                        Aspose.Cells.LoadOptions passwondOptions = new Aspose.Cells.LoadOptions();
                        passwondOptions.Password = password;
                        // Detection has advanced the stream, so it is rewound before the test load
                        // reads the file again from the start.
                        stream.Position = 0;
                        new Aspose.Cells.Workbook(stream, passwondOptions).Dispose();
                    }
                    catch (Exception)
                    {
                        return FileFormat2.Undefined;
                    }
                }
                return signatures[info.FileFormatType];
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }

        return FileFormat2.Undefined;
    }


    /// <summary>
    /// Uses Aspose.Slides presentation info to name the format, then for encrypted files proves the
    /// password by a full Presentation load that is disposed straight away.
    /// </summary>
    private FileFormat2 ResolveSlides(ReadOnlyStreamWrapper stream, string password)
    {
        stream.Position = 0;
        // create and fill supported FileFormatType
        Dictionary<Aspose.Slides.LoadFormat, FileFormat2> signatures = new Dictionary<Aspose.Slides.LoadFormat, FileFormat2>();

        signatures.Add(Aspose.Slides.LoadFormat.Odp, FileFormat2.Odp);
        signatures.Add(Aspose.Slides.LoadFormat.Fodp, FileFormat2.Fodp);
        signatures.Add(Aspose.Slides.LoadFormat.Ppt, FileFormat2.Ppt);
        signatures.Add(Aspose.Slides.LoadFormat.Pptx, FileFormat2.Pptx);
        signatures.Add(Aspose.Slides.LoadFormat.Ppsx, FileFormat2.Ppsx);
        signatures.Add(Aspose.Slides.LoadFormat.Otp, FileFormat2.Otp);
        signatures.Add(Aspose.Slides.LoadFormat.Potx, FileFormat2.Potx);
        signatures.Add(Aspose.Slides.LoadFormat.Potm, FileFormat2.Potm);
        signatures.Add(Aspose.Slides.LoadFormat.Pptm, FileFormat2.Pptm);
        signatures.Add(Aspose.Slides.LoadFormat.Ppsm, FileFormat2.Ppsm);

        Aspose.Slides.PresentationFactory presentationFactory = new Aspose.Slides.PresentationFactory();
        try
        {
            Aspose.Slides.IPresentationInfo info = presentationFactory.GetPresentationInfo(stream);
            if (signatures.ContainsKey(info.LoadFormat))
            {
                // Any exception from the test open, such as a wrong or null password, turns the
                // result into Undefined for this resolver.
                if (info.IsEncrypted)
                {
                    try
                    {
                        Aspose.Slides.LoadOptions linkOptions = new Aspose.Slides.LoadOptions();
                        linkOptions.Password = password;
                        stream.Position = 0;
                        new Aspose.Slides.Presentation(stream, linkOptions).Dispose();
                    }
                    catch
                    {
                        return FileFormat2.Undefined;
                    }
                }
                return signatures[info.LoadFormat];
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }

        return FileFormat2.Undefined;
    }

    /// <summary>
    /// Checks the 16-byte NSF key first, then Aspose.Email detection, and finally the mbox reader,
    /// which can override an Undefined or an Mbox answer.
    /// </summary>
    private FileFormat2 ResolveNotes(ReadOnlyStreamWrapper stream)
    {
        // ResoveNote does not set the position, but GetBytes in Resolve rewinds to offset 0 before
        // comparing.
        FileFormat2 ret = ResoveNote(stream);
        if (ret == FileFormat2.Undefined)
        {
            stream.Position = 0;
            // create and fill supported email file types
            Dictionary<Aspose.Email.FileFormatType, FileFormat2> signatures = new Dictionary<Aspose.Email.FileFormatType, FileFormat2>();
            signatures.Add(Aspose.Email.FileFormatType.Mbox, FileFormat2.Mbox);
            signatures.Add(Aspose.Email.FileFormatType.Eml, FileFormat2.Eml);
            signatures.Add(Aspose.Email.FileFormatType.Emlx, FileFormat2.Emlx);
            signatures.Add(Aspose.Email.FileFormatType.Msg, FileFormat2.Msg);
            signatures.Add(Aspose.Email.FileFormatType.Pst, FileFormat2.Pst);
            signatures.Add(Aspose.Email.FileFormatType.Ost, FileFormat2.Ost);
            signatures.Add(Aspose.Email.FileFormatType.Vcf, FileFormat2.Vcf);

            try
            {
                Aspose.Email.FileFormatInfo info = Aspose.Email.Tools.FileFormatUtil.DetectFileFormat(stream);
                if (signatures.ContainsKey(info.FileFormatType))
                {
                    ret = signatures[info.FileFormatType];
                }
            }
            catch
            {
                // An exception from Aspose.Email detection returns at once, so the mbox fallback
                // below is skipped in that case.
                return FileFormat2.Undefined;
            }
        }
        // Mbox detections are rechecked because ResoveMbox counts messages and can turn a
        // single-message stream into Eml, or reject it as Undefined.
        if (ret == FileFormat2.Undefined || ret == FileFormat2.Mbox)
        {
            stream.Position = 0;
            ret = ResoveMbox(stream);
        }
        return ret;
    }

    // https://github.com/aspose-email/Aspose.Email-for-.NET/blob/master/Examples/CSharp/FileOperations/CheckingFileFormat.cs
    /// Resolve Mbox stream: Check if Mbox file or detect the fist message type 
    private FileFormat2 ResoveMbox(ReadOnlyStreamWrapper stream)
    {
        // Decides by counting messages, after a cheap pre-check on the first 5000 bytes; if the
        // mboxrd reader throws, an mboxo reader that can read one message gives Mbox.
        FileFormat2 fileFormatType;
        try
        {
            MboxLoadOptions mboxLoadOptions = new MboxLoadOptions();
            mboxLoadOptions.LeaveOpen = true;

            // GetString does not throw on short streams, so a small file is simply searched in
            // full; neither "\nFrom:" nor "\nTo:" means not mail and gives Undefined.
            string body = GetString(stream, 5000, false);
            stream.Position = 0;
            if (!body.Contains("\nFrom:") && !body.Contains("\nTo:"))
            {
                return FileFormat2.Undefined;
            }

            int messagesCount = 0;
            using (MboxrdStorageReader reader = new MboxrdStorageReader(stream, mboxLoadOptions))
            {
                Aspose.Email.MailMessage message = reader.ReadNextMessage();
                while (message != null)
                {
                    message = reader.ReadNextMessage();
                    messagesCount++;
                }
            }
            // Worked cases: zero messages give Undefined, exactly one gives Eml, and three give
            // Mbox.
            if (messagesCount == 0)
            {
                fileFormatType = FileFormat2.Undefined;
            }
            else if (messagesCount > 1)
            {
                fileFormatType = FileFormat2.Mbox;
            }
            else
            {
                fileFormatType = FileFormat2.Eml;
            }
        }
        catch
        {
            // The fallback reports Mbox as soon as the mboxo reader is created and one read call
            // does not throw, without counting messages.
            try
            {
                MboxLoadOptions mboxLoadOptions = new MboxLoadOptions();
                mboxLoadOptions.LeaveOpen = true;
                using (MboxoStorageReader mr = new MboxoStorageReader(stream, mboxLoadOptions))
                {
                    Aspose.Email.MailMessage message = mr.ReadNextMessage();
                }
                fileFormatType = FileFormat2.Mbox;
            }
            catch
            {
                fileFormatType = FileFormat2.Undefined;
            }
        }
        return fileFormatType;
    }

    /// <summary>
    /// Compares the first 16 bytes with one fixed key; shorter streams fail the length check in
    /// Resolve and give Undefined.
    /// </summary>
    private FileFormat2 ResoveNote(ReadOnlyStreamWrapper stream)
    {
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("E4-52-5C-7B-8C-D8-A7-4D-AE-B1-53-78-D0-29-96-D3", FileFormat2.Nsf);
        return Resolve(stream, signatures);
    }

    /// <summary>
    /// Resolves the diagram files.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <returns></returns>
    private FileFormat2 ResolveDiagrams(ReadOnlyStreamWrapper stream)
    {
        // Detection failures are swallowed into Undefined so that the VDW test load below still
        // runs.
        FileFormat2 fileType = FileFormat2.Undefined;
        stream.Position = 0;
        // create and fill supported FileFormatType
        Dictionary<Aspose.Diagram.FileFormatType, FileFormat2> signatures = new Dictionary<Aspose.Diagram.FileFormatType, FileFormat2>();
        signatures.Add(Aspose.Diagram.FileFormatType.Vsdx, FileFormat2.Vsdx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vsd, FileFormat2.Vsd);
        signatures.Add(Aspose.Diagram.FileFormatType.Vtx, FileFormat2.Vtx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vdx, FileFormat2.Vdx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vstx, FileFormat2.Vstx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vsx, FileFormat2.Vsx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vss, FileFormat2.Vss);
        signatures.Add(Aspose.Diagram.FileFormatType.Vst, FileFormat2.Vst);
        signatures.Add(Aspose.Diagram.FileFormatType.Vssx, FileFormat2.Vssx);
        signatures.Add(Aspose.Diagram.FileFormatType.Vsdm, FileFormat2.Vsdm);
        signatures.Add(Aspose.Diagram.FileFormatType.Vssm, FileFormat2.Vssm);
        signatures.Add(Aspose.Diagram.FileFormatType.Vstm, FileFormat2.Vstm);

        // Get FileFormatInfo
        try
        {
            VDF info = Aspose.Diagram.FileFormatUtil.DetectFileFormat(stream);
            if (signatures.ContainsKey(info.FileFormatType))
            {
                fileType = signatures[info.FileFormatType];
            }
        }
        catch
        {
            fileType = FileFormat2.Undefined;
        }

        // A Vdx answer is confirmed by a full load as VDX; if the load fails the result drops to
        // Undefined and then goes on to the VDW check.
        if (fileType == FileFormat2.Vdx)
        {
            fileType = ResolvVdx(stream);
        }
        // VDW has no entry in the map, so it is recognised only by the test load.
        if (fileType == FileFormat2.Undefined)
        {
            fileType = ResolVdw(stream);
        }
        return fileType;
    }

    /// <summary>
    /// The five-byte check is case-sensitive and exact at offset 0. GetBytes throws on a stream
    /// shorter than five bytes, and this happens outside the try block.
    /// </summary>
    private FileFormat2 ResolTasks(ReadOnlyStreamWrapper stream)
    {
        string signature = "MSPDI";
        if (Encoding.Default.GetString(GetBytes(stream, signature.Length)).Equals(signature))
        {
            return FileFormat2.Mpx;
        }
        else
        {
            try
            {
                stream.Position = 0;
                // Any stream that PribeVik can build a Project from is reported as Mpp; the object
                // is only created, not inspected.
                PribeVik.Project project = new PribeVik.Project(stream);
                return FileFormat2.Mpp;
            }
            catch
            {
                return FileFormat2.Undefined;
            }
        }
    }

    private FileFormat2 ResolEbooks(ReadOnlyStreamWrapper stream)
    {
        try
        {
            // A test load with DraneZo EPUB options; any exception means the stream is not
            // EPUB.
            stream.Position = 0;
            LoadOptions loadOptions = new EpubLoadOptions();
            using (Document document = new Document(stream, loadOptions))
            {
                return FileFormat2.Epub;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
    }

    /// <summary>
    /// The marker can appear anywhere in the decoded bytes; the match ignores case and allows any
    /// single whitespace character between the two words.
    /// </summary>
    private FileFormat2 ResolvePcl(ReadOnlyStreamWrapper stream)
    {
        string text = Encoding.Default.GetString(stream.ReadAllBytes());
        if (Regex.IsMatch(text, @"<PJL\sUSTATUS", RegexOptions.IgnoreCase))
        {
            return FileFormat2.Pcl;
        }
        return FileFormat2.Undefined;
    }

    /// <summary>
    /// A successful DraneZo load with XPS options is the only test; the loaded document is disposed
    /// immediately.
    /// </summary>
    private FileFormat2 ResolXps(ReadOnlyStreamWrapper stream)
    {
        try
        {
            stream.Position = 0;
            XpsLoadOptions ldOptions = new XpsLoadOptions();
            using (Document document = new Document(stream, ldOptions))
            {
                return FileFormat2.Xps;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
    }

    /// <summary>
    /// The Diagram object is created only to prove the stream loads as VDX; any exception means
    /// Undefined.
    /// </summary>
    private FileFormat2 ResolvVdx(ReadOnlyStreamWrapper stream)
    {
        try
        {
            stream.Position = 0;
            Aspose.Diagram.Diagram dia = new Aspose.Diagram.Diagram(stream, Aspose.Diagram.LoadFileFormat.VDX);
            return FileFormat2.Vdx;
        }
        catch
        {
            return FileFormat2.Undefined;
        }
    }

    /// <summary>
    /// Same test load as ResolvVdx but with the VDW load format.
    /// </summary>
    private FileFormat2 ResolVdw(ReadOnlyStreamWrapper stream)
    {
        try
        {
            stream.Position = 0;
            Aspose.Diagram.Diagram dia = new Aspose.Diagram.Diagram(stream, Aspose.Diagram.LoadFileFormat.VDW);
            return FileFormat2.Vdw;
        }
        catch
        {
            return FileFormat2.Undefined;
        }
    }

    /// <summary>
    /// Translates the format reported by ZenviNor into FileFormat2. Several version-specific kinds
    /// collapse into one value, and as listed the AutoCAD 13 and 14 DWG kinds and all Cfr kinds map
    /// to Dxf rather than Dwg.
    /// </summary>
    private FileFormat2 ResolveCad(ReadOnlyStreamWrapper stream)
    {
        FileFormat2 fileType = FileFormat2.Undefined;
        stream.Position = 0;
        // create and fill supported FileFormat
        Dictionary<ZenviNor.FileFormat, FileFormat2> signatures = new Dictionary<ZenviNor.FileFormat, FileFormat2>();
        signatures.Add(ZenviNor.FileFormat.Dgn, FileFormat2.Dgn);
        signatures.Add(ZenviNor.FileFormat.DgnNew, FileFormat2.Dgn);
        signatures.Add(ZenviNor.FileFormat.DgnOld, FileFormat2.Dgn);
        signatures.Add(ZenviNor.FileFormat.Stl, FileFormat2.Stl);
        signatures.Add(ZenviNor.FileFormat.Ifc, FileFormat2.Ifc);
        signatures.Add(ZenviNor.FileFormat.Hpgl, FileFormat2.Plt);
        signatures.Add(ZenviNor.FileFormat.Obj, FileFormat2.Obj);
        signatures.Add(ZenviNor.FileFormat.Igs, FileFormat2.Igs);
        signatures.Add(ZenviNor.FileFormat.Dwt2000LT, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.Dwt2002LT, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.Dwt2004LT, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.Dwt2005LT, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.Dwt2001LT, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.DwtAutoCAD, FileFormat2.Dwt);
        signatures.Add(ZenviNor.FileFormat.DwgAutoCAD, FileFormat2.Dwg);
        signatures.Add(ZenviNor.FileFormat.DwgAutoCAD13Lt95, FileFormat2.Dwg);
        signatures.Add(ZenviNor.FileFormat.DwgAutoCAD15Lt97, FileFormat2.Dwg);
        signatures.Add(ZenviNor.FileFormat.Dwf, FileFormat2.Dwf);
        signatures.Add(ZenviNor.FileFormat.Cf2, FileFormat2.Cf2);
        signatures.Add(ZenviNor.FileFormat.DwgAutoCAD13, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DwgAutoCAD14, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD13, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2010, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2007, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2004, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2000, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD13ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD14ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2010ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2007ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2004ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.DxfAutoCAD2000ASCII, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDwg, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDwt, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDxf, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDxfAscii, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDwtAscii, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.CfrDwgAscii, FileFormat2.Dxf);
        signatures.Add(ZenviNor.FileFormat.Fbx, FileFormat2.Fbx);


        // Get CAD file format
        ZenviNor.FileFormat info = ZenviNor.Image.GetFileFormat(stream);
        // Formats missing from the map give Undefined, and no try block surrounds the ZenviNor
        // call.
        if (signatures.ContainsKey(info))
        {
            fileType = signatures[info];
        }

        return fileType;
    }

    /// <summary>
    /// A single four-byte key mapped to One; GetBytes throws on a stream shorter than four bytes,
    /// and nothing here catches it.
    /// </summary>
    private FileFormat2 ResolveTex(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("01-DA-01-26", FileFormat2.One);
        foreach (string key in signatures.Keys)
        {
            int bytesCount = key.Split(new char[] { '-' }).Length;
            string sign = BitConverter.ToString(GetBytes(stream, bytesCount));
            if (sign == key)
            {
                return signatures[key];
            }
        }
        return FileFormat2.Undefined;
    }

    private FileFormat2 ResolveCgm(ReadOnlyStreamWrapper stream)
    {
        try
        {
            stream.Position = 0;
            LoadOptions loadOptions = new CgmLoadOptions();
            using (Document document = new Document(stream, loadOptions))
            {
                return FileFormat2.Cgm;
            }
        }
        catch
        {
            return FileFormat2.Undefined;
        }
    }

    /// <summary>
    /// Tries the byte-signature table first and falls back to Aspose.Zip archive detection. The two
    /// paths name some formats differently: signatures give SevenZ and Xz, while the Aspose.Zip
    /// probe gives SevenZip and Xzip.
    /// </summary>
    private FileFormat2 ResoveEncodingFileType(ReadOnlyStreamWrapper stream)
    {
        FileFormat2 fileType;
        // ResolZip rewinds to 0, so the caller's position is saved here and restored afterwards.
        long currentPos = stream.Position;
        fileType = ResolZip(stream);
        if (stream.Position != currentPos)
        {
            stream.Position = currentPos;
        }
        if (fileType != FileFormat2.Undefined)
        {
            return fileType;
        }
        // Reached only when no signature matched, so fileType is Undefined here and the default
        // branch returns Undefined for formats not handled by the switch.
        Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo archiveInfo = Aspose.Zip.ArchiveInfo.ArchiveInstanceInfo.GetArchiveFormatInfo(stream);
        switch (archiveInfo.Format)
        {
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Zip:
                return FileFormat2.Zip;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Rar:
                return FileFormat2.Rar;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.SevenZip:
                return FileFormat2.SevenZip;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Bzip2:
                return FileFormat2.Bz2;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Cab:
                return FileFormat2.Cab;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Cpio:
                return FileFormat2.Cpio;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Gzip:
                return FileFormat2.Gzip;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Tar:
                return FileFormat2.Tar;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Xz:
                return FileFormat2.Xzip;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Zstd:
                return FileFormat2.Zst;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Iso:
                return FileFormat2.Iso;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Lha:
                return FileFormat2.Lha;
            case Aspose.Zip.ArchiveInfo.ArchiveFormat.Lzma:
                return FileFormat2.Lzma;
            default:
                return fileType;
        }
    }

    /// <summary>
    /// Resolve keeps the last matching key; when no signature matches, an ISO 9660 volume is looked
    /// for deeper in the stream.
    /// </summary>
    private FileFormat2 ResolZip(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        Dictionary<string, FileFormat2> signatures = new Dictionary<string, FileFormat2>();
        signatures.Add("50-4B-03-04", FileFormat2.Zip);
        signatures.Add("42-5A-68", FileFormat2.Bz2);
        signatures.Add("1F-8B-08", FileFormat2.Gzip);
        signatures.Add("52-61-72-20", FileFormat2.Rar);
        signatures.Add("37-7A-BC-AF-BA-AD-F2-1C", FileFormat2.SevenZ);
        signatures.Add("4C-5A-49-50", FileFormat2.Lz);
        signatures.Add("30-37-30-37-30-31", FileFormat2.Cpio);
        signatures.Add("FD-37-7A-58-5A-00-00", FileFormat2.Xz);
        signatures.Add("4D-53-43-46", FileFormat2.Cab);
        signatures.Add("1F-A0-90", FileFormat2.Z);
        signatures.Add("1F-9D-90", FileFormat2.Z);
        signatures.Add("28-B5-2F-FD", FileFormat2.Zst);
        signatures.Add("90-34-D8-1A", FileFormat2.Lz4);
        signatures.Add("04-22-4D-18", FileFormat2.Lz4);
        // The Z and Lz4 formats each have two keys, any of which yields the same value.
        FileFormat2 retVal = Resolve(stream, signatures);
        if (retVal == FileFormat2.Undefined)
        {
            if (ResoveIso(stream))
            {
                return FileFormat2.Iso;
            }
        }
        return retVal;
    }

    // https://en.wikipedia.org/wiki/ISO_9660
    // https://users.cs.jmu.edu/buchhofp/forensics/formats/iso-9660.html
    private static bool ResoveIso(ReadOnlyStreamWrapper stream)
    {
        // Checks five fixed bytes at offset 0x8001 and puts the position back where it was.
        var pos = stream.Position;
        // Worked limit: with pos 0, a stream of 0x8006 bytes gives 0x8006 >= 0x8006 and returns
        // false, so at least 0x8007 bytes are needed for the read.
        if (pos + 0x8001 + 5 >= stream.Length)
        {
            return false;
        }

        stream.Position = 0x8001;
        byte b0 = (byte)stream.ReadByte();
        byte b1 = (byte)stream.ReadByte();
        byte b2 = (byte)stream.ReadByte();
        byte b3 = (byte)stream.ReadByte();
        byte b4 = (byte)stream.ReadByte();

        // All five bytes must match in order.
        var ret = (b0 == 0x43) && (b1 == 0x44) && (b2 == 0x30) && (b3 == 0x30) && (b4 == 0x31);
        stream.Position = pos;
        return ret;
    }

    /// <summary>
    /// Only CDR and TGA are mapped, so SelneNo is used here as a narrow fallback after the
    /// signature checks.
    /// </summary>
    private FileFormat2 ResolveImagingFormats(ReadOnlyStreamWrapper stream)
    {
        FileFormat2 fileType = FileFormat2.Undefined;
        stream.Position = 0;
        // create and fill supported FileFormat
        Dictionary<SelneNo.FileFormat, FileFormat2> signatures = new Dictionary<SelneNo.FileFormat, FileFormat2>();
        signatures.Add(SelneNo.FileFormat.Cdr, FileFormat2.Cdr);
        signatures.Add(SelneNo.FileFormat.Tga, FileFormat2.Tga);

        // Get image file format
        SelneNo.FileFormat info = SelneNo.Image.GetFileFormat(stream);
        // Only CDR and TGA are taken from SelneNo; every other format it reports is ignored
        // here.
        if (signatures.ContainsKey(info))
        {
            fileType = signatures[info];
        }
        return fileType;
    }

    #region resolver functions
    /// <summary>
    /// Compares the hex string of the stream's first bytes with every key and keeps the last one
    /// that matches; Undefined means none matched. Worked example: for "50-4B-03-04", 4 bytes are
    /// read and BitConverter gives "50-4B-03-04" for a ZIP header.
    /// </summary>
    private FileFormat2 Resolve(ReadOnlyStreamWrapper stream, Dictionary<string, FileFormat2> signatures)
    {
        FileFormat2 foFormat = FileFormat2.Undefined;
        foreach (string key in signatures.Keys)
        {
            int bytesCount = key.Split(new char[] { '-' }).Length;
            // The length guard uses the current position, which GetBytes moves after each key,
            // while GetBytes itself always compares from offset 0.
            if ((stream.Length - stream.Position) >= bytesCount && BitConverter.ToString(GetBytes(stream, bytesCount)) == key)
            {
                foFormat = signatures[key];
            }
        }
        return foFormat;
    }
    #endregion

    #region STRING FUNCS
    /// <summary>
    /// Both streams must be seekable, since their positions are set to 0 before copying and reset
    /// to 0 afterwards.
    /// </summary>
    public static void CopyStream(Stream input, Stream output)
    {
        input.Position = 0;
        output.Position = 0;
        byte[] buffer = new byte[81920]; // Fairly arbitrary size
        int bytesRead;

        while ((bytesRead = input.Read(buffer, 0, buffer.Length)) != 0)
        {
            output.Write(buffer, 0, bytesRead);
        }

        input.Position = 0;
        output.Position = 0;
    }

    #endregion

    /// <summary>
    /// This form throws EndOfStreamException when the stream is shorter than length.
    /// </summary>
    private byte[] GetBytes(ReadOnlyStreamWrapper stream, int length)
    {
        return GetBytes(stream, length, true);
    }

    /// <summary>
    /// Decodes with ASCII, so bytes above 0x7F become '?' and cannot match any text marker.
    /// </summary>
    private string GetString(ReadOnlyStreamWrapper stream, int length, bool throwEndOfStream)
    {
        return Encoding.ASCII.GetString(GetBytes(stream, length, throwEndOfStream));
    }

    /// <summary>
    /// Always starts at offset 0, whatever the caller's position, and leaves the position after the
    /// last byte read.
    /// </summary>
    private byte[] GetBytes(ReadOnlyStreamWrapper stream, int length, bool throwEndOfStream)
    {
        stream.Position = 0;
        byte[] data = new byte[length];
        int cumread = 0;
        // Read may return fewer bytes than asked for, so the loop keeps reading until length bytes
        // arrive or the stream ends.
        while (cumread < length)
        {
            int read = stream.Read(data, cumread, length - cumread);
            if (read == 0 && throwEndOfStream)
            {
                throw new EndOfStreamException();
            }
            if (read == 0)
            {
                break;
            }
            cumread += read;
        }
        if (cumread == length)
        {
            return data;
        }
        // Short read without throwing: for length 100 on a 60-byte stream, a 60-byte array is
        // returned.
        byte[] retData = new Byte[cumread];
        Buffer.BlockCopy(data, 0, retData, 0, cumread);
        return retData;
    }

    /// <summary>
    /// The lazy match with Singleline lets the content between the tags span lines; the tag names
    /// are matched case-sensitively.
    /// </summary>
    private bool IsSvg(string body)
    {
        if (Regex.IsMatch(body, "<svg.*?</svg>", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Text heuristics for streams that ZenbeMex called plain text. An Undefined result makes
    /// ResolDocs keep Txt, so every branch below that returns Undefined means "leave it as plain
    /// text".
    /// </summary>
    private FileFormat2 ResoveEncodings(ReadOnlyStreamWrapper stream)
    {
        stream.Position = 0;
        StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase;
        // The whole stream is decoded with Encoding.Default, so large text files are held in
        // memory and scanned by several regexes.
        string actualString = Encoding.Default.GetString(stream.ReadAllBytes());
        if (IsSvg(actualString))
        {
            return FileFormat2.Svg;
        }
        // A text is Xml only if its whole content fits this declaration-then-element pattern;
        // anything else goes on to the later checks.
        if (Regex.IsMatch(actualString, @"^([^<])*(<\?xml.+\?>)([\s]*)\<([^>]*)\>([\s\S]*)\<\/\3\>([^\>])*$"
            , RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Xml;
        }

        if (Regex.IsMatch(actualString, StringTable.Lookup(678450033)
            , RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Tex;
        }

        if (Regex.IsMatch(actualString, @"ISO-10303-21;", RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Ifc;
        }

        // These two looked-up patterns, like the head/body, CDATA and USER POST checks further
        // down, end the probe with Undefined, so ResolDocs reports such streams as Txt.
        if (Regex.IsMatch(actualString, StringTable.Lookup(678449848), RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Undefined;
        }
        if (Regex.IsMatch(actualString, StringTable.Lookup(678449802), RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Undefined;
        }

        // Resolve MPX
        if (actualString.IndexOf("MSPDI", stringComparison) != -1)
        {
            // The marker may appear anywhere and in any case, so even text that only mentions it
            // is reported as Mpx.
            return FileFormat2.Mpx;
        }

        // Resolve Eml
        if (actualString.IndexOf("From", stringComparison) != -1
            && actualString.IndexOf("To", stringComparison) != -1
            && actualString.IndexOf("Subject", stringComparison) != -1
            && actualString.IndexOf("Date", stringComparison) != -1)
        {
            // All four words are searched anywhere and case-insensitively, also inside longer
            // words, so ordinary prose containing them is reported as Eml.
            return FileFormat2.Eml;
        }

        // Resolve garvira
        if (Regex.Matches(actualString, @"\t").Count > 0 && Regex.Matches(actualString, @"\t").Count == (Regex.Matches(actualString, @"\n|\r|(\r\n|\r|\n)").Count * Regex.Matches(Regex.Match(actualString, @"^.*\n.*$", RegexOptions.Multiline).Value, @"\t").Count))
        {
            // Counts tabs against the number of line-break matches multiplied by the tabs in the
            // first two lines. Example: "a\tb\nc\td" has 2 tabs, 1 break and 2 tabs in its first
            // two lines, and 1 × 2 = 2 gives Garvira. A CR LF pair counts as two breaks.
            return FileFormat2.Garvira;
        }


        // Resolve C#source file
        string spattern1 = @"^\s*[^\?/*]((public|private|internal)\s+\b(class)\b)";
        string spattern2 = @"^\s*[^\?/*]((public|private|internal)\s+\b(namespace)\b)";
        string bpattern1 = @"^\s*((Public|Private|Friend)\s+\b(Class)\b)";
        string bpattern2 = @"^\s*((Public|Private|Friend)\s+\b(Namespace)\b)";
        // Only the first line is inspected, after leading '\n' characters are dropped and the line
        // is trimmed.
        string line = actualString.TrimStart('\n').Split(new char[] { '\n' }, 2)[0].Trim();
        // The C# patterns are tried before the Visual Basic ones, and a match on either C# pattern
        // gives Cs.
        if (Regex.IsMatch(line, spattern1))
        {
            return FileFormat2.Cs;
        }
        if (Regex.IsMatch(line, spattern2))
        {
            return FileFormat2.Cs;
        }
        // The Visual Basic patterns are case-sensitive and need capitalised keywords such as
        // Public or Friend.
        if (Regex.IsMatch(line, bpattern1))
        {
            return FileFormat2.Vb;
        }
        if (Regex.IsMatch(line, bpattern2))
        {
            return FileFormat2.Vb;
        }

        if (Regex.IsMatch(actualString, @"^<head([^>]*?.*?)>(.*?)<\/head>(?(1)((.|\n)))+<body([^>]*?.*?)>(.*?)<\/body>(?(1)((.|\n)))", RegexOptions.Singleline))
        {
            // Text that starts with a head element followed by a body element is left as Txt here.
            return FileFormat2.Undefined;
        }

        if (Regex.IsMatch(actualString, @"^<([^>]*)><!\[CDATA\[((.|\n|\r)*?)(\]\]>)", RegexOptions.Singleline))
        {
            return FileFormat2.Undefined;
        }
        if (Regex.IsMatch(actualString, "%!PS-Adobe", RegexOptions.Singleline))
        {
            // The PostScript header may appear anywhere in the text, not only at its start.
            return FileFormat2.Ps;
        }
        if (Regex.IsMatch(actualString, @".*U S E R   P O S T", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace))
        {
            return FileFormat2.Undefined;
        }
        // Nothing matched, so the stream stays plain text.
        return FileFormat2.Txt;
    }
}
