/*
 * Keeps a corner table for a triangle mesh. Corner 3t+k of triangle t stores its vertex in
 * cornerVertices and, in opposites, the corner paired with it across an edge, or -1 for none.
 * Build fills the vertex table, BuildOpposites pairs corners whose edges run in opposite
 * directions, and ProcessVertices then walks the corner fan of each vertex. Any further fan that
 * reuses an already claimed vertex gets a fresh vertex index. vertexCorners keeps one corner per
 * vertex, and on an open fan that is the corner where a forward WriteValue walk reaches -1.
 * Initialize and the Set methods fill the same tables directly instead of through Build.
 */
using System;

/// <summary>
///     Corner table of a triangle mesh.
/// </summary>
internal sealed class TriangleMeshTopology : ValueSource2
{
    /// <summary>
    /// Per corner, the corner paired with it across an edge, or -1 when no partner was found or its
    /// triangle is degenerate.
    /// </summary>
    private int[] opposites;
    /// <summary>
    /// Per corner, the vertex index at that corner. ProcessVertices may overwrite entries with new
    /// split vertex indices.
    /// </summary>
    private int[] cornerVertices;
    /// <summary>
    /// Vertex count from before ProcessVertices adds split vertices.
    /// </summary>
    private int openCount;
    private int degenerateCount;
    /// <summary>
    /// Vertex indices that no fan claimed, counted at the end of ProcessVertices.
    /// </summary>
    private int unvisitedCount;
    private SampleLookupCache lookupCache;
    /// <summary>
    /// Per vertex, one corner of its fan, or -1.
    /// </summary>
    private IntStack vertexCorners = new IntStack();
    /// <summary>
    /// Original vertex index for each split vertex, in the order the splits were made.
    /// </summary>
    private IntStack splitVertices = new IntStack();

    public TriangleMeshTopology()
    {
        lookupCache = new SampleLookupCache(this);
    }

    /// <summary>
    ///     Builds the tables from triangles given as rows of three vertex indices.
    /// </summary>
    public bool Build(int[,] triangles)
    {
        // Both lookupCache caches are cleared before the tables are rebuilt, as Initialize also
        // does.
        lookupCache.ClearIntCache();
        lookupCache.ClearSByteCache();
        int triangleCount;
        triangleCount = triangles.GetLength(0);
        cornerVertices = new int[triangleCount * 3];
        int triangle;
        for(triangle = 0; triangle < triangleCount; triangle++)
        {
            int corner;
            for(corner = 0; corner < 3; corner++)
            {
                int first;
                first = GetFirstCorner(triangle);
                // Row t fills corners 3t to 3t+2 in column order. For example, row 2 = (4, 7, 9)
                // gives cornerVertices[6..8] = 4, 7, 9.
                cornerVertices[first + corner] = triangles[triangle, corner];
            }
        }

        int vertexCount;
        // vertexCount is the length that counts reached inside BuildOpposites, and ProcessVertices
        // starts from it.
        if(!BuildOpposites(out vertexCount))
        {
            return NumericHelpers.AlwaysFalse();
        }

        return ProcessVertices(vertexCount) || NumericHelpers.AlwaysFalse();
    }

    public int[] GetTriangleIndices(int triangle)
    {
        // Triangle 4 gives corners {12, 13, 14}. A negative triangle is not checked here, unlike
        // in GetFirstCorner.
        triangle *= 3;
        return new[]
        {
            triangle,
            triangle + 1,
            triangle + 2
        };
    }

    public override int ComputeNext(int corner)
    {
        // A negative corner is passed back unchanged, so -1 stays -1 through the fan walks.
        if(corner >= 0)
        {
            return opposites[corner];
        }

        return corner;
    }

    public override int GetItemSize(int corner)
    {
        // Returns the vertex index stored at the corner, or -1 for a negative corner.
        if(corner >= 0)
        {
            return cornerVertices[corner];
        }

        return -1;
    }

    /// <summary>
    ///     Returns index of the triangle that contains the specified corner.
    /// </summary>
    public int GetTriangleOf(int corner)
    {
        if(corner >= 0)
        {
            // For example, corner 7 lies in triangle 2.
            return corner / 3;
        }

        return -1;
    }

    /// <summary>
    ///     Returns index of the first triangle vertex.
    /// </summary>
    public int GetFirstCorner(int triangle)
    {
        if(triangle >= 0)
        {
            return triangle * 3;
        }

        return -1;
    }

    public override int ReadValue(int corner)
    {
        // Backward fan step: ComputeOffset, then the paired corner, then ComputeOffset again. The
        // fan loops stop when it yields -1.
        return ComputeOffset(ComputeNext(ComputeOffset(corner)));
    }

    public int GetExtraCount()
    {
        // Subtracts the pre-split count in openCount from GetCapacity. For example, 100 vertices
        // before splitting and 103 vertexCorners entries give 3.
        return GetCapacity() - openCount;
    }

    public int GetOpenCount()
    {
        return openCount;
    }

    public int GetDegenerateCount()
    {
        return degenerateCount;
    }

    public int GetUnvisitedCount()
    {
        return unvisitedCount;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCapacity()
    {
        return vertexCorners.bwwa();
    }

    public int GetCornerCount()
    {
        return cornerVertices.Length;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCount()
    {
        // For example, 12 corners give 4 triangles.
        return cornerVertices.Length / 3;
    }

    public override int WriteValue(int corner)
    {
        // Forward fan step, built like ReadValue but with AdjustToMultipleOfThree. Callers stop on
        // -1 or on returning to the start corner.
        return AdjustToMultipleOfThree(ComputeNext(AdjustToMultipleOfThree(corner)));
    }

    private bool BuildOpposites(out int vertexCount)
    {
        opposites = new int[GetCornerCount()];
        degenerateCount = 0;
        int offset;
        int index;
        for(index = 0; index < opposites.Length; index++)
        {
            // Every corner starts unpaired. Only the corners matched in the loop below get a
            // partner.
            opposites[index] = -1;
        }

        var counts = new IntStack();
        counts.bwwc(GetCornerCount());
        int corner;
        // The first pass counts how many corners use each vertex. That count is also the bucket
        // size reserved for the vertex in slots.
        for(corner = 0; corner < GetCornerCount(); corner++)
        {
            int vertex;
            vertex = GetItemSize(corner);
            if(vertex >= counts.bwwa())
            {
                counts.bwwm(vertex + 1, 0);
            }

            counts[vertex] = counts[vertex] + 1;
        }

        // One slot per corner, each marked free with Vertex = -1. Each vertex owns a contiguous
        // bucket of slots.
        var slots = new Slot[GetCornerCount()];
        int slot;
        for(slot = 0; slot < slots.Length; slot++)
        {
            slots[slot] = new Slot(-1, -1);
        }

        int[] starts;
        starts = new int[counts.bwwa()];
        int vertexIndex;
        offset = 0;
        // Prefix sums give each bucket's start. For example, counts 2, 3, 1 give starts 0, 2, 5.
        for(vertexIndex = 0; vertexIndex < counts.bwwa(); vertexIndex++)
        {
            starts[vertexIndex] = offset;
            offset += counts[vertexIndex];
        }

        for(corner = 0; corner < GetCornerCount(); corner++)
        {
            int from, to;
            // from and to are the vertices at the corners given by AdjustToMultipleOfThree and
            // ComputeOffset. The corner first searches to's bucket for a stored edge to→from and
            // pairs with it when found. Otherwise it stores its own edge as (to, corner) in from's
            // bucket.
            from = GetItemSize(AdjustToMultipleOfThree(corner));
            to = GetItemSize(ComputeOffset(corner));
            int triangle;
            triangle = GetTriangleOf(corner);
            // The degenerate test runs once per triangle, at its first corner. If any two of the
            // three vertices coincide, corner += 2 plus the loop's ++ moves on to the next
            // triangle, so none of its corners is stored or paired.
            if(corner == GetFirstCorner(triangle))
            {
                int vertex;
                vertex = GetItemSize(corner);
                if(vertex == from || vertex == to || from == to)
                {
                    degenerateCount++;
                    corner += 2;
                    continue;
                }
            }

            int match;
            match = -1;
            int count;
            count = counts[to];
            offset = starts[to];
            int position;
            position = 0;
            // The scan stops at the first free slot, because used entries are kept packed at the
            // front of each bucket.
            while(position < count)
            {
                int stored;
                stored = slots[offset].Vertex;
                if(stored < 0)
                {
                    break;
                }

                if(stored == from)
                {
                    match = slots[offset].Corner;
                    int rest;
                    rest = position + 1;
                    // The entries after the match shift one place left, stopping at a free slot or
                    // the bucket end. The last position is then freed so the bucket stays packed.
                    while(rest < count)
                    {
                        slots[offset] = slots[offset + 1];
                        if(slots[offset].Vertex < 0)
                        {
                            break;
                        }

                        rest++;
                        offset++;
                    }

                    slots[offset].Vertex = -1;
                    break;
                }

                position++;
                offset++;
            }

            if(match < 0)
            {
                // An unpaired edge goes into the first free slot of from's bucket. If that bucket
                // is full, the edge is not stored and the corner stays -1.
                int fromCount;
                fromCount = counts[from];
                offset = starts[from];
                int free;
                free = 0;
                while(free < fromCount)
                {
                    if(slots[offset].Vertex < 0)
                    {
                        slots[offset].Vertex = to;
                        slots[offset].Corner = corner;
                        break;
                    }

                    free++;
                    offset++;
                }
            }
            else
            {
                // The pair is written both ways so opposites stays symmetric.
                opposites[corner] = match;
                opposites[match] = corner;
            }
        }

        vertexCount = counts.bwwa();
        return true;
    }

    private bool ProcessVertices(int vertexCount)
    {
        // openCount keeps the vertex count from before any split.
        openCount = vertexCount;
        vertexCorners.bwwm(vertexCount, -1);
        bool[] used;
        // used marks vertex indices already claimed by a fan. next counts how many entries of used
        // are in play.
        used = new bool[vertexCount];
        int next;
        next = vertexCount;
        int triangle;
        bool[] visited;
        visited = new bool[GetCornerCount()];
        for(triangle = 0; triangle < GetCount(); triangle++)
        {
            bool split;
            int first;
            first = GetFirstCorner(triangle);
            if(!IsDegenerate(triangle))
            {
                int offset;
                for(offset = 0; offset < 3; offset++)
                {
                    int start;
                    start = first + offset;
                    // An unvisited corner starts a new fan around its vertex.
                    if(!visited[start])
                    {
                        int vertex;
                        vertex = cornerVertices[start];
                        split = false;
                        // A vertex already claimed by an earlier fan gets the new index
                        // vertexCount here, which is recorded in splitVertices and given a -1
                        // vertexCorners entry. For example, with 10 vertices the first split
                        // vertex becomes 10.
                        if(used[vertex])
                        {
                            vertexCorners.bwwd(-1);
                            splitVertices.bwwd(vertex);
                            if(next >= used.Length)
                            {
                                // used doubles in size when full, so used[next] always exists.
                                Array.Resize(ref used, used.Length * 2);
                            }

                            used[next++] = false;
                            vertex = vertexCount++;
                            split = true;
                        }

                        used[vertex] = true;
                        int corner;
                        corner = start;
                        // The forward walk marks corners, relabels them on a split, and leaves
                        // vertexCorners at the last corner reached. It ends at -1 on an open fan
                        // or back at start on a closed one.
                        while(corner != -1)
                        {
                            visited[corner] = true;
                            vertexCorners[vertex] = corner;
                            if(split)
                            {
                                cornerVertices[corner] = vertex;
                            }

                            corner = WriteValue(corner);
                            if(corner == start)
                            {
                                break;
                            }
                        }

                        // Only an open fan needs a backward walk from start to reach the corners
                        // on its other side. The stored corner stays at the forward end.
                        if(corner == -1)
                        {
                            corner = ReadValue(start);
                            for(; corner != -1; corner = ReadValue(corner))
                            {
                                visited[corner] = true;
                                if(split)
                                {
                                    cornerVertices[corner] = vertex;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Indices never claimed, such as ones used only by degenerate triangles or by no triangle,
        // count as unvisited.
        unvisitedCount = 0;
        int index;
        for(index = 0; index < next; index++)
        {
            if(!used[index])
            {
                unvisitedCount++;
            }
        }

        return true;
    }

    /// <summary>
    ///     Checks that triangle's vertices have the same indices.
    /// </summary>
    public bool IsDegenerate(int triangle)
    {
        // -1 counts as degenerate. Otherwise, any two equal vertices among the three corners make
        // the triangle degenerate.
        if(triangle == -1)
        {
            return true;
        }

        int first;
        first = GetFirstCorner(triangle);
        int vertex1, vertex2, vertex3;
        vertex1 = GetItemSize(first);
        vertex2 = GetItemSize(AdjustToMultipleOfThree(first));
        vertex3 = GetItemSize(ComputeOffset(first));
        if(vertex1 != vertex2 && vertex1 != vertex3 && vertex2 != vertex3)
        {
            return false;
        }

        return true;
    }

    public override int ShiftValue(int vertex)
    {
        return vertexCorners[vertex];
    }

    public override bool __n493f8eefad6935a5089c6b75(int vertex)
    {
        int corner;
        corner = ShiftValue(vertex);
        // True when the stored corner has no forward step, which under the convention of
        // ProcessVertices and Compress means the fan is open.
        return WriteValue(corner) < 0;
    }

    public override int ScaleValue(int corner)
    {
        if(corner >= 0)
        {
            // Returns -1 for a negative corner; otherwise the corner paired with
            // ComputeOffset(corner).
            return ComputeNext(ComputeOffset(corner));
        }

        return -1;
    }

    public override int ComputePrevious(int corner)
    {
        if(corner >= 0)
        {
            return ComputeNext(AdjustToMultipleOfThree(corner));
        }

        return -1;
    }

    public void SetMatch(int corner, int opposite)
    {
        // Writes one direction only; the partner's entry is left untouched.
        opposites[corner] = opposite;
    }

    public void SetCorner(int corner, int vertex)
    {
        // Negative vertices are ignored. vertexCorners is grown first so that the new index has an
        // entry.
        if(vertex >= 0)
        {
            if(vertexCorners.bwwa() <= vertex)
            {
                vertexCorners.bwwm(vertex + 1);
            }

            cornerVertices[corner] = vertex;
        }
    }

    public void SetLink(int vertex, int corner)
    {
        // -1 is ignored, so an unset vertex needs no check before the call.
        if(vertex != -1)
        {
            vertexCorners[vertex] = corner;
        }
    }

    public void ClearLink(int vertex)
    {
        vertexCorners[vertex] = -1;
    }

    public bool IsUnlinked(int vertex)
    {
        return ShiftValue(vertex) < 0;
    }

    /// <summary>
    /// Moves the stored corner to the forward end of an open fan, matching ProcessVertices. A
    /// closed fan, where the walk returns to start, is left as it is.
    /// </summary>
    public void Compress(int vertex)
    {
        int start;
        start = vertexCorners[vertex];
        if(start < 0)
        {
            return;
        }

        int corner;
        corner = WriteValue(start);
        int last;
        last = start;
        while(corner >= 0 && corner != start)
        {
            last = corner;
            corner = WriteValue(corner);
        }

        if(corner != start)
        {
            vertexCorners[vertex] = last;
        }
    }

    public bool Initialize(int triangleCount, int vertexCount)
    {
        if(triangleCount < 0 || vertexCount < 0)
        {
            return false;
        }

        // 715827882 * 3 = 2147483646 fits in an int, while 715827883 * 3 would exceed
        // int.MaxValue, so larger counts are rejected before allocating.
        if(715827882 < triangleCount)
        {
            return false;
        }

        cornerVertices = new int[triangleCount * 3];
        opposites = new int[triangleCount * 3];
        int index;
        // Every corner starts with no vertex and no partner.
        for(index = 0; index < cornerVertices.Length; index++)
        {
            cornerVertices[index] = -1;
            opposites[index] = -1;
        }

        vertexCorners.bwwc(vertexCount);
        lookupCache.ClearIntCache();
        lookupCache.ClearSByteCache();
        return true;
    }

    public int GetCornerAt(int corner)
    {
        return cornerVertices[corner];
    }

    public int CountCycle(int vertex)
    {
        if(vertex == -1)
        {
            return -1;
        }

        int count;
        count = 0;
        int start;
        start = ShiftValue(vertex);
        int corner;
        corner = start;
        bool forward;
        forward = true;
        // Walks forward from the stored corner. On reaching -1 it restarts from that corner and
        // walks backward with ReadValue. A vertex whose entry is -1 gives 0, and vertex -1 gives
        // -1.
        while(corner >= 0)
        {
            count++;
            if(forward)
            {
                corner = WriteValue(corner);
                if(corner < 0)
                {
                    corner = start;
                    forward = false;
                }
                else
                {
                    if(corner == start)
                    {
                        corner = -1;
                    }
                }
            }
            else
            {
                corner = ReadValue(corner);
            }
        }

        return count;
    }

    public int PopLastLink()
    {
        // Adds an unlinked entry the same way ProcessVertices does for a split vertex, and returns
        // bwwa() - 1 as its index.
        vertexCorners.bwwd(-1);
        return vertexCorners.bwwa() - 1;
    }

    /// <summary>
    ///     ADT node definition of a mesh edge.
    /// </summary>
    private struct Slot
    {
        /// <summary>
        /// Vertex is the far end of a stored edge, or -1 when the slot is free. Corner is the
        /// corner that stored the edge.
        /// </summary>
        public int Vertex;
        public int Corner;

        public Slot(int vertex, int corner)
        {
            Vertex = vertex;
            Corner = corner;
        }
    }
}
