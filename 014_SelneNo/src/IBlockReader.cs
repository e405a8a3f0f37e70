/*
 * Disposable reader exposing a header node, a long length and block data as AssetMetadata, so
 * callers must dispose it when done.
 */
using System;
using System.ComponentModel.Design;
using SelneNo.IO;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Ttf;

internal interface IBlockReader : System.IDisposable
{
    BaseNode GetHeader();

    long GetLength();
    AssetMetadata GetBlockData();
}
