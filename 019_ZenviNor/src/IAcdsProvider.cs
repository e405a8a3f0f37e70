/// <summary>
/// Single accessor returning the CadBaseAcds object that the implementing type holds or builds.
/// </summary>
internal interface IAcdsProvider{ZenviNor.FileFormats.Cad.CadObjects.CadBaseAcds GetAcds();}
