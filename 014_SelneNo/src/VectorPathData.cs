/*
 * Resource with ID 1025 that wraps a VectorPathBlock, exposes the block's properties directly, and
 * lets Newtonsoft.Json serialize only the block. The block's buffer has 8 leading bytes in front
 * of the payload: the constructor prepends 8 zero bytes, GetDataSize subtracts them, and
 * WriteContent writes only what follows them.
 */
using System;
using SelneNo.FileFormats.Core.VectorPaths;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class VectorPathData : PsdResource, SelneNo.FileFormats.Core.VectorPaths.IVectorPathData
{
    [JsonProperty]
    private VectorPathBlock vectorPathData;

    public VectorPathData(byte[] data)
    {
        SetId(1025);
        // The first 8 bytes stay zero and the payload is copied in after them.
        byte[] buffer = new byte[data.Length + 8];
        System.Buffer.BlockCopy(data, 0, buffer, 8, data.Length);
        vectorPathData = new VectorPathBlock(buffer);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataSize()
    {
        return vectorPathData.GetSize() - 8;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetMinimalVersion()
    {
        return 6;
    }

    public VectorPathRecord[] Paths {
        get {
            return vectorPathData.Paths;
        }

        set {
            vectorPathData.Paths = value;
        }
    }

    public int Version {
        get {
            return vectorPathData.Version;
        }

        set {
            vectorPathData.Version = value;
        }
    }

    public bool IsDisabled {
        get {
            return vectorPathData.IsDisabled;
        }

        set {
            vectorPathData.IsDisabled = value;
        }
    }

    public bool IsNotLinked {
        get {
            return vectorPathData.IsNotLinked;
        }

        set {
            vectorPathData.IsNotLinked = value;
        }
    }

    public bool IsInverted {
        get {
            return vectorPathData.IsInverted;
        }

        set {
            vectorPathData.IsInverted = value;
        }
    }

    protected override void WriteContent(SelneNo.StreamContainer stream)
    {
        byte[] bytes = vectorPathData.ToArray();
        // Must agree with GetDataSize: both leave out the same 8 leading bytes.
        stream.Write(bytes, 8, bytes.Length - 8);
    }
}
