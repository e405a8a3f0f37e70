/*
 * Walks a tree of TreeNode9 nodes once, during construction, and fills five tables that the
 * getters expose: model matrices, node labels, shader names, material colors and texture names.
 * The walk is depth-first in pre-order and dispatches on each node's block type. For every table
 * except the matrices, the first node seen with a given name wins.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class U3dSceneIndexer
{
    /// <summary>
    /// The outer key is a node name or an attribute's cisv value, and the inner key is the cisv
    /// value, which maps to the distinct matrices found under it.
    /// </summary>
    readonly Dictionary<string, Dictionary<string, HashSet<U3dMatrix4x4F>>> modelMatrices = new Dictionary<string, Dictionary<string, HashSet<U3dMatrix4x4F>>>();
    readonly Dictionary<string, string> nodeNames = new Dictionary<string, string>();
    readonly Dictionary<string, List<string>> shaderLists = new Dictionary<string, List<string>>();
    readonly Dictionary<string, ColorRgba> materials = new Dictionary<string, ColorRgba>();
    readonly Dictionary<string, string> textures = new Dictionary<string, string>();
    internal U3dSceneIndexer(List<TreeNode9> nodes)
    {
        IndexNodes(nodes);
    }
    void IndexModelMatrices(TreeNode9 node)
    {
        // For each attribute, the top level gets a key for entry.cisv and one for the node name.
        // Only the node-name entry receives matrices, so a cisv key that is not also a node name
        // keeps an empty inner dictionary.
        foreach (NamedMatrixEntry entry in node.GetAttributes())
        {
            if (!GetModelMatrices().ContainsKey(entry.cisv))
            {
                GetModelMatrices().Add(entry.cisv, new Dictionary<string, HashSet<U3dMatrix4x4F>>());
            }
            if (!GetModelMatrices().ContainsKey(node.GetName()))
            {
                GetModelMatrices().Add(node.GetName(), new Dictionary<string, HashSet<U3dMatrix4x4F>>());
            }
            if (!GetModelMatrices()[node.GetName()].ContainsKey(entry.cisv))
            {
                GetModelMatrices()[node.GetName()].Add(entry.cisv, new HashSet<U3dMatrix4x4F> { entry.cisw });
            }
            else
            {
                // Duplicates are judged by the equality of U3dMatrix4x4F, so a matrix repeated
                // under one key is stored once.
                if (!GetModelMatrices()[node.GetName()][entry.cisv].Contains(entry.cisw))
                {
                    GetModelMatrices()[node.GetName()][entry.cisv].Add(entry.cisw);
                }
            }
        }
    }
    void IndexNodeName(TreeNode9 node)
    {
        U3dNodeModel model = node as U3dNodeModel;
        if (model == null)
        {
            return;
        }
        // Models that lack a name or a label add nothing.
        if (string.IsNullOrEmpty(model.GetName()) || string.IsNullOrEmpty(model.GetLabel()))
        {
            return;
        }
        if (!GetNodeNames().ContainsKey(model.GetName()))
        {
            GetNodeNames().Add(model.GetName(), model.GetLabel());
        }
    }
    void IndexShaderList(TreeNode9 node)
    {
        StringListTableRecord record = node as StringListTableRecord;
        if (record == null)
        {
            return;
        }
        // record.GetName() must not be null, because Dictionary keys cannot be null.
        if (GetShaderLists().ContainsKey(record.GetName()))
        {
            return;
        }
        GetShaderLists().Add(record.GetName(), new List<string>());
        // Only the first string of each non-empty group is kept, in group order, and empty groups
        // are skipped.
        foreach (List<string> group in record.GetGroups())
        {
            if (group.Count <= 0)
            {
                continue;
            }
            GetShaderLists()[record.GetName()].Add(group[0]);
        }
    }
    void IndexMaterial(TreeNode9 node)
    {
        FillColorState material = node as FillColorState;
        if (material == null)
        {
            return;
        }
        if (GetMaterials().ContainsKey(material.GetName()))
        {
            return;
        }
        // The RGB parts come from GetMidColor, called once per channel, and the fourth component
        // comes from GetSecondWeight.
        Vector3F redSource = material.GetMidColor();
        float R = redSource.R;
        Vector3F greenSource = material.GetMidColor();
        float G = greenSource.G;
        redSource = material.GetMidColor();
        ColorRgba color = new ColorRgba(R, G, redSource.B, material.GetSecondWeight());
        GetMaterials().Add(material.GetName(), color);
    }
    void IndexTexture(TreeNode9 node)
    {
        TextureState texture = node as TextureState;
        if (texture == null)
        {
            return;
        }
        if (!GetTextures().ContainsKey(texture.GetName()))
        {
            // Maps the texture node's name to the value of GetName4().
            GetTextures().Add(texture.GetName(), texture.GetName4());
        }
    }
    void IndexNodes(List<TreeNode9> nodes)
    {
        // A null child list ends that branch of the recursion.
        if (nodes == null)
        {
            return;
        }
        foreach (TreeNode9 node in nodes)
        {
            U3dBlockType blockType = node.GetInfo();
            switch (blockType)
            {
                case U3dBlockType.NodeModelU3D:
                    IndexModelMatrices(node);
                    IndexNodeName(node);
                    break;
                case U3dBlockType.ModifierShadingU3D:
                    IndexShaderList(node);
                    break;
                case U3dBlockType.ResourceMaterialU3D:
                    IndexMaterial(node);
                    break;
                case U3dBlockType.ResourceLitTextureShaderU3D:
                    IndexTexture(node);
                    break;
            }
            // Children are indexed even when their parent's block type matched no case, and the
            // recursion depth equals the tree depth.
            IndexNodes(node.GetChildren());
        }
    }
    /// <summary>
    /// The getters return the live dictionaries, so changes made by one caller are seen by every
    /// other caller.
    /// </summary>
    internal Dictionary<string, Dictionary<string, HashSet<U3dMatrix4x4F>>> GetModelMatrices()
    {
        return this.modelMatrices;
    }
    internal Dictionary<string, string> GetNodeNames()
    {
        return this.nodeNames;
    }
    internal Dictionary<string, List<string>> GetShaderLists()
    {
        return this.shaderLists;
    }
    internal Dictionary<string, ColorRgba> GetMaterials()
    {
        return this.materials;
    }
    internal Dictionary<string, string> GetTextures()
    {
        return this.textures;
    }
}
