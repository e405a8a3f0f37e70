/*
 * Equatable serializable item with version, revision, stability and deprecation flags and an
 * origin.
 */
using System;

internal interface IVersionedItem : ITextSerializer, IEquatable<IVersionedItem>
{
  string Version();

  string Revision();

  bool HashKey();

  bool IsStable();

  bool IsDeprecated();

  ValueKind Origin();
}
