/*
 * Contract for a broad object-model adapter. It reads named entries through IEntryReader; imports
 * content from bytes, streams, objects or files; sets images, properties, attributes and colors;
 * and navigates plain object items by parent, range, index and kind. Initialize takes two flags
 * and a name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// ComVisible(false) keeps this interface out of COM exposure, even when the assembly as a whole is
/// COM-visible.
/// </summary>
[ComVisible(false)]
internal interface IDocumentSaver
{
  void Initialize(bool firstFlag, bool secondFlag, string name);

  string ReadEntryName(IEntryReader reader);

  void ReadEntries(IEntryReader reader, IDictionary values, object state);

  void Attach(object target, object source, bool firstFlag, bool secondFlag);

  /// <summary>
  /// The four Import methods share a mode, two flags and options. Three of them return a bool,
  /// while ImportFile returns a TriState.
  /// </summary>
  bool ImportBytes(object target, byte[] data, ImportMode mode, bool firstFlag, bool secondFlag, object options);

  bool ImportStream(object target, Stream stream, ImportMode mode, bool firstFlag, bool secondFlag, object options);

  bool ImportObject(object target, object source, ImportMode mode, bool firstFlag, bool secondFlag, object options);

  TriState ImportFile(object target, string path, ImportMode mode, bool firstFlag, bool secondFlag, object options);

  /// <summary>
  /// The four image setters take the same target and ImageFitMode and differ only in their source;
  /// only the file variant returns a bool.
  /// </summary>
  void SetImageBytes(object target, ImageFitMode fitMode, byte[] data);

  void SetImageStream(object target, ImageFitMode fitMode, Stream stream);

  void SetImage(object target, ImageFitMode fitMode, Image image);

  bool SetImageFile(object target, ImageFitMode fitMode, string path);

  void SetProperty(object target, string name, string value);

  void SetAttribute(object target, string name, string value);

  void WriteText(IEntryReader reader, string text);

  void AddItems(IEnumerable items, bool flag);

  void SetFlag(object target, bool value);

  void SetSeries(object target, SeriesContext[] series);

  void SetColorEntry(int index, object first, object second, object third, Color color);

  void SetColor(int index, Color color);

  /// <summary>
  /// Begin, End and Flush take no arguments and BeginLevel only a level, so whatever they change is
  /// held by the implementation between calls.
  /// </summary>
  void Begin();

  void BeginLevel(int level);

  void End();

  void Flush();

  object Execute(OperationKind kind, object argument);

  void Link(object first, object second);

  void WriteValue(IEntryReader reader, object value);

  void SkipEntry(IEntryReader reader);

  void WriteForeColor(IEntryReader reader, Color color);

  void WriteBackColor(IEntryReader reader, Color color);

  void Reset();

  /// <summary>
  /// The item members from here on take and return plain object values, so callers get no
  /// compile-time check of what an item is.
  /// </summary>
  object Resolve(object item);

  object GetParent(object item);

  object Combine(object first, object second);

  object GetRelated(object item, bool flag);

  object GetRange(object item, int start, int length);

  bool IsValid(object item);

  void Remove(object item);

  void Release(object item);

  void Replace(object oldItem, object newItem, bool flag);

  string GetText(object item);

  int GetIndex(object item);

  int GetCount(object item);

  bool IsEmpty(object item);

  bool IsVisible(object item);

  int GetStart(object item);

  int GetEnd(object item);

  object GetFirst(object item);

  object GetLast(object item);

  object GetAt(object item, int index);

  int GetKind(object item);

  void SetText(object item, string text);

  bool HasEntry(IEntryReader reader);

  bool AreEqual(object first, object second);

  IEntryWriter CreateWriter();

  Type GetTargetType();

  bool IsEnabled();

  string GetName();

  object GetContext();
}
