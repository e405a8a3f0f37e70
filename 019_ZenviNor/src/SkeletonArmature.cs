/*
 * Checks an array of armature nodes once, in a private constructor, and then exposes it and the
 * animation track infos as read-only lists. Each node must be non-null, its count must be below
 * its own position, and its joint indices must point to later nodes in the same array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SkeletonArmature
{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly NodeSkin[] ArmatureNodesArray;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly global::ZenviNor.FileFormats.GLB.Runtime.AnimationTrackInfo[] AnimationTracksArray;
        private SkeletonArmature(NodeSkin[] armaturenodes, global::ZenviNor.FileFormats.GLB.Runtime.AnimationTrackInfo[] animationtracks)
        {
            for (int i = 0; i < armaturenodes.Length; i++)
            {
                var anode = armaturenodes[i];
                if (anode == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923344300));
                // Rule: a node's count must be smaller than its own position in the array,
                // otherwise this throws.
                if (anode.GetCount() >= i) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923344295), string.Format(ResourceStrings2.GetString(-923344338), i, i, anode.GetCount()));
                for (int j = 0; j < anode.GetJointIndices().Count; j++)
                {
                    int jj = anode.GetJointIndices()[j];
                    if (jj >= armaturenodes.Length) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923343904), string.Format(ResourceStrings2.GetString(-923343883), i, j, armaturenodes.Length, jj));
                    // Each joint index of node i must lie strictly between i and the array length;
                    // with 5 nodes and i=2, only joints 3 and 4 pass.
                    if (jj <= i) throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923343951), string.Format(ResourceStrings2.GetString(-923343994), i, j, i, jj));
                }
            }

            // Both arrays are stored as given, not copied, so the getters expose these same
            // instances.
            this.ArmatureNodesArray = armaturenodes;
            this.AnimationTracksArray = animationtracks;
        }

        /// <summary>
        /// GetTracks returns the armature nodes; the animation track infos come from GetTrackInfos.
        /// </summary>
        public IReadOnlyList<NodeSkin> GetTracks() => this.ArmatureNodesArray;

        public IReadOnlyList<global::ZenviNor.FileFormats.GLB.Runtime.AnimationTrackInfo> GetTrackInfos() => this.AnimationTracksArray;
}
