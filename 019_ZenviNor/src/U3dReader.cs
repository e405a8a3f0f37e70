/*
 * Reads a U3D stream block by block into a scene and wraps the scene in a U3dImage. For each
 * block, the header's first value picks the block type in ReadObject. The other two values go into
 * the data buffer before its value and range arrays are filled from the stream. Recognised blocks
 * are handed their data and then join either a parent's children or the scene's top-level nodes,
 * and unknown types are skipped.
 */
using System;
using System.IO;
using zenvinor = ZenviNor;

/// <summary>
/// Reads the blocks of a U3D stream.
/// </summary>
internal sealed class U3dReader
{
    private readonly Stream stream;
    private zenvinor::FileFormats.U3d.U3dImage image;
    private U3dScene scene;
    public U3dReader(Stream stream)
    {
        this.stream = stream;
    }

    public zenvinor::FileFormats.U3d.U3dImage Read()
    {
        this.scene = new U3dScene();
        BinaryStructReader reader = new BinaryStructReader(this.stream, true);
        try
        {
            // While the scene's biey.fdyv is still zero, the loop has no end bound and keeps
            // reading blocks. Once a block sets that value, reading stops when the stream position
            // reaches it.
            while (this.scene.biey.fdyv <= 0ul || reader.BaseStream.Position < (long)this.scene.biey.fdyv)
            {
                UIntTriple blockHeader = reader.ReadTriple();
                BitBuffer2 blockData = new BitBuffer2();
                blockData.SetMinValue(blockHeader.Y);
                blockData.SetMaxValue(blockHeader.Z);
                reader.ReadUInt32Array(blockData.GetValues());
                reader.ReadUInt32Array(blockData.GetRanges());
                // Top-level blocks pass a null parent, so they end up in scene.nodes.
                U3dReader.ReadObject(this.scene, blockHeader, blockData, null);
            }
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }

        // The image is built only after the whole stream has been read, and the result is also
        // kept in the image field.
        this.image = new zenvinor::FileFormats.U3d.U3dImage(this.scene);
        return this.image;
    }

    public static void ReadObject(U3dScene scene, UIntTriple blockHeader, BitBuffer2 blockData, TreeNode9 parent)
    {
        TreeNode9 block = null;

        // Types not listed leave the block null, so their already-read data is dropped without
        // error.
        switch (blockHeader.X)
        {
            case 4469589:
                block = new U3dHeaderBlock(scene);
                break;
            case 4294967060:
                block = new CadEntityState(scene);
                break;
            case 4294967061:
                block = new PriorityRecord(scene);
                break;
            case 4294967073:
                block = new U3DNodeGroup(scene);
                break;
            case 4294967074:
                block = new U3dNodeModel(scene);
                break;
            case 4294967075:
                block = new NamedItemList(scene);
                break;
            case 4294967076:
                block = new NodeData(scene);
                break;
            case 4294967089:
                block = new CLODMeshBlock(scene);
                break;
            case 4294967095:
                block = new U3dLineSetWriter(scene);
                break;
            case 4294967099:
                block = new MeshBlockCodec(scene);
                break;
            case 4294967100:
                block = new MeshUpdateBuilder(scene);
                break;
            case 4294967103:
                block = new U3dLineSetBlock(scene);
                break;
            case 4294967109:
                block = new StringListTableRecord(scene);
                break;
            case 4294967121:
                block = new LightResource(scene);
                break;
            case 4294967122:
                block = new ResourceView(scene);
                break;
            case 4294967123:
                block = new TextureState(scene);
                break;
            case 4294967124:
                block = new FillColorState(scene);
                break;
            default:
                break;
        }

        if (block != null)
        {
            // The block receives its data buffer before being attached anywhere.
            block.Write(blockData);

            if (parent != null)
            {
                parent.GetChildren().Add(block);
                // A block with a parent is not also added to the scene's top-level list.
                return;
            }

            scene.nodes.Add(block);
        }
    }
}
