internal readonly partial struct MaterialUvSet<TTransform, TBuffer, TWeights>
    where TTransform : struct, IVectorTransform
    where TBuffer : struct, IVertexBuffer
    where TWeights : struct, ISkinWeights
{
    /// <summary>
    /// The three Change values are kept with their material so that one texture matrix can be
    /// applied to all three together.
    /// </summary>
    public readonly Change<TTransform, TBuffer, TWeights> FirstUvSet;
    public readonly Change<TTransform, TBuffer, TWeights> SecondUvSet;
    public readonly Change<TTransform, TBuffer, TWeights> ThirdUvSet;
    public readonly ZenviNor.FileFormats.GLB.Material Material;

    public MaterialUvSet(Change<TTransform, TBuffer, TWeights> first, Change<TTransform, TBuffer, TWeights> second, Change<TTransform, TBuffer, TWeights> third, ZenviNor.FileFormats.GLB.Material material)
    {
        FirstUvSet = first;
        SecondUvSet = second;
        ThirdUvSet = third;
        Material = material;
    }

    /// <summary>
    /// Returns an iterator object in state -2, meaning created but not yet enumerated. The
    /// material, layout and faces go into its public Source fields, and GetEnumerator later copies
    /// them into private fields.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<MaterialUvSet<TTransform, TBuffer, TWeights>> CreateSequence(ZenviNor.FileFormats.GLB.Material material, Layout layout, System.Collections.Generic.IEnumerable<TriangleIndex> faces)
    {
        MaterialUvSet<TTransform, TBuffer, TWeights>.TransformEnumerator enumerator = new MaterialUvSet<TTransform, TBuffer, TWeights>.TransformEnumerator(-2);
        enumerator.MaterialSource = material;
        enumerator.Owner = layout;
        enumerator.FacesSource = faces;
        return enumerator;
    }

    /// <summary>
    /// Maps the tuple's First, Second, Third and Material one to one onto the four fields.
    /// </summary>
    public static implicit operator MaterialUvSet<TTransform, TBuffer, TWeights>(MaterialTuple<Change<TTransform, TBuffer, TWeights>, Change<TTransform, TBuffer, TWeights>, Change<TTransform, TBuffer, TWeights>> tuple)
    {
        return new MaterialUvSet<TTransform, TBuffer, TWeights>(tuple.First, tuple.Second, tuple.Third, tuple.Material);
    }

    /// <summary>
    /// For each set, this reads vector 0 of axsu, runs it through Vector2.Transform and writes it
    /// back with __n9609781f6adca65f13cfea25. The material is kept unchanged. For example,
    /// Matrix3x2.CreateScale(2) maps (0.25, 0.5) to (0.5, 1.0).
    /// </summary>
    private MaterialUvSet<TTransform, TBuffer, TWeights> Transform(in System.Numerics.Matrix3x2 matrix)
    {
        Change<TTransform, TBuffer, TWeights> first = FirstUvSet;
        Change<TTransform, TBuffer, TWeights> second = SecondUvSet;
        Change<TTransform, TBuffer, TWeights> third = ThirdUvSet;
        first.axsu.__n9609781f6adca65f13cfea25(0, System.Numerics.Vector2.Transform(first.axsu.GetVector2(0), matrix));
        second.axsu.__n9609781f6adca65f13cfea25(0, System.Numerics.Vector2.Transform(second.axsu.GetVector2(0), matrix));
        third.axsu.__n9609781f6adca65f13cfea25(0, System.Numerics.Vector2.Transform(third.axsu.GetVector2(0), matrix));
        return new MaterialUvSet<TTransform, TBuffer, TWeights>(first, second, third, Material);
    }

    private sealed partial class TransformEnumerator : System.Collections.Generic.IEnumerable<MaterialUvSet<TTransform, TBuffer, TWeights>>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<MaterialUvSet<TTransform, TBuffer, TWeights>>, System.IDisposable, System.Collections.IEnumerator
    {
        /// <summary>
        /// The state is -2 after construction by CreateSequence, 0 once handed out by
        /// GetEnumerator, and -1 after ReleaseEnumerator.
        /// </summary>
        private int state;
        private MaterialUvSet<TTransform, TBuffer, TWeights> current;
        /// <summary>
        /// Recorded so that GetEnumerator reuses this instance only on the thread that created it.
        /// </summary>
        private int initialThreadId;
        private System.Collections.Generic.IEnumerable<TriangleIndex> faces;
        /// <summary>
        /// The public Source fields hold the inputs of the sequence. The private twins are set per
        /// enumerator in GetEnumerator, so each enumeration starts from the same inputs.
        /// </summary>
        public System.Collections.Generic.IEnumerable<TriangleIndex> FacesSource;
        private Layout layout;
        public Layout Owner;
        private ZenviNor.FileFormats.GLB.Material material;
        public ZenviNor.FileFormats.GLB.Material MaterialSource;
        private System.Collections.Generic.IEnumerator<TriangleIndex> faceEnumerator;

        [System.Diagnostics.DebuggerHidden]
        public TransformEnumerator(int initialState)
        {
            state = initialState;
            initialThreadId = System.Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// The state becomes -1 before disposal, so the enumerator is marked finished even if
        /// faceEnumerator is null.
        /// </summary>
        private void ReleaseEnumerator()
        {
            state = -1;
            if (faceEnumerator != null)
            {
                faceEnumerator.Dispose();
            }
        }

        MaterialUvSet<TTransform, TBuffer, TWeights> System.Collections.Generic.IEnumerator<MaterialUvSet<TTransform, TBuffer, TWeights>>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        void System.Collections.IEnumerator.Reset()
        {
            // Restarting means calling GetEnumerator on the sequence again.
            throw new System.NotSupportedException();
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        System.Collections.Generic.IEnumerator<MaterialUvSet<TTransform, TBuffer, TWeights>> System.Collections.Generic.IEnumerable<MaterialUvSet<TTransform, TBuffer, TWeights>>.GetEnumerator()
        {
            MaterialUvSet<TTransform, TBuffer, TWeights>.TransformEnumerator enumerator;
            // The first enumeration on the creating thread reuses this object. Any other call gets
            // a fresh enumerator in state 0, so parallel or repeated loops never share state.
            if (state == -2 && initialThreadId == System.Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new MaterialUvSet<TTransform, TBuffer, TWeights>.TransformEnumerator(0);
            }
            // Both branches copy the inputs, including when the reused instance copies onto
            // itself.
            enumerator.material = MaterialSource;
            enumerator.layout = Owner;
            enumerator.faces = FacesSource;
            return enumerator;
        }

        [System.Diagnostics.DebuggerHidden]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<MaterialUvSet<TTransform, TBuffer, TWeights>>)this).GetEnumerator();
        }
    }

    /// <summary>
    /// If NodeName is set, the batch layout is replaced by batch.Layout.czcs(NodeName) before the
    /// sequence is built. Otherwise the batch layout is used as it stands.
    /// </summary>
    private sealed class SourceSelector
    {
        public IMeshSkinner NodeName;

        internal System.Collections.Generic.IEnumerable<MaterialUvSet<TTransform, TBuffer, TWeights>> EnumerateSequences(MaterialBatch batch)
        {
            Layout layout = NodeName != null ? batch.Layout.czcs(NodeName) : batch.Layout;
            return MaterialUvSet<TTransform, TBuffer, TWeights>.CreateSequence(batch.anwy, layout, batch.Faces);
        }
    }

    /// <summary>
    /// Caches one texture matrix per material, so the Toolkit lookup runs at most once per
    /// material. TransformByMaterial must be assigned before the first ApplyTransform call.
    /// </summary>
    private sealed class TextureTransformCache
    {
        public System.Collections.Generic.Dictionary<ZenviNor.FileFormats.GLB.Material, System.Numerics.Matrix3x2> TransformByMaterial;

        internal MaterialUvSet<TTransform, TBuffer, TWeights> ApplyTransform(MaterialUvSet<TTransform, TBuffer, TWeights> uvSet)
        {
            // Without a material there is nothing to look up, and a null Dictionary key would
            // throw ArgumentNullException.
            if (uvSet.Material == null)
            {
                return uvSet;
            }
            System.Numerics.Matrix3x2 matrix;
            if (!TransformByMaterial.TryGetValue(uvSet.Material, out matrix))
            {
                // A material without a diffuse texture transform is cached as Identity, so later
                // calls skip the Toolkit too.
                matrix = ZenviNor.FileFormats.GLB.ToolKit.Toolkit.GetDiffuseTextureTransform(uvSet.Material)?.Matrix ?? System.Numerics.Matrix3x2.Identity;
                TransformByMaterial[uvSet.Material] = matrix;
            }
            // An identity matrix would leave every vector unchanged, so the copy and rewrite in
            // Transform are skipped.
            if (matrix.IsIdentity)
            {
                return uvSet;
            }
            return uvSet.Transform(in matrix);
        }

        /// <summary>
        /// Behaves exactly like ApplyTransform.
        /// </summary>
        internal MaterialUvSet<TTransform, TBuffer, TWeights> ApplyCachedTransform(MaterialUvSet<TTransform, TBuffer, TWeights> uvSet)
        {
            return ApplyTransform(uvSet);
        }
    }

    /// <summary>
    /// Holds the predicates and factories applied to primitives and batches, with one shared
    /// Instance and static Converter2 fields for delegates.
    /// </summary>
    [System.Serializable]
    private sealed class ModelFilters
    {
        internal bool HasPrimitiveSequence(ZenviNor.FileFormats.GLB.MeshPrimitive primitive)
        {
            return EnumerableIterators.ahtq<TriangleIndex>(primitive.fwaw());
        }

        internal bool HasNoSourceOwner(MaterialBatch batch)
        {
            // True when the layout's czbr() returns null.
            return batch.Layout.czbr() == null;
        }

        internal PendingShape CreateSource(MaterialBatch batch)
        {
            // Pairs the batch layout with its faces without copying or checking them.
            return new PendingShape(batch.Layout, batch.Faces);
        }

        /// <summary>
        /// True only when czbt() is null and czbz() is not.
        /// </summary>
        internal bool IsUnattached(MaterialBatch batch)
        {
            if (batch.Layout.czbt() != null)
            {
                return false;
            }
            return batch.Layout.czbz() != null;
        }

        internal PendingShape CreateSourceFromNode(MaterialBatch batch)
        {
            // Builds the same PendingShape as CreateSource.
            return new PendingShape(batch.Layout, batch.Faces);
        }

        public static readonly MaterialUvSet<TTransform, TBuffer, TWeights>.ModelFilters Instance = new MaterialUvSet<TTransform, TBuffer, TWeights>.ModelFilters();
        public static Converter2<ZenviNor.FileFormats.GLB.MeshPrimitive, bool> PrimitiveFilter;
        public static Converter2<ZenviNor.FileFormats.GLB.MeshPrimitive, MaterialBatch> PrimitiveToNode;
        public static Converter2<MaterialBatch, bool> NodeFilter;
        public static Converter2<MaterialBatch, PendingShape> NodeToSource;
        public static Converter2<MaterialBatch, bool> ChildNodeFilter;
        public static Converter2<MaterialBatch, PendingShape> ChildNodeToSource;
    }

    private sealed class NodeListHolder
    {
        /// <summary>
        /// A read-only list of batches, held in a class so it can be shared by reference.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<MaterialBatch> Nodes;
    }
}
