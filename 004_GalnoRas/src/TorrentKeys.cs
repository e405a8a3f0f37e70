/*
 * Holds the dictionary key strings of the BitTorrent metainfo format as shared BinaryString
 * values, and lists the default top-level keys.
 */
using System.Collections.Generic;

internal static class TorrentKeys
{
    public static readonly BinaryString Announce = new BinaryString("announce");
    public static readonly BinaryString Info = new BinaryString("info");
    public static readonly BinaryString Comment = new BinaryString("comment");
    public static readonly BinaryString CreationDate = new BinaryString("creation date");
    public static readonly BinaryString CreatedBy = new BinaryString("created by");
    public static readonly BinaryString PieceLength = new BinaryString("piece length");
    public static readonly BinaryString Pieces = new BinaryString("pieces");
    public static readonly BinaryString Name = new BinaryString("name");
    public static readonly BinaryString Length = new BinaryString("length");
    public static readonly BinaryString Md5Sum = new BinaryString("md5sum");
    public static readonly BinaryString Files = new BinaryString("files");
    public static readonly BinaryString Path = new BinaryString("path");

    public static List<BinaryString> DefaultKeys()
    {
        // A new list is built on each call, so a caller may change it without affecting other
        // callers; the order is comment, creation date, created by, announce, and info is not
        // included.
        return new List<BinaryString>
            {
                Comment,
                CreationDate,
                CreatedBy,
                Announce
            };
    }
}
