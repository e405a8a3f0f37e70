/*
 * Looks up code pages for charset numbers and detects a text encoding from a leading byte
 * signature. Signatures are tried in the order of the signatures array, and each index pairs with
 * the encoding at the same index in signatureEncodings. Detection stops at the first full match
 * and reports how many bytes that signature covered.
 */
using System.Collections;
using System.Text;

internal static class TextEncodingDetector
{
  /// <summary>
  /// Filled once in the static constructor; a charset missing from it falls back to the caller's
  /// default in CodePageOrDefault.
  /// </summary>
  private static readonly Hashtable charsetCodePages;
  private static readonly byte[] utf7Signature = new byte[5]
  {
    (byte) 43,
    (byte) 47,
    (byte) 118,
    (byte) 56,
    (byte) 45
  };
  private static readonly byte[] utf8Signature = new byte[3]
  {
    (byte) 239,
    (byte) 187,
    (byte) 191
  };
  private static readonly byte[] utf16LeSignature = new byte[2]
  {
    byte.MaxValue,
    (byte) 254
  };
  private static readonly byte[] utf16BeSignature = new byte[2]
  {
    (byte) 254,
    byte.MaxValue
  };
  private static readonly byte[] utf32LeSignature = new byte[4]
  {
    byte.MaxValue,
    (byte) 254,
    (byte) 0,
    (byte) 0
  };
  private static readonly byte[] utf32BeSignature = new byte[4]
  {
    (byte) 0,
    (byte) 0,
    (byte) 254,
    byte.MaxValue
  };
  /// <summary>
  /// Order matters: utf32LeSignature begins with the two bytes of utf16LeSignature, so it is listed
  /// first. With data FF FE 00 00 and count 4, the four-byte match is taken before the two-byte one
  /// is tried.
  /// </summary>
  private static readonly byte[][] signatures = new byte[6][]
  {
    TextEncodingDetector.utf8Signature,
    TextEncodingDetector.utf7Signature,
    TextEncodingDetector.utf32LeSignature,
    TextEncodingDetector.utf32BeSignature,
    TextEncodingDetector.utf16LeSignature,
    TextEncodingDetector.utf16BeSignature
  };
  /// <summary>
  /// Must stay in step with signatures index for index; the code-page lookup at position 3 is the
  /// one paired with utf32BeSignature.
  /// </summary>
  private static readonly Encoding[] signatureEncodings = new Encoding[6]
  {
    Encoding.UTF8,
    Encoding.UTF7,
    Encoding.UTF32,
    EncodingHelper.GetEncodingByCodePage(12001 /*0x2EE1*/),
    Encoding.Unicode,
    Encoding.BigEndianUnicode
  };

  static TextEncodingDetector() => TextEncodingDetector.charsetCodePages = new Hashtable()
  {
    {
      (object) 0,
      (object) 1252
    },
    {
      (object) 1,
      (object) 1252
    },
    {
      (object) 77,
      (object) 10000
    },
    {
      (object) 78,
      (object) 10001
    },
    {
      (object) 79,
      (object) 10003
    },
    {
      (object) 80 /*0x50*/,
      (object) 10008
    },
    {
      (object) 81,
      (object) 10002
    },
    {
      (object) 83,
      (object) 10005
    },
    {
      (object) 84,
      (object) 10004
    },
    {
      (object) 85,
      (object) 10006
    },
    {
      (object) 86,
      (object) 10081
    },
    {
      (object) 87,
      (object) 10021
    },
    {
      (object) 88,
      (object) 10029
    },
    {
      (object) 89,
      (object) 10007
    },
    {
      (object) 128 /*0x80*/,
      (object) 932
    },
    {
      (object) 129,
      (object) 949
    },
    {
      (object) 130,
      (object) 1361
    },
    {
      (object) 134,
      (object) 936
    },
    {
      (object) 136,
      (object) 950
    },
    {
      (object) 161,
      (object) 1253
    },
    {
      (object) 162,
      (object) 1254
    },
    {
      (object) 163,
      (object) 1258
    },
    {
      (object) 177,
      (object) 1255
    },
    {
      (object) 178,
      (object) 1256
    },
    {
      (object) 186,
      (object) 1257
    },
    {
      (object) 204,
      (object) 1251
    },
    {
      (object) 222,
      (object) 874
    },
    {
      (object) 238,
      (object) 1250
    },
    {
      (object) 254,
      (object) 437
    },
    {
      (object) 255 /*0xFF*/,
      (object) 850
    }
  };

  public static int CodePageOrDefault(int charset, int defaultCodePage)
  {
    // Hashtable returns null for a missing key instead of throwing, and that null selects the
    // default. For example, charset 0 gives 1252, while charset 2, which is not in the table,
    // gives defaultCodePage.
    object obj = TextEncodingDetector.charsetCodePages[(object) charset];
    return obj == null ? defaultCodePage : (int) obj;
  }

  public static Encoding DetectEncoding(byte[] data, int count, out int signatureLength)
  {
    Encoding encoding = (Encoding) null;
    signatureLength = 0;
    // The loop condition stops at the first match, so at most one signature is accepted.
    for (int index1 = 0; index1 < TextEncodingDetector.signatures.Length && encoding == null; ++index1)
    {
      int length = TextEncodingDetector.signatures[index1].Length;
      // Only the first count bytes are compared, and count must not exceed data.Length. With count
      // 2 and data FF FE 00 00, the UTF-32 LE signature is skipped as too long, UTF-16 LE matches,
      // and Encoding.Unicode comes back with signatureLength 2.
      if (length <= count)
      {
        bool flag = true;
        for (int index2 = 0; index2 < length; ++index2)
        {
          if ((int) TextEncodingDetector.signatures[index1][index2] != (int) data[index2])
          {
            flag = false;
            break;
          }
        }
        if (flag)
        {
          encoding = TextEncodingDetector.signatureEncodings[index1];
          signatureLength = length;
        }
      }
    }
    // A null result, with signatureLength still 0, means no signature matched.
    return encoding;
  }

  /// <summary>
  /// Returns the static array itself, so callers must not modify it; any change would alter
  /// detection for every later call.
  /// </summary>
  public static byte[] GetUtf7Signature() => TextEncodingDetector.utf7Signature;
}
