/*
 * Helpers for building mesh objects and testing them. CreateMesh asks GetMeshType for a closed
 * ConnectionGraph type whose transform, vertex and skin arguments come from the attribute names
 * through VertexFormatter, then creates it by reflection. The two IsEmpty overloads treat null as
 * empty, and a builder counts as empty when every primitive is.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

internal static class MeshHelpers
{
    public static Change<IVisitor, VertexDelta, EmptyAccessor>[] ToPrimitiveArray(this ISlotCollection slots, int count)
    {
        Change<IVisitor, VertexDelta, EmptyAccessor>[] result = new Change<IVisitor, VertexDelta, EmptyAccessor>[count];
        for (int index = 0; index < count; index++)
        {
            // Copies the first count entries by index; count must not exceed what the collection
            // can return.
            result[index] = slots.GetSlotEntry(index);
        }
        return result;
    }

    public static IMeshBuilder<TMaterial> CreateMesh<TMaterial>(string[] attributes)
    {
        // The constructor gets one argument, an empty string. If the created type does not
        // implement IMeshBuilder<TMaterial>, the `as` cast gives null.
        return Activator.CreateInstance(GetMeshType(typeof(TMaterial), attributes), new object[] { string.Empty }) as IMeshBuilder<TMaterial>;
    }

    public static Type GetMeshType(Type materialType, string[] attributes)
    {
        Type transformType = VertexFormatter.GetTransformType(attributes);
        Type vertexType = VertexFormatter.GetVertexBufferType(attributes);
        Type skinType = VertexFormatter.GetSkinWeightsType(attributes);
        return typeof(ConnectionGraph<,,,>).MakeGenericType(new Type[] { materialType, transformType, vertexType, skinType });
    }

    public static bool IsEmpty<TMaterial>(this IMeshData<TMaterial> mesh)
    {
        if (mesh == null)
        {
            return true;
        }
        // A mesh with no triangles, normals or texture coordinates is empty, even if other data is
        // present.
        if (mesh.GetTriangles().Count > 0)
        {
            return false;
        }
        if (mesh.GetNormals().Count > 0)
        {
            return false;
        }
        if (mesh.GetTexCoords().Count > 0)
        {
            return false;
        }
        return true;
    }

    public static bool IsEmpty<TMaterial>(this IMeshBuilder<TMaterial> builder)
    {
        if (builder == null)
        {
            return true;
        }
        // No primitives means empty; otherwise every primitive must pass the mesh-level IsEmpty.
        if (builder.Primitives.Count == 0)
        {
            return true;
        }
        IReadOnlyCollection<IMeshData<TMaterial>> primitives = builder.Primitives;
        return EnumerableIterators.All<IMeshData<TMaterial>>(primitives, primitive => IsEmpty(primitive));
    }

    public static bool IsPointInTriangle(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        // Cross-product lengths are twice the triangle areas. This compares the total area of quad
        // abcd split along diagonal ac with the total split along bd, and returns true when the ac
        // split is not larger. For the unit square a(0,0,0), b(1,0,0), c(1,1,0), d(0,1,0), both
        // sums are 2, so the result is true.
        Vector3 first = Vector3.Cross(a - b, c - b);
        Vector3 second = Vector3.Cross(a - d, c - d);
        float splitAlongAc = first.Length() + second.Length();
        Vector3 third = Vector3.Cross(b - a, d - a);
        Vector3 fourth = Vector3.Cross(b - c, d - c);
        float splitAlongBd = third.Length() + fourth.Length();
        return splitAlongAc <= splitAlongBd;
    }

    internal static void AccumulateVector<TMaterial>(Dictionary<Vector3, Vector3> sums, Vector3 key, Vector3 value)
    {
        // NaN or infinite values are dropped so they cannot spoil a key's running sum. Keys match
        // only on exact Vector3 equality.
        if (!FloatChecker.IsFinite(value))
        {
            return;
        }
        Vector3 current;
        if (!sums.TryGetValue(key, out current))
        {
            current = Vector3.Zero;
        }
        sums[key] = current + value;
    }
}
