/*
 * Keeps, for each position index of an author mesh, a set of the face indices that use that
 * position. The array of sets is sized from the mesh's final max resolution at construction, and
 * each slot is created on its first add or lookup. GetPositionSetX maps the other way, collecting
 * the corner positions of a given set of faces through the mesh.
 */
namespace ZenviNor.FileFormats.U3d.Elements
{
    using System.Collections.Generic;

    public class U3dAuthorMeshAdjacency
    {
        private U3dAuthorMesh mesh;
        private uint maxResolution;
        private SortedSetUIntDescending[] faceSets;
        
        public U3dAuthorMeshAdjacency(U3dAuthorMesh mesh)
        {
            this.mesh = mesh;
            this.maxResolution = this.mesh.GetFinalMaxResolution();
            // Every position index passed to the methods below must be less than this length, or
            // the array access throws.
            this.faceSets = new SortedSetUIntDescending[this.maxResolution];
        }

        public void AddX(uint uPositionIndex, uint uFaceIndex)
        {
            if (this.faceSets[(int)uPositionIndex] == null)
            {
                this.faceSets[(int)uPositionIndex] = new SortedSetUIntDescending();
            }
            this.faceSets[(int)uPositionIndex].Add(uFaceIndex);
        }

        /// <summary>
        /// Removing from a position that never had a set does nothing.
        /// </summary>
        public void RemoveX(uint uPositionIndex, uint uFaceIndex)
        {
            if (this.faceSets[(int)uPositionIndex] != null)
            {
                this.faceSets[(int)uPositionIndex].Remove(uFaceIndex);
            }
        }

        /// <summary>
        /// The stored instance is returned, not a copy, so changes the caller makes to it change
        /// the adjacency.
        /// </summary>
        public void GetFaceSetX(uint uPositionIndex, out SortedSetUIntDescending rpFaceSet)
        {
            if (this.faceSets[(int)uPositionIndex] == null)
            {
                this.faceSets[(int)uPositionIndex] = new SortedSetUIntDescending();
            }
            rpFaceSet = this.faceSets[(int)uPositionIndex];
        }

        public void GetPositionSetX(SortedSetUIntDescending rFaceSet, out SortedSetUIntDescending rpPositionSet)
        {
            rpPositionSet = new SortedSetUIntDescending();
            // Each face adds its three corners A, B and C to a new set, leaving rFaceSet and the
            // stored sets untouched.
            foreach (uint item in rFaceSet)
            {
                mesh.GetPositionFace(item, out U3dAuthorFace face);
                rpPositionSet.Add(face.A);
                rpPositionSet.Add(face.B);
                rpPositionSet.Add(face.C);
            }
        }
    }
}
