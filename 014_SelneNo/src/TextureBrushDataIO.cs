/*
 * Reads and writes the optional tail of an EMF+ texture brush. The tail is a transform matrix,
 * present only when the BrushDataTransform flag is set, followed by an image object.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class TextureBrushDataIO
{
    public static EmfPlusTextureBrushOptionalData ReadOptionalData(
           EmfPlusBrushDataFlags flags, int size, BinaryReader reader)
    {
        long _startPos = reader.BaseStream.Position;
        EmfPlusTextureBrushOptionalData _optionalData = new EmfPlusTextureBrushOptionalData();

        if ((flags & EmfPlusBrushDataFlags.BrushDataTransform) > 0)
        {
            _optionalData.TransformMatrix = MatrixIO2.ReadMatrix(reader);
        }

        // Whatever part of size the matrix did not consume is left for the image, which is read
        // only when more than 24 bytes remain. For example, size 100 with a 24-byte matrix leaves
        // 76.
        int _remainedDataLength = size - (int)(reader.BaseStream.Position - _startPos);
        if (_remainedDataLength > 24) //sizeof(EmfPlusTextureBrushOptionalData.Version + DataType + Header)=24
        {
            _optionalData.ImageObject = EmfPlusImageIO.ReadImage(null, _remainedDataLength, _remainedDataLength, reader, null);
        }

        return _optionalData;
    }

    public static void WriteOptionalData(
		EmfPlusTextureBrushOptionalData data,
		EmfPlusBrushDataFlags flags,
		BinaryWriter writer, ConfigHolder config)
    {
        if ((flags & EmfPlusBrushDataFlags.BrushDataTransform) > 0)
        {
            MatrixIO2.WriteMatrix(data.TransformMatrix, writer);
        }

        // Writing emits the image whenever one is set, with no size threshold.
        if (data.ImageObject != null)
        {
            EmfPlusImageIO.WriteImage(data.ImageObject, writer, config);
        }
    }
}
