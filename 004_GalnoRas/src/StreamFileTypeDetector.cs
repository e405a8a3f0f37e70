/*
 * Identifies the 3D format of a stream and maps it to the program's file type. The stream is
 * rewound and passed to the 3D library's format detection with an empty file name. A detected
 * format is then looked up in a fixed table. Formats missing from the table fall back to a type
 * derived from the format's extension, and an undetected stream yields Unknown.
 */
using System.Collections.Generic;
using System.IO;
using GalnoRas.Conversion.FileTypes;
using Aspose.ThreeD;

internal sealed class StreamFileTypeDetector : IFileTypeDetector2
{
    public FileType DetectFileType(Stream stream)
    {
        // Rewinds so detection reads from the start; setting Position needs a seekable stream.
        stream.Position = 0;
        // Several format variants share one type: all FBX ASCII and binary versions map to Fbx,
        // and both glTF and glTF 2 map to Gltf. The table is rebuilt on every call.
        var dictionary = new Dictionary<FileFormat, FileType>
        {
            { FileFormat.Discreet3DS, ThreeDFileType.ThreeDS },
            { FileFormat.Microsoft3MF, ThreeDFileType.ThreeMF },
            { FileFormat.AMF, ThreeDFileType.Amf },
            { FileFormat.ASE, ThreeDFileType.Ase },
            { FileFormat.RvmBinary, ThreeDFileType.Rvm },
            { FileFormat.RvmText, ThreeDFileType.Rvm },
            { FileFormat.Collada, ThreeDFileType.Dae },
            { FileFormat.Draco, ThreeDFileType.Drc },
            { FileFormat.FBX6100ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX6100Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7200ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7200Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7300ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7300Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7400ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7400Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7500ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7500Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7600ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7600Binary, ThreeDFileType.Fbx },
            { FileFormat.FBX7700ASCII, ThreeDFileType.Fbx },
            { FileFormat.FBX7700Binary, ThreeDFileType.Fbx },
            { FileFormat.GLTF, ThreeDFileType.Gltf },
            { FileFormat.GLTF2, ThreeDFileType.Gltf },
            { FileFormat.GLTF2_Binary, ThreeDFileType.Glb },
            { FileFormat.GLTF_Binary, ThreeDFileType.Glb },
            { FileFormat.WavefrontOBJ, ThreeDFileType.Obj },
            { FileFormat.PLY, ThreeDFileType.Ply },
            { FileFormat.SiemensJT8, ThreeDFileType.Jt },
            { FileFormat.SiemensJT9, ThreeDFileType.Jt },
            { FileFormat.Universal3D, ThreeDFileType.U3d },
            { FileFormat.USD, ThreeDFileType.Usd },
            { FileFormat.USDZ, ThreeDFileType.Usdz },
            { FileFormat.VRML, ThreeDFileType.Vrml },
            { FileFormat.XBinary, ThreeDFileType.X },
            { FileFormat.XText, ThreeDFileType.X },
            { FileFormat.MayaASCII, ThreeDFileType.Ma },
            { FileFormat.MayaBinary, ThreeDFileType.Mb }
        };
        var format = FileFormat.Detect(stream, string.Empty);
        // The object cast makes this a plain reference null check, bypassing any overloaded
        // equality operator.
        if ((object)format != null)
        {
            if (dictionary.ContainsKey(format))
            {
                return dictionary[format];
            }

            // A detected format without a table entry is mapped by its extension instead.
            return FileType.FromExtension(format.Extension);
        }
        return FileType.Unknown;
    }
}
