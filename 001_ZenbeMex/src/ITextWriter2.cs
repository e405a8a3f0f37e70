/*
 * Markup-style writer contract. It has document and element start and end calls, raw, raw-line and
 * escaped text, and typed element helpers for bool, string, date and int. Attributes can be
 * written directly or only when they differ from a default, and binary content comes from a stream
 * or a base64 byte range. ComVisible(false) hides the interface from COM clients.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

#nullable disable
[ComVisible(false)]
internal interface ITextWriter2
{
  void WriteStartDocument(string name);

  void EndDocument();

  void WriteStartElement(string name);

  void EndElement();

  void WriteFullEndElementNamed(string name);

  void WriteFullEndElement();

  void WriteEndElementNamed(string name);

  void WriteRaw(string text);

  void WriteBoolElement(string name, bool value);

  void WriteRawLine(string text);

  void WriteElementString(string name, string value);

  void WriteOptionalElement(string name, string value);

  void WriteDateElement(string name, DateTime value);

  void WriteIntElement(string name, int value);

  void WriteEscapedString(string text);

  void WriteAttributeIfChanged(string name, string value, string defaultValue);

  void WriteAttribute(string name, string value);

  void WriteBinaryStream(Stream stream);

  void WriteBase64(byte[] buffer, int offset, int count);
}
