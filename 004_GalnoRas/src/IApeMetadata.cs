/// <summary>
/// Metadata atom container holding a replaceable ApePackage, with kind, validity check and reset.
/// </summary>
internal interface IApeMetadata : IAtomContainer
{
  GalnoRas.Metadata.Common.MetadataType Kind();

  bool IsValid();

  GalnoRas.Metadata.Formats.Audio.ApePackage Package();

  void SetPackage(GalnoRas.Metadata.Formats.Audio.ApePackage p0);

  void Reset();
}
