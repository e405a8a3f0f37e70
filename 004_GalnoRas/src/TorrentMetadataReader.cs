/*
 * Reads and rewrites bencoded torrent metadata from the reader's active stream.
 * GetTorrentDictionary parses the whole top-level dictionary once, by recursive descent:
 * ReadElement dispatches on the first character to the dictionary, list, number and string
 * readers. The result is cached. ReadTorrentPackage and ReadSharedFiles project that cache into a
 * TorrentPackage, while WriteTorrentPackage edits it in place and serializes it to another stream.
 * Lookahead reads one character and steps back one position when the character is not consumed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Peer2Peer;

internal sealed class TorrentMetadataReader : ByteOrderedReader
{
    /// <summary>
    /// Filled on first use and then shared by every method here; WriteTorrentPackage edits this
    /// same instance, so a later read reflects those edits rather than the stream.
    /// </summary>
    private SerializableSortedMap torrentDictionary;

    public bool IsValidTorrentFile()
    {
        // Works straight from the stream and leaves the cache untouched. It checks only that the
        // data opens with a dictionary whose first key is Announce and that the last byte is e,
        // without parsing the middle. A malformed first key can make it throw
        // InvalidFormatException instead of returning false.
        ActiveStream().Seek(0, SeekOrigin.Begin);

        if (this.ReadChar() != "d")
        {
            return false;
        }
        else
        {
            var dictionaryKey = this.ReadBencodedString();
            if (!TorrentKeys.Announce.Equals(dictionaryKey))
            {
                return false;
            }
        }

        ActiveStream().Seek(-1, SeekOrigin.End);
        return this.ReadChar() == "e";
    }

    public TorrentPackage ReadTorrentPackage()
    {
        SerializableSortedMap dictionary = GetTorrentDictionary();

        // Announce, Info, PieceLength and Pieces are read without a presence check, and each cast
        // assumes the bencoded kind, so a value of another kind throws InvalidCastException.
        // CreatedBy, Comment and CreationDate are set only when present.
        TorrentPackage tp = new TorrentPackage(ReadSharedFiles());
        tp.Announce = ((BinaryString)dictionary[TorrentKeys.Announce]).GetText2();

        SerializableSortedMap info = (SerializableSortedMap)dictionary[TorrentKeys.Info];
        tp.SetPieceLength(((BencodeInteger)info[TorrentKeys.PieceLength]).Value());
        tp.SetPieces(((BinaryString)info[TorrentKeys.Pieces]).GetBytes());

        if (dictionary.ContainsKey(TorrentKeys.CreatedBy))
        {
            tp.CreatedBy = ((BinaryString)dictionary[TorrentKeys.CreatedBy]).GetText2();
        }
        if (dictionary.ContainsKey(TorrentKeys.Comment))
        {
            tp.Comment = ((BinaryString)dictionary[TorrentKeys.Comment]).GetText2();
        }
        if (dictionary.ContainsKey(TorrentKeys.CreationDate))
        {
            tp.CreationDate = ToDateTime(((BencodeInteger)dictionary[TorrentKeys.CreationDate]).Value());
        }

        tp.CommitStore();
        return tp;
    }

    public void WriteTorrentPackage(TorrentPackage tp, Stream s)
    {
        var torrent = this.GetTorrentDictionary();

        BinaryString propName;
        // Only DefaultKeys entries are changed; any other key stays as parsed.
        foreach (var prop in TorrentKeys.DefaultKeys())
        {
            propName = prop;
            var metadataProp = tp[propName.GetText2()];
            if (metadataProp == null)
            {
                torrent.Remove(propName);
                continue;
            }

            IContentSource newTorrentElement = null;
            switch (metadataProp.Value.Type)
            {
                case MetadataPropertyType.String:
                    var strVal = metadataProp.Value.ToClass<string>();
                    if (!String.IsNullOrEmpty(strVal))
                    {
                        newTorrentElement = new BinaryString(strVal);
                    }
                    break;
                case MetadataPropertyType.DateTime:
                    var dateVal = metadataProp.Value.ToStruct<DateTime>();
                    if (dateVal != null)
                    {
                        newTorrentElement = new BencodeInteger(ToUnixTime(dateVal.Value));
                    }
                    break;
                default:
                    throw new InvalidOperationException("Unexpected property type");
            }

            // An empty string or a missing date leaves newTorrentElement null, which removes the
            // key just as a missing property does, so empty values are never written.
            if (newTorrentElement != null)
            {
                torrent[propName] = newTorrentElement;
            }
            else if (torrent.ContainsKey(propName))
            {
                torrent.Remove(propName);
            }
        }

        // Truncating first stops a shorter dictionary from leaving stale trailing bytes in s, so s
        // must support SetLength.
        s.SetLength(0);
        torrent.SetContent(s);
    }

    private TorrentSharedFilePackage[] ReadSharedFiles()
    {
        var result = new List<TorrentSharedFilePackage>();

        var dictionary = (SerializableSortedMap)this.GetTorrentDictionary()[TorrentKeys.Info];
        // Without a Files list, the info dictionary describes one file, named by Name and sized by
        // Length.
        if (!dictionary.ContainsKey(TorrentKeys.Files))
        {
            var file = new TorrentSharedFilePackage(
                ((BinaryString)dictionary[TorrentKeys.Name]).GetText2(),
                ((BencodeInteger)dictionary[TorrentKeys.Length]).Value());
            result.Add(file);
        }
        else
        {
            var files = (EncodedList)dictionary[TorrentKeys.Files];
            for (int i = 0; i < files.Count; i++)
            {
                var fileInfoDescription = (SerializableSortedMap)files[i];
                var fileSize = ((BencodeInteger)fileInfoDescription[TorrentKeys.Length]).Value();

                // Name is the top folder and each Path entry is one segment. For example, Name
                // "album" with Path ["cd1","a.mp3"] gives "album/cd1/a.mp3" where the separator is
                // '/'.
                var fileNamePath = new StringBuilder(((BinaryString)dictionary[TorrentKeys.Name]).GetText2());
                var pathParts = (EncodedList)fileInfoDescription[TorrentKeys.Path];
                for (int j = 0; j < pathParts.Count; j++)
                {
                    var pathPart = pathParts[j];
                    fileNamePath.Append(Path.DirectorySeparatorChar);
                    fileNamePath.Append(((BinaryString)pathPart).GetText2());
                }

                var file = new TorrentSharedFilePackage(fileNamePath.ToString(), fileSize);
                result.Add(file);
            }
        }

        return result.ToArray();
    }

    private SerializableSortedMap GetTorrentDictionary()
    {
        if (this.torrentDictionary == null)
        {
            this.torrentDictionary = ReadTorrentDictionary();
        }

        return this.torrentDictionary;
    }

    private SerializableSortedMap ReadTorrentDictionary()
    {
        ActiveStream().Seek(0, SeekOrigin.Begin);

        // Only a top-level dictionary is accepted; the d is consumed here, so
        // ReadBencodedDictionary starts at the first key.
        if (this.ReadChar() != "d")
        {
            throw new InvalidFormatException("Could not find a bencoded dictionary to read");
        }

        return this.ReadBencodedDictionary();
    }

    private IContentSource ReadElement()
    {
        var currentChar = this.ReadChar();

        if (currentChar == "d")
        {
            return this.ReadBencodedDictionary();
        }

        if (currentChar == "l")
        {
            return this.ReadBencodedList();
        }

        if (currentChar == "i")
        {
            return this.ReadBencodedNumber();
        }

        // A digit starts a length-prefixed string, and StepBack returns it so ReadBencodedString
        // sees the whole length. A lone sign does not parse, so only digits reach this branch.
        if (this.IsNumber(currentChar))
        {
            this.StepBack();
            return this.ReadBencodedString();
        }

        throw new InvalidFormatException("Could not recognize a bencoded dictionary element");
    }

    private EncodedList ReadBencodedList()
    {
        var list = new EncodedList();
        var isListEnded = false;
        while (!isListEnded)
        {
            // Example: after the l of "l4:spami3ee", this loop yields the string spam, then the
            // number 3, and stops at the final e.
            if (this.ReadChar() == "e")
            {
                isListEnded = true;
            }
            else
            {
                this.StepBack();
                var item = this.ReadElement();
                list.Add(item);
            }
        }

        return list;
    }

    private SerializableSortedMap ReadBencodedDictionary()
    {
        var dictionary = new SerializableSortedMap();
        var isDictionaryEnded = false;
        while (!isDictionaryEnded)
        {
            if (this.ReadChar() == "e")
            {
                isDictionaryEnded = true;
            }
            else
            {
                this.StepBack();
                var key = this.ReadBencodedString();

                var value = this.ReadElement();
                dictionary.Add(key, value);
            }
        }

        return dictionary;
    }

    private BinaryString ReadBencodedString()
    {
        var stringLen = this.ReadInteger(":");
        // Covers "0:" and also a negative length such as "-3:", which yields an empty string
        // without reading any bytes after the colon.
        if (stringLen <= 0)
        {
            return BinaryString.Empty();
        }

        var stream = ActiveStream();
        // The int.MaxValue test keeps the cast below from overflowing, and the second test rejects
        // a length that runs past the end of the stream.
        if (stringLen > int.MaxValue || stringLen > stream.Length - stream.Position)
        {
            throw new InvalidFormatException("Could not read a bencoded string element");
        }

        return new BinaryString(this.GetConverter().ReadBytes(stream, (int)stringLen));
    }

    private BencodeInteger ReadBencodedNumber()
    {
        // ReadElement already consumed the i, so this reads up to e. For example, "i-42e" gives
        // -42, and "ie" throws because an empty string does not parse.
        var number = new BencodeInteger(this.ReadInteger("e"));
        return number;
    }

    private long ReadInteger(string endOfData)
    {
        var sb = new StringBuilder();
        var isNumberEnded = false;
        while (!isNumberEnded)
        {
            var chr = this.ReadChar();
            if (chr != endOfData)
            {
                sb.Append(chr);
            }
            else
            {
                isNumberEnded = true;
            }
        }

        // Parsing uses the invariant culture and allows only a leading sign, so whitespace,
        // separators, decimal points and values beyond the range of long all throw here.
        if (!this.TryParseNumber(sb.ToString(), out long num))
        {
            throw new InvalidFormatException("Could not parse a bencoded dictionary element");
        }
        return num;
    }

    private string ReadChar()
    {
        var chr = this.GetConverter().ReadString(ActiveStream(), 1);
        return chr;
    }

    private void StepBack()
    {
        ActiveStream().Seek(-1, SeekOrigin.Current);
    }

    private bool TryParseNumber(string chr, out long num)
    {
        var result = long.TryParse(
            chr,
            System.Globalization.NumberStyles.AllowLeadingSign,
            System.Globalization.CultureInfo.InvariantCulture,
            out num);
        return result;
    }

    private bool IsNumber(string s)
    {
        bool isNumber = this.TryParseNumber(s, out _);
        return isNumber;
    }

    public static DateTime ToDateTime(long unixTime) => UnixEpoch.AddSeconds(unixTime);

    /// <summary>
    /// Convert.ToInt64 rounds fractional seconds to the nearest whole second, with halves going to
    /// even, so 2.5 seconds gives 2. The subtraction ignores DateTimeKind, so the value is measured
    /// as if it were UTC.
    /// </summary>
    public static long ToUnixTime(DateTime time) => Convert.ToInt64((time - UnixEpoch).TotalSeconds);

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
