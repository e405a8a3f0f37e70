/*
 * Maps the requested target format of a 3D conversion to a new save-options object for that
 * format. The lookup table is rebuilt on each call. Its entries are factory delegates, so only the
 * options for the chosen format are created.
 */
using System;
using System.Collections.Generic;
using Aspose.ThreeD;
using GalnoRas.Conversion.FileTypes;
using SaveOptions = Aspose.ThreeD.Formats.SaveOptions;

/// <summary>
/// Three Dimensional files List Handler.
/// </summary>
internal sealed class ThreeDSaveOptionsFactory : LoadConverterBase<Scene, SaveOptions>
{
    /// <summary>
    /// Prepares native file format-specific options for saving files.
    /// </summary>
    /// <param name="document">File to be saved.</param>
    /// <param name="quavaLioptions">Options exposed by the GalnoRas.Conversion API.</param>
    /// <returns>Returns T Save Option for native file format.</returns>
    public override SaveOptions ConvertItem(Scene document, GalnoRas.Conversion.Options.Convert.QuavaLioptions quavaLioptions)
    {
        // Some formats share one options type: Glb uses the glTF options with binary content, and
        // Usdz uses the USD options with the USDZ format.
        var dic = new Dictionary<FileType, Func<SaveOptions>>
        {
            { ThreeDFileType.ThreeDS , () => new Aspose.ThreeD.Formats.Discreet3dsSaveOptions() },
            { ThreeDFileType.Amf , () => new Aspose.ThreeD.Formats.AmfSaveOptions() },
            { ThreeDFileType.Rvm , () => new Aspose.ThreeD.Formats.RvmSaveOptions() },
            { ThreeDFileType.Dae , () => new Aspose.ThreeD.Formats.ColladaSaveOptions() },
            { ThreeDFileType.Drc , () => new Aspose.ThreeD.Formats.DracoSaveOptions() },
            { ThreeDFileType.Fbx , () => new Aspose.ThreeD.Formats.FbxSaveOptions() },
            { ThreeDFileType.Gltf , () => new Aspose.ThreeD.Formats.GltfSaveOptions() },
            { ThreeDFileType.Glb , () => new Aspose.ThreeD.Formats.GltfSaveOptions(FileContentType.Binary) },
            { ThreeDFileType.Obj , () => new Aspose.ThreeD.Formats.ObjSaveOptions() },
            { ThreeDFileType.Ply , () => new Aspose.ThreeD.Formats.PlySaveOptions() },
            { ThreeDFileType.U3d , () => new Aspose.ThreeD.Formats.U3dSaveOptions() },
            { ThreeDFileType.Usd , () => new Aspose.ThreeD.Formats.UsdSaveOptions() },
            { ThreeDFileType.Usdz , () => new Aspose.ThreeD.Formats.UsdSaveOptions(FileFormat.USDZ) },
            { ThreeDFileType.ThreeMF , () => new Aspose.ThreeD.Formats.ThreeMfSaveOptions() }
        };

        // Only a format with an entry in the table is accepted. Any other format throws
        // FileTypeNotSupportedException instead of returning null.
        return dic.ContainsKey(quavaLioptions.Format) ? dic[quavaLioptions.Format]() : throw new GalnoRas.Conversion.Exceptions.FileTypeNotSupportedException();
    }
}
