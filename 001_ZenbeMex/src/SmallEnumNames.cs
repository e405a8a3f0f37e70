/*
 * Maps a DocumentKind to a MIME type: Doc to application/msword, and FlatOpc and WordML both to
 * application/xml. Any other kind throws ArgumentOutOfRangeException.
 */
using System;

internal static class SmallEnumNames
{
    public static string GetKindName(DocumentKind kind)
    {
        switch (kind)
        {
            case DocumentKind.Doc:
                return "application/msword";
            case DocumentKind.FlatOpc:
                return "application/xml";
            case DocumentKind.WordML:
                return "application/xml";
            default:
                throw new ArgumentOutOfRangeException("Unexpected SaveFormat.");
        }
    }
}
