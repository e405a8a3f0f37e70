/*
 * DetectEncoding compares the buffer's first bytes with each signature in array order. It returns
 * the encoding at the same index plus the signature length to skip. GetCodePage looks a charset up
 * in a table filled once by the static constructor and falls back to the caller's default.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Detects text encodings from byte-order marks and maps character sets to code pages.
/// </summary>
/// <seealso cref="System.Object" />
internal static class EncodingDetector
{
    private static readonly Hashtable codePages;
    private static readonly byte[] utf7Signature = new byte[]
    {
        0x2b,
        0x2f,
        0x76,
        0x38,
        0x2d
    };
    private static readonly byte[] utf8Signature = new byte[]
    {
        0xef,
        0xbb,
        0xbf
    };
    private static readonly byte[] utf16LeSignature = new byte[]
    {
        0xff,
        0xfe
    };
    private static readonly byte[] utf16BeSignature = new byte[]
    {
        0xfe,
        0xff
    };
    private static readonly byte[] utf32LeSignature = new byte[]
    {
        0xff,
        0xfe,
        0x00,
        0x00
    };
    private static readonly byte[] utf32BeSignature = new byte[]
    {
        0x00,
        0x00,
        0xfe,
        0xff
    };
    /// <summary>
    /// Order matters: the 4-byte UTF-32 LE mark begins with the 2-byte UTF-16 LE mark, so it must
    /// be tried first or UTF-32 LE data would be read as UTF-16 LE.
    /// </summary>
    private static readonly byte[][] signatures = new byte[6][]
    {
        utf8Signature,
        utf7Signature,
        utf32LeSignature,
        utf32BeSignature,
        utf16LeSignature,
        utf16BeSignature
    };
    /// <summary>
    /// Paired with signatures by index, so both arrays must keep the same order and length.
    /// </summary>
    private static readonly Encoding[] encodings = new Encoding[6]
    {
        Encoding.UTF8,
        Encoding.UTF7,
        Encoding.UTF32,
        EncodingProvider.GetEncodingByCodePage(12001),
        Encoding.Unicode,
        Encoding.BigEndianUnicode
    };

    static EncodingDetector()
    {
        codePages = new Hashtable();
        codePages.Add(0, 1252);
        codePages.Add(1, 1252);
        codePages.Add(77, 10000);
        codePages.Add(78, 10001);
        codePages.Add(79, 10003);
        codePages.Add(80, 10008);
        codePages.Add(81, 10002);
        codePages.Add(83, 10005);
        codePages.Add(84, 10004);
        codePages.Add(85, 10006);
        codePages.Add(86, 10081);
        codePages.Add(87, 10021);
        codePages.Add(88, 10029);
        codePages.Add(89, 10007);
        codePages.Add(128, 932);
        codePages.Add(129, 949);
        codePages.Add(130, 1361);
        codePages.Add(134, 936);
        codePages.Add(136, 950);
        codePages.Add(161, 1253);
        codePages.Add(162, 1254);
        codePages.Add(163, 1258);
        codePages.Add(177, 1255);
        codePages.Add(178, 1256);
        codePages.Add(186, 1257);
        codePages.Add(204, 1251);
        codePages.Add(222, 874);
        codePages.Add(238, 1250);
        codePages.Add(254, 437);
        codePages.Add(255, 850);
    }

    public static int GetCodePage(int charset, int defaultCodePage)
    {
        // Example: charset 128 yields 932, while a charset missing from the table, such as 2,
        // yields defaultCodePage.
        var codePage = codePages[charset];
        if (codePage == null)
        {
            return defaultCodePage;
        }

        return (int)codePage;
    }

    public static Encoding DetectEncoding(byte[] data, int length, out int signatureLength)
    {
        Encoding encoding = null;
        signatureLength = 0;
        for (var i = 0; i < signatures.Length && encoding == null; i++)
        {
            var signature = signatures[i];
            var size = signature.Length;
            // Signatures longer than length are skipped, so a 2-byte buffer FF FE still matches
            // UTF-16 LE; length must not exceed data.Length.
            if (size <= length)
            {
                var flag = true;
                int index;
                for (index = 0; index < size; index++)
                {
                    if (signature[index] != data[index])
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    encoding = encodings[i];
                    signatureLength = size;
                }
            }
        }

        // Null, with signatureLength 0, when no signature matches.
        return encoding;
    }

    public static byte[] GetUtf7Signature()
    {
        // Returns the shared static array itself, so writing into it would change what
        // DetectEncoding matches.
        return utf7Signature;
    }
}
