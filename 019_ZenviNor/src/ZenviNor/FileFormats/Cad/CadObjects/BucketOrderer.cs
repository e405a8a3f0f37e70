/*
 * Orders the triangles of a mesh by walking from a start corner across neighbouring triangles.
 * Corners come in threes, so corner / 3 is the triangle index. Each triangle is marked visited and
 * handed to registrar.ResetIndex, and each vertex is handed to registrar.Register the first time
 * it is completed. Edges still to visit wait in three stacks chosen by GetEdgeState, and the walk
 * always resumes from the lowest non-empty stack. Clear must run before Contains, since it
 * allocates the per-vertex counters.
 */
namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using System.Collections.Generic;
    
    internal sealed class BucketOrderer : VisitTracker<TriangleMeshTopology>
    {
        private int currentLevel;
        /// <summary>
        /// Index is the state from GetEdgeState (0 to 2). Buckets below currentLevel are kept
        /// empty, so currentLevel is the lowest bucket that can hold work.
        /// </summary>
        private System.Collections.Generic.Stack<int>[] buckets = new System.Collections.Generic.Stack<int>[3];
        /// <summary>
        /// One counter per slot of topology.GetCapacity(), raised each time GetEdgeState looks at a
        /// vertex that is not yet completed.
        /// </summary>
        private int[] neighbourCounts;
        private TriangleMeshTopology topology;
        private ResourceRegistrar<TriangleMeshTopology> registrar;
        
        public BucketOrderer(ResourceRegistrar<TriangleMeshTopology> mesh)
        {
            topology = mesh.GetItem();
            registrar = mesh;
            Initialize(topology, mesh);
            for (int i = 0; i < 3; i++)
                buckets[i] = new System.Collections.Generic.Stack<int>();
        }
        
        public override void Clear()
        {
            neighbourCounts = new int[topology.GetCapacity()];
        }
        
        public override void Trim()
        {
        }
        
        public override bool Contains(int start)
        {
            // A zero capacity leaves nothing to walk.
            if (neighbourCounts.Length == 0)
                return true;
            buckets[0].Push(start);
            currentLevel = 0;
            // Registers the three vertices of the start triangle in a fixed order (two derived
            // corners, then start itself) before the walk, each only on first completion.
            int verticeIndex1 = topology.GetItemSize(topology.AdjustToMultipleOfThree(start));
            int verticeIndex2 = topology.GetItemSize(topology.ComputeOffset(start));
            if (!IsCompleted(verticeIndex1))
            {
                MarkCompleted(verticeIndex1);
                registrar.Register(verticeIndex1, topology.AdjustToMultipleOfThree(start));
            }
            
            if (!IsCompleted(verticeIndex2))
            {
                MarkCompleted(verticeIndex2);
                registrar.Register(verticeIndex2, topology.ComputeOffset(start));
            }
            
            int verticeIndex3 = topology.GetItemSize(start);
            if (!IsCompleted(verticeIndex3))
            {
                MarkCompleted(verticeIndex3);
                registrar.Register(verticeIndex3, start);
            }
            
            // Runs until every bucket is empty (PopNext gives -1). The same triangle can be queued
            // from several edges, hence the visited check.
            while ((start = PopNext()) != -1)
            {
                int partIndex = start / 3;
                if (IsVisited(partIndex))
                    continue;
                // Follows neighbours directly while that is no worse than the current level,
                // pushing only the edges it leaves behind.
                while (true)
                {
                    partIndex = start / 3;
                    MarkVisited(partIndex);
                    registrar.ResetIndex(partIndex);
                    int verticeIndex = topology.GetItemSize(start);
                    if (!IsCompleted(verticeIndex))
                    {
                        MarkCompleted(verticeIndex);
                        registrar.Register(verticeIndex, start);
                    }
                    
                    int neighbourEdge1 = topology.ComputePrevious(start);
                    int neighbourEdge2 = topology.ScaleValue(start);
                    int neighbourPart1 = neighbourEdge1 == -1 ? -1 : neighbourEdge1 / 3;
                    int neighbourPart2 = neighbourEdge2 == -1 ? -1 : neighbourEdge2 / 3;
                    bool isFilled = IsVisited(neighbourPart1);
                    if (!IsVisited(neighbourPart2))
                    {
                        int nextPart2 = GetEdgeState(neighbourEdge2);
                        // When the first neighbour is already visited and the second is no
                        // costlier than the current level, the walk moves straight into the second
                        // without queuing it.
                        if (isFilled && nextPart2 <= currentLevel)
                        {
                            start = neighbourEdge2;
                            continue;
                        }
                        
                        PushEdge(neighbourEdge2, nextPart2);
                    }
                    
                    // With the first neighbour visited there is nowhere cheaper to go, so this
                    // walk ends.
                    if (isFilled)
                        break;
                    int nextPart = GetEdgeState(neighbourEdge1);
                    // A costlier first neighbour is queued and the walk stops; otherwise the walk
                    // continues into it.
                    if (nextPart > currentLevel)
                    {
                        PushEdge(neighbourEdge1, nextPart);
                        break;
                    }
                    
                    start = neighbourEdge1;
                }
            }
            
            return true;
        }
        
        private int PopNext()
        {
            // Starts at currentLevel because lower buckets are empty. Each bucket is LIFO, and
            // popping sets currentLevel to the bucket found.
            for (int i = currentLevel; i < 3; i++)
            {
                if (buckets[i].Count > 0)
                {
                    int result = buckets[i].Peek();
                    buckets[i].Pop();
                    currentLevel = i;
                    return result;
                }
            }
            
            return -1;
        }
        
        private void PushEdge(int edge, int state)
        {
            // Pushing below the current level lowers it, so the next PopNext sees that bucket.
            buckets[state].Push(edge);
            if (state < currentLevel)
                currentLevel = state;
        }
        
        /// <summary>
        /// Has a side effect: each call on an incomplete vertex raises its counter, so call order
        /// matters. Example: completed vertex gives 0; an incomplete vertex gives 1 on its first
        /// call and 2 on later calls.
        /// </summary>
        private int GetEdgeState(int edge)
        {
            int vertexIndex = topology.GetItemSize(edge);
            int state = 0;
            if (!IsCompleted(vertexIndex))
            {
                int neighbourCount;
                if (++neighbourCounts[vertexIndex] > 1)
                    neighbourCount = 2;
                else
                    neighbourCount = 1;
                state = neighbourCount;
            }
            
            if (state >= 3)
                state = 2;
            return state;
        }
    }
}
