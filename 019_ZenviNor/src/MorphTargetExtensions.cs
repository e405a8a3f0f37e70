/// <summary>
/// Turns one morph target of a mesh into up to nine per-channel memory accessors and reports which
/// channels the targets use. GetMorphAccessors converts the target to a delta array sized to the
/// mesh's vertex count and builds the nine accessors in a fixed order of resource-table names.
/// CreateAccessor drops a channel that is null, or that holds only zero bytes unless its name is in
/// the skip set. CollectMorphTargetNames runs this for every target with float encoding and an
/// empty skip set, and adds each surviving channel's name.
/// </summary>
internal static class MorphTargetExtensions
{
    public static void CollectMorphTargetNames<TMaterial>(this IMeshData<TMaterial> mesh, System.Collections.Generic.HashSet<string> names)
    {
        EncodingSettings settings = new EncodingSettings();
        settings.Encoding = new System.Nullable<ZenviNor.FileFormats.GLB.EncodingType>(ZenviNor.FileFormats.GLB.EncodingType.FLOAT);
        for (int index = 0; index < mesh.MorphTargets.Count; index++)
        {
            // With an empty skip set, channels of all-zero bytes are dropped, so only channels
            // with some nonzero delta add their name.
            AccessorSet accessors = GetMorphAccessors(mesh, index, settings, new System.Collections.Generic.HashSet<string>());
            if (accessors.Accessor1 != null)
            {
                // Each name here uses the same resource id as the matching CreateAccessor call, so
                // names and accessors stay in step. The HashSet keeps one copy of each name across
                // all targets.
                names.Add(ResourceStrings2.GetString(-923352163));
            }

            if (accessors.Accessor2 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352215));
            }

            if (accessors.Accessor3 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352249));
            }

            if (accessors.Accessor4 != null)
            {
                names.Add(ResourceStrings2.GetString(-923350206));
            }

            if (accessors.Accessor5 != null)
            {
                names.Add(ResourceStrings2.GetString(-923350177));
            }

            if (accessors.Accessor6 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352236));
            }

            if (accessors.Accessor7 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352274));
            }

            if (accessors.Accessor8 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352264));
            }

            if (accessors.Accessor9 != null)
            {
                names.Add(ResourceStrings2.GetString(-923352302));
            }
        }
    }

    public static AccessorSet GetMorphAccessors<TMaterial>(this IMeshData<TMaterial> mesh, int index, EncodingSettings settings, System.Collections.Generic.ISet<string> skipNames)
    {
        ZenviNor.FileFormats.GLB.Memory.MemoryAccessor second, third, fourth, fifth, sixth, seventh, eighth, ninth;
        MorphContext context;
        // All three fields are assigned before the struct is passed by ref, as C# definite
        // assignment requires.
        context.encoding = settings;
        context.skipNames = skipNames;
        context.deltas = MeshHelpers.ToPrimitiveArray(mesh.MorphTargets[index], mesh.Vertices.Count);
        ZenviNor.FileFormats.GLB.Memory.MemoryAccessor first = CreateAccessor(ResourceStrings2.GetString(-923352163), ref context);
        second = CreateAccessor(ResourceStrings2.GetString(-923352215), ref context);
        third = CreateAccessor(ResourceStrings2.GetString(-923352249), ref context);
        fourth = CreateAccessor(ResourceStrings2.GetString(-923350206), ref context);
        fifth = CreateAccessor(ResourceStrings2.GetString(-923350177), ref context);
        sixth = CreateAccessor(ResourceStrings2.GetString(-923352236), ref context);
        seventh = CreateAccessor(ResourceStrings2.GetString(-923352274), ref context);
        eighth = CreateAccessor(ResourceStrings2.GetString(-923352264), ref context);
        ninth = CreateAccessor(ResourceStrings2.GetString(-923352302), ref context);
        return new AccessorSet(first, second, third, fourth, fifth, sixth, seventh, eighth, ninth);
    }

    private static ZenviNor.FileFormats.GLB.Memory.MemoryAccessor CreateAccessor(string name, ref MorphContext context)
    {
        ZenviNor.FileFormats.GLB.Memory.MemoryAccessor accessor = VertexFormatter.CreateAccessor(context.deltas, name, context.encoding);
        if (accessor == null)
        {
            return null;
        }

        // A name in skipNames keeps its accessor even when every byte is zero.
        if (context.skipNames.Contains(name))
        {
            return accessor;
        }

        System.Collections.Generic.IEnumerable<byte> data = (System.Collections.Generic.IEnumerable<byte>)accessor.Data;
        Converter2<byte, bool> isZero = new Converter2<byte, bool>(IsZero);
        if (!EnumerableIterators.All(data, isZero))
        {
            return accessor;
        }

        return null;
    }

    private static bool IsZero(byte value)
    {
        return value == 0;
    }

    /// <summary>
    /// Bundles the inputs shared by the nine CreateAccessor calls; passing it by ref avoids copying
    /// the struct on each call.
    /// </summary>
    private struct MorphContext
    {
        public Change<IVisitor, VertexDelta, EmptyAccessor>[] deltas;
        public EncodingSettings encoding;
        public System.Collections.Generic.ISet<string> skipNames;
    }
}
