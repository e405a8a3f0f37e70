/*
 * Plugs the OBJ format into the loader base by reporting the OBJ edition segment and the OBJ file
 * format.
 */
using System;using System.Collections.Generic;using System.IO;using System.Linq;using System.Text;

/// <summary>
/// GetProbe builds a new ObjImporter on every call, so callers never share one importer instance.
/// </summary>
internal sealed class ObjFormatHandler:FormatLoaderBase{[System.Runtime.CompilerServices.SpecialName]public override ProductEdition[]GetSegments(){return new ProductEdition[]{ProductEdition.OBJ};}[System.Runtime.CompilerServices.SpecialName]public override System.Collections.Generic.List<ZenviNor.FileFormat>GetFormats(){return new System.Collections.Generic.List<ZenviNor.FileFormat>(){ZenviNor.FileFormat.OBJ};}public override IImageLoader2 GetProbe(){return new ObjImporter();}
}
