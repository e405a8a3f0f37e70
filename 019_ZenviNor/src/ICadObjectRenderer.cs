using ZenviNor.FileFormats.Cad.CadObjects;internal interface ICadObjectRenderer{void Render(CadBaseObject entity,CadFileWriter writer);}
