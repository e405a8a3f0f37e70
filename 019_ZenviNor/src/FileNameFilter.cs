/*
 * GetPattern places the source path and the source id between three resource strings. Matches
 * returns true only when HasQualifiedMatch succeeds, the source id is non-empty, and the resolved
 * qualified name is non-empty and contains the id.
 */
using System;

internal sealed class FileNameFilter : QualifiedTypeReference
{
 [System.Runtime.CompilerServices.SpecialName] public override string GetPattern()
 {
  string[] parts = new string[5];
  parts[0] = ResourceStrings2.GetString(-923276259);
  parts[1] = this.GetSourcePath();
  parts[2] = ResourceStrings2.GetString(-923506555);
  parts[3] = this.GetSourceId();
  parts[4] = ResourceStrings2.GetString(-923506478);
  return string.Concat(parts);
 }
 public override bool Matches(IDrawingDocument document, string name)
 {
  if (!HasQualifiedMatch(document))
  {
   return false;
  }
  if (string.IsNullOrEmpty(this.GetSourceId()))
  {
   return false;
  }
  string qualifiedName = ResolveQualifiedName(document);
  if (qualifiedName.Length == 0)
  {
   return false;
  }
  // string.Contains compares ordinally and is case-sensitive.
  return qualifiedName.Contains(this.GetSourceId());
 }
}
