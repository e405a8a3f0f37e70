/*
 * Reports a block count and parses a resource block from a byte array.
 */
using System;
using Aspose.PSD.FileFormats.Psd;

internal interface IResourceReader {
    Int32 GetBlockCount();
    ResourceBlock ParseBlock(Byte[] data);
}
