using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Convert = System.Convert;
using Exception = System.Exception;
using Guid = System.Guid;
using IDisposable = System.IDisposable;
using List = System.Collections.IList;
using Object = System.Object;
using Stream = System.IO.Stream;
using String = System.String;
using UInt32 = System.UInt32;
using ArgumentException = System.ArgumentException;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using Boolean = System.Boolean;
using Byte = System.Byte;
using Char = System.Char;
using COMException = System.Exception;
using Decimal = System.Decimal;
using Double = System.Double;
using ExternalException = System.Exception;
using FormatException = System.FormatException;
using HashMap = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;
using IndexOutOfRangeException = System.IndexOutOfRangeException;
using Int16 = System.Int16;
using Int32 = System.Int32;
using Int64 = System.Int64;
using IntPtr = System.IntPtr;
using InvalidOperationException = System.InvalidOperationException;
using MemberInfo = System.Object;
using NotImplementedException = System.NotImplementedException;
using NullReferenceException = System.NullReferenceException;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using ResourceManager = System.Resources.ResourceManager;
using Single = System.Single;
using StringBuilder = System.Text.StringBuilder;
using StringWriter = System.IO.StringWriter;
using TimeSpan = System.TimeSpan;
using TypeCode = System.TypeCode;
using UnauthorizedAccessException = System.UnauthorizedAccessException;
using Uri = System.Uri;
using AppDomain = System.AppDomain;
using ParenthesisStore = System.Object;
internal static class dUb
{
/// <summary>
/// Writes a length-prefixed string truncated to the given size.
/// </summary>
internal static int d(String text, int size, System.IO.BinaryWriter writer, bool unicode, bool nullTerminate)
{
// Remember where writing starts, so the method can return the number of bytes it wrote, including
// the prefix and any terminator.
int startPos = (int)writer.BaseStream.Position;

// A null input is written as an empty string.
text = text ?? string.Empty;

// Trim the text to the size to be written.
if (text.Length > size)
{
// The size counts characters, not bytes. A negative size also passes the check above, and
// Substring then throws ArgumentOutOfRangeException.
text = text.Substring(0, size);
}

// The unicode form writes a 16-bit character count, the encoded text and an optional 16-bit zero.
// The single-byte form writes an 8-bit count, the bytes and an optional zero byte.
if (unicode)
{
// Write the length of the unicode string as WORD
writer.Write((UInt16)text.Length);

// The prefix counts characters, while data holds whatever bytes this encoding produces for them.
byte[] data = vUb.c(true).GetBytes(text);
writer.Write(data);

if (nullTerminate)
writer.Write((UInt16)0);
}
else
{
// Write the length of the string as BYTE
byte byteLength = (byte)System.Math.Min(text.Length, byte.MaxValue);
// The prefix is capped at 255, so with a size above 255 only the first 255 bytes are written and
// the rest of the trimmed text is dropped.
writer.Write(byteLength);

// Write the string out in the desired single byte encoding
byte[] data = vUb.c(false).GetBytes(text);
// Only byteLength bytes are written. If the encoding yields fewer bytes than that,
// BinaryWriter.Write throws ArgumentException.
writer.Write(data, 0, byteLength);

if (nullTerminate)
writer.Write((byte)0);
}

// Worked number: the single-byte form with "abc" and a terminator writes 1 + 3 + 1 = 5, if the
// encoding gives one byte per character.
return (int)writer.BaseStream.Position - startPos;
}
/// <summary>
/// Writes a fixed size 16 bit string using the specified encoding.
/// </summary>
internal static void v(String text, System.IO.BinaryWriter writer, int size)
{
// Two bytes of the field go to the count prefix, and each character takes two. Example: size 10
// gives maxCount 4, so at most 4 characters fit.
int maxCount = (size / 2) - 1;
int count = System.Math.Min(text.Length, maxCount);

// The prefix holds the number of characters actually kept, not the original length.
writer.Write((UInt16)count);
byte[] data = vUb.c(true).GetBytes(text);
int writeLength = count * 2;
// Only count * 2 bytes are written, which assumes two bytes per character from this encoding.
writer.Write(data, 0, writeLength);
// Worked number: size 10 and text "ab" give a 2-byte prefix, 4 text bytes and 4 padding bytes, so
// exactly 10 bytes are written.
int paddingLength = size - writeLength - 2;
writer.Write(new byte[paddingLength]);
}
/// <summary>
/// Writes the characters without a prefix length and without the trailing zero.
/// </summary>
internal static int c(String text, System.IO.BinaryWriter writer)
{
// The buffer is sized by vUb.t. GetBytes throws if the encoded text does not fit in it.
byte[] data = new byte[vUb.t(text)];
vUb.c(true).GetBytes(text, 0, text.Length, data, 0);
writer.Write(data);
// Returns the byte count written, which does not include any length prefix.
return data.Length;
}
/// <summary>
/// Writes the characters prefixed with a length.
/// </summary>
internal static void t(String text, System.IO.BinaryWriter writer)
{
// The prefix comes from vUb.n, and its width on disk follows the type that method returns.
writer.Write(vUb.n(text));
c(text, writer);
}
/// <summary>
/// Writes the characters prefixed with a length.
/// </summary>
internal static void n(String text, System.IO.BinaryWriter writer)
{
// Same layout as t above, but the prefix comes from vUb.t, the same value c uses to size its
// buffer.
writer.Write(vUb.t(text));
c(text, writer);
}
/// <summary>
/// Writes the string in the given code page followed by a zero byte, optionally prefixed with its length.
/// </summary>
internal static void B(System.IO.BinaryWriter writer, string text, int codepage, bool length)
{
// The prefix counts characters plus one for the trailing zero. It is not a byte count, so it
// differs from the bytes written when the code page uses more than one byte per character.
if (length)
writer.Write((short)(text.Length + 1));
// Encoding.GetEncoding throws for a code page the runtime does not support. Non-ANSI code pages on
// .NET Core need a registered encoding provider.
writer.Write(Encoding.GetEncoding(codepage).GetBytes(text));
writer.Write((byte)0);
}
}
