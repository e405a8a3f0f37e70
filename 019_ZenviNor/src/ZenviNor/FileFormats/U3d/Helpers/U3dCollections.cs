/*
 * Builds lookup tables for a U3D model by walking a tree of blocks depth-first, starting from the
 * constructor. Each block is dispatched on its numeric type to a handler that records data under
 * the node's Id: model transforms, group-to-resource names, shader lists, materials and shader
 * mappings. Children are visited after their parent, so parent entries are recorded first. The
 * five dictionaries are created by property initializers and filled only during construction.
 * Where an Id repeats, the first record is kept and later ones are ignored, except transforms,
 * which accumulate.
 */
using ZenviNor.FileFormats.U3d.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Helpers
{
    /// <summary>
    /// The model's collections.
    /// </summary>
    [ComVisible(false)]
    public sealed class U3dCollections
    {
        /// <summary>
        /// Type codes compared in ProcessBlock against GetBlockType() cast to uint. Blocks with any
        /// other code record nothing, but their children are still walked.
        /// </summary>
        private const uint ModelNodeBlockType = 0xFFFFFF22;
        private const uint ShadingModifierBlockType = 0xFFFFFF45;
        private const uint LitTextureShaderBlockType = 0xFFFFFF53;
        private const uint MaterialResourceBlockType = 0xFFFFFF54;

        #region Constructors
        
        /// <summary>
        /// Helper for the collections processing.
        /// </summary>
        internal U3dCollections(List<IBlock> blocks)
        {
            // Property initializers run before this body, so every dictionary already exists when
            // the walk starts.
            ProcessCollections(blocks);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Processes a model structure with only references for shaders and models.
        /// </summary>
        private void ProcessModel(IBlock block)
        {
            ModelResource resource;

            // Each resource gets an entry keyed by its own Id, left empty unless that Id is also a
            // block, plus one keyed by the block Id. The transform is then filed under block Id,
            // then resource Id. For example, block Box with resources Mesh at T1 and Mesh at T2
            // gives LogicalModels[Box][Mesh] = {T1, T2}.
            foreach (ModelResource res in block.GetModelResources())
            {
                resource = res;
                if (!LogicalModels.ContainsKey(resource.Id))
                    LogicalModels.Add(resource.Id, new Dictionary<string, HashSet<U3dMatrix4x4F>>());

                if (!LogicalModels.ContainsKey(block.Id))
                    LogicalModels.Add(block.Id, new Dictionary<string, HashSet<U3dMatrix4x4F>>());

                // A transform already in the set is not added again, so each set holds distinct
                // placements only.
                if (!LogicalModels[block.Id].ContainsKey(resource.Id))
                    LogicalModels[block.Id].Add(resource.Id, new HashSet<U3dMatrix4x4F>() {resource.Transform});
                else if (!LogicalModels[block.Id][resource.Id].Contains(resource.Transform))
                    LogicalModels[block.Id][resource.Id].Add(resource.Transform);
            }
        }

        /// <summary>
        /// Processes a group structure.
        /// </summary>
        private void ProcessGroup(IBlock block)
        {
            GroupNode group = block as GroupNode;
            if (group == null)
                return;

            // Groups missing an Id or a resource name are skipped, so ModelsMapping never holds
            // empty keys or values.
            if (string.IsNullOrEmpty(group.Id) || string.IsNullOrEmpty(group.GetResource()))
                return;

            if (!ModelsMapping.ContainsKey(group.Id))
                ModelsMapping.Add(group.Id, group.GetResource());
        }

        /// <summary>
        /// Processes a lit texture structure.
        /// </summary>
        private void ProcessLitTexture(IBlock block)
        {
            LitTextureNode texture = block as LitTextureNode;
            if (texture == null)
                return;

            // A repeated Id keeps the shader list built the first time it was seen.
            if (ModelsShaders.ContainsKey(texture.Id))
                return;

            ModelsShaders.Add(texture.Id, new List<string>());

            List<string> shaders = null;

            // Only the first name of each shader list is kept. Empty lists add nothing, so the
            // result can be shorter than the number of lists returned.
            foreach (List<string> lt in texture.GetShaders())
            {
                shaders = lt;

                if (shaders.Count <= 0)
                    continue;

                var count = shaders.Count;
                ModelsShaders[texture.Id].Add(shaders[0]);
            }
        }

        /// <summary>
        /// Processes a shading material structure
        /// </summary>
        private void ProcessShadingMaterial(IBlock block)
        {
            ShadingMaterialNode shading = block as ShadingMaterialNode;
            if (shading == null)
                return;

            if (Materials.ContainsKey(shading.Id))
                return;

            // The material is built from the diffuse red, green and blue components plus the
            // opacity.
            Vector3F dif = shading.Diffuse;
            U3dMaterial mate = new U3dMaterial(dif.R, dif.G, dif.B, shading.Opacity);

            Materials.Add(shading.Id, mate);
        }

        /// <summary>
        /// Processes a shading modifier structure
        /// </summary>
        private void ProcessShadingModifier(IBlock block)
        {
            ShadingModifierNode shadingModifier = block as ShadingModifierNode;
            if (shadingModifier == null)
                return;

            if (!ShadersMapping.ContainsKey(shadingModifier.Id))
                ShadersMapping.Add(shadingModifier.Id, shadingModifier.GetShader());
        }

        /// <summary>
        /// Process a block depending on the block's type.
        /// </summary>
        private void ProcessBlock(IBlock block)
        {
            // Model node blocks go to both ProcessModel and ProcessGroup. The other handlers check
            // the block's class with a cast and return without change when it does not match.
            switch ((uint)block.GetBlockType())
            {
                case ModelNodeBlockType:
                    ProcessModel(block);
                    ProcessGroup(block);
                    break;
                case ShadingModifierBlockType:
                    ProcessLitTexture(block);
                    break;
                case LitTextureShaderBlockType:
                    ProcessShadingModifier(block);
                    break;
                case MaterialResourceBlockType:
                    ProcessShadingMaterial(block);
                    break;
            }

            // Children are walked after this block whatever its type, giving a parent-first
            // depth-first order. Recursion depth follows the nesting depth of the blocks.
            ProcessCollections(block.GetBlocks());
        }


        /// <summary>
        /// Processes model's collections.
        /// </summary>
        private void ProcessCollections(List<IBlock> blocks)
        {
            // A null child list ends the recursion for that branch.
            if (blocks == null)
                return;

            IBlock block;
            foreach (IBlock fs in blocks)
            {
                block = fs;
                ProcessBlock(block);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets all logical model in the U3D structure.
        /// </summary>
        public Dictionary<string, Dictionary<string, HashSet<U3dMatrix4x4F>>> LogicalModels { get; } = new Dictionary<string, Dictionary<string, HashSet<U3dMatrix4x4F>>>();

        /// <summary>
        /// Gets the models mapping.
        /// </summary>
        public Dictionary<string, string> ModelsMapping { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Gets the shader per node.
        /// </summary>
        public Dictionary<string, List<string>> ModelsShaders { get; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// Gets the materials collection.
        /// </summary>
        public Dictionary<string, U3dMaterial> Materials { get; } = new Dictionary<string, U3dMaterial>();

        /// <summary>
        /// Gets shaders mapping.
        /// </summary>
        public Dictionary <string, string> ShadersMapping { get; } = new Dictionary<string, string >();

        #endregion
    }
}
