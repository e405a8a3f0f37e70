/*
 * Reads runs one at a time and exposes the current class and text.
 */
using ZenbeMex.XAttr;

#nullable disable
internal interface IMetadataSource
{
  CharClass CurrentClass();

  [DisplayName]
  string CurrentText();

  bool ReadNextRun();
}
