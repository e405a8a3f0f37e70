/*
 * Builder of formatted text in which each character position carries an ICharCursor. Every append,
 * insert, replace, set and remove call returns the builder, so calls chain. GetFormat returns a
 * Format.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#nullable disable
internal interface IFormatBuilder
{
  int Length();

  /// <summary>
  /// Length is a method pair rather than a property: one overload reads the length and the other
  /// sets it.
  /// </summary>
  void Length(int length);

  /// <summary>
  /// IndexerName keeps the indexer's metadata name as Item, the name other .NET languages see.
  /// </summary>
  [IndexerName("Item")]
  ICharCursor this[int index] { get; set; }

  Format GetFormat();

  IFormatBuilder Append(ICharCursor cursor);

  IFormatBuilder Append(Format format);

  IFormatBuilder Append(char value, ICharCursor cursor);

  IFormatBuilder Append(char value, int count, ICharCursor cursor);

  IFormatBuilder Append(string text, ICharCursor cursor);

  IFormatBuilder Insert(int index, char value, ICharCursor cursor);

  IFormatBuilder Insert(int index, string text, ICharCursor cursor);

  IFormatBuilder Insert(int index, string text, int count, IList<ICharCursor> cursors);

  IFormatBuilder Replace(string oldText, string newText);

  IFormatBuilder Set(int index, char value, ICharCursor cursor);

  IFormatBuilder Remove(int start, int length);
}
