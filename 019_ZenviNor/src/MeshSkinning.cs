/*
 * Extension methods that compute skinned vertex attributes, gather a scene's vertex positions and
 * derive an axis-aligned box or a bounding sphere from them. The per-vertex Skin methods validate
 * their arguments, read the base attribute, its per-target values and the vertex weights, and pass
 * them to an IMeshSkinner. The Scene overloads build an instance from the scene's meshes. They
 * either measure its fixed pose or sample every animation track at regular steps, merging each
 * frame's result. A static strict flag is shared by all callers and applied to each group that
 * GetMaterials creates.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Runtime;
using ZenviNor.FileFormats.GLB.Transforms;

internal static partial class MeshSkinning
{
    /// <summary>
    /// A change to this shared static setting affects only groups that GetMaterials creates
    /// afterwards.
    /// </summary>
    private static bool strict;

    public static bool IsStrict()
    {
        return strict;
    }

    public static void SetStrict(bool value)
    {
        strict = value;
    }

    public static INamedNode<Material> GetMaterials(this Mesh mesh, RuntimeOptions options)
    {
        // A null mesh gives null rather than an exception, so callers must handle a missing
        // result.
        if (mesh == null)
        {
            return null;
        }

        var group = new PathGroup<Material>(mesh, options);
        group.eoau(IsStrict());
        return group;
    }

    public static Vector3 SkinPosition(this IMeshData2 mesh, int index, IMeshSkinner skinner)
    {
        ArgumentGuard.allc(mesh, ResourceStrings2.GetString(-923343651));
        // Valid indices run from 0 to vertex count minus one; the position, morph targets and
        // weights are all read at that same index.
        ArgumentGuard.allk(index, 0, mesh.GetVertexCount() - 1, ResourceStrings2.GetString(-923343699));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        var vector = mesh.GetPosition(index);
        var targets = mesh.__ndefef2c8d3e8209805df3a5c(index);
        var weights = mesh.GetWeights(index);
        return skinner.SkinPosition(vector, targets, in weights);
    }

    public static Vector3 SkinNormal(this IMeshData2 mesh, int index, IMeshSkinner skinner)
    {
        ArgumentGuard.allc(mesh, ResourceStrings2.GetString(-923343651));
        ArgumentGuard.allk(index, 0, mesh.GetVertexCount() - 1, ResourceStrings2.GetString(-923343699));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        var vector = mesh.GetNormal(index);
        var targets = mesh.GetNormalTargets(index);
        var weights = mesh.GetWeights(index);
        return skinner.SkinNormal(vector, targets, in weights);
    }

    public static Vector4 SkinTangent(this IMeshData2 mesh, int index, IMeshSkinner skinner)
    {
        ArgumentGuard.allc(mesh, ResourceStrings2.GetString(-923343651));
        ArgumentGuard.allk(index, 0, mesh.GetVertexCount() - 1, ResourceStrings2.GetString(-923343699));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        var vector = mesh.GetTangent(index);
        var targets = mesh.GetTangentTargets(index);
        var weights = mesh.GetWeights(index);
        return skinner.__n1e09e6c279bff3563ffaea7d(vector, targets, in weights);
    }

    public static Vector2 SkinTexCoord(this IMeshData2 mesh, int index, int set, IMeshSkinner skinner)
    {
        ArgumentGuard.allc(mesh, ResourceStrings2.GetString(-923343651));
        ArgumentGuard.allk(index, 0, mesh.GetVertexCount() - 1, ResourceStrings2.GetString(-923343699));
        // The set index is checked against GetTargetCount, so it must be below that count.
        ArgumentGuard.allk(set, 0, mesh.GetTargetCount() - 1, ResourceStrings2.GetString(-923343683));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        var result = mesh.GetTexCoord(index, set);
        // Texture coordinates are morphed only when the skinner also implements
        // IVectorInterpolator; any other skinner gets the coordinate unchanged.
        if (skinner is IVectorInterpolator interpolator)
        {
            var targets = mesh.GetTexCoordTargets(index, set);
            result = interpolator.Interpolate(result, targets);
        }

        return result;
    }

    public static Vector4 SkinColor(this IMeshData2 mesh, int index, int set, IMeshSkinner skinner)
    {
        ArgumentGuard.allc(mesh, ResourceStrings2.GetString(-923343651));
        ArgumentGuard.allk(index, 0, mesh.GetVertexCount() - 1, ResourceStrings2.GetString(-923343699));
        // The colour set index is bounded by GetMaterialCount.
        ArgumentGuard.allk(set, 0, mesh.GetMaterialCount() - 1, ResourceStrings2.GetString(-923343721));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        var result = mesh.GetColor(index, set);
        // As with texture coordinates, colours change only for an interpolating skinner.
        if (skinner is IVectorInterpolator interpolator)
        {
            var targets = mesh.GetColorTargets(index, set);
            result = interpolator.__nfeab8a4320dbbb6bcc6b91a7(result, targets);
        }

        return result;
    }

    public static LineSegment3D ComputeBounds(this Scene scene, float timeStep)
    {
        ArgumentGuard.allc(scene, ResourceStrings2.GetString(-923351570));
        INamedNode<Material>[] meshes = GetMaterials(scene.LogicalParent.LogicalMeshes, null);
        SceneInstance sceneInstance = SceneNodeDescriptor.dkaa(scene, null).CreateSceneInstance();
        ArmatureInstance armature = sceneInstance.Armature;
        // Without animation tracks, the pose transforms are applied once and a single measurement
        // is returned.
        if (armature.AnimationTracks.Count == 0)
        {
            armature.SetPoseTransforms();
            return ComputeBounds<Material>(sceneInstance, meshes);
        }

        var min = new Vector3(float.PositiveInfinity);
        var max = new Vector3(float.NegativeInfinity);
        for (var track = 0; track < armature.AnimationTracks.Count; track++)
        {
            var duration = armature.AnimationTracks[track].Duration;
            // Samples at 0, step, 2·step and so on while the time is below the duration. With
            // duration 1 and step 0.25 it samples 0, 0.25, 0.5 and 0.75, so the final time itself
            // is not measured.
            for (var time = 0f; time < duration; time += timeStep)
            {
                armature.SetAnimationFrame(track, time, true);
                var bounds = ComputeBounds<Material>(sceneInstance, meshes);
                // The overall box grows to enclose each frame's box, so it covers every sampled
                // pose.
                min = Vector3.Min(min, bounds.Start);
                max = Vector3.Max(max, bounds.flra);
            }
        }

        return new LineSegment3D(min, max);
    }

    public static Sphere2 ComputeBoundingSphere(this Scene scene, float timeStep)
    {
        ArgumentGuard.allc(scene, ResourceStrings2.GetString(-923351570));
        INamedNode<Material>[] meshes = GetMaterials(scene.LogicalParent.LogicalMeshes, null);
        SceneInstance sceneInstance = SceneNodeDescriptor.dkaa(scene, null).CreateSceneInstance();
        ArmatureInstance armature = sceneInstance.Armature;
        if (armature.AnimationTracks.Count == 0)
        {
            armature.SetPoseTransforms();
            return ComputeBoundingSphere<Material>(sceneInstance, meshes);
        }

        var center = Vector3.Zero;
        // A negative radius marks an empty sphere, so the first merge takes the incoming sphere as
        // it is.
        var radius = -1f;
        for (var track = 0; track < armature.AnimationTracks.Count; track++)
        {
            var duration = armature.AnimationTracks[track].Duration;
            for (var time = 0f; time < duration; time += timeStep)
            {
                armature.SetAnimationFrame(track, time, true);
                var sphere = ComputeBoundingSphere<Material>(sceneInstance, meshes);
                MergeSphere(ref center, ref radius, sphere.Center, sphere.byel);
            }
        }

        return new Sphere2(center, radius);
    }

    public static LineSegment3D ComputeBounds<TMaterial>(this SceneInstance instance, IReadOnlyList<INamedNode<TMaterial>> meshes) where TMaterial : class
    {
        ArgumentGuard.allc(instance, ResourceStrings2.GetString(-923343773));
        ArgumentGuard.allc(meshes, ResourceStrings2.GetString(-923352037));
        // Infinite starting corners let the first point set both corners. With no points the
        // result keeps min at +infinity and max at -infinity.
        var min = new Vector3(float.PositiveInfinity);
        var max = new Vector3(float.NegativeInfinity);
        foreach (var point in EnumeratePositions<TMaterial>(instance, meshes))
        {
            min = Vector3.Min(min, point);
            max = Vector3.Max(max, point);
        }

        return new LineSegment3D(min, max);
    }

    public static Sphere2 ComputeBoundingSphere<TMaterial>(this SceneInstance instance, IReadOnlyList<INamedNode<TMaterial>> meshes) where TMaterial : class
    {
        ArgumentGuard.allc(instance, ResourceStrings2.GetString(-923343773));
        ArgumentGuard.allc(meshes, ResourceStrings2.GetString(-923352037));
        var center = Vector3.Zero;
        var radius = -1f;
        // Growing the sphere point by point gives a sphere that contains every point, but not in
        // general the smallest one, and the result depends on point order.
        foreach (var point in EnumeratePositions<TMaterial>(instance, meshes))
        {
            MergePoint(ref center, ref radius, point);
        }

        return new Sphere2(center, radius);
    }

    /// <summary>
    /// Grows the sphere just enough to reach the point while keeping the side opposite it. Example:
    /// center (0,0,0), radius 1 and point (3,0,0) give far side (-1,0,0), new center (1,0,0) and
    /// radius 2.
    /// </summary>
    private static void MergePoint(ref Vector3 center, ref float radius, Vector3 point)
    {
        if (radius < 0f)
        {
            center = point;
            radius = 0f;
            return;
        }

        Vector3 direction = point - center;
        float distance = direction.Length();
        // Points already inside leave the sphere unchanged, which also keeps a zero distance from
        // reaching the division below.
        if (distance <= radius)
        {
            return;
        }

        direction /= distance;
        var farSide = center - direction * radius;
        center = (farSide + point) / 2f;
        radius = (farSide - point).Length() / 2f;
    }

    /// <summary>
    /// Replaces the sphere with one that spans from its own far edge to the far edge of the other
    /// sphere. Example: center (0,0,0) radius 1 with other center (4,0,0) radius 1 gives edges
    /// (-1,0,0) and (5,0,0), center (2,0,0) and radius 3.
    /// </summary>
    private static void MergeSphere(ref Vector3 center, ref float radius, Vector3 otherCenter, float otherRadius)
    {
        if (radius < 0f)
        {
            center = otherCenter;
            radius = otherRadius;
            return;
        }

        Vector3 direction = otherCenter - center;
        float distance = direction.Length();
        // If either sphere already contains the other, the larger one is kept as it is. These
        // checks also catch equal centers, so the division below never sees a zero distance.
        if (radius >= otherRadius + distance)
        {
            return;
        }

        if (otherRadius >= radius + distance)
        {
            center = otherCenter;
            radius = otherRadius;
            return;
        }

        direction /= distance;
        var nearSide = center - direction * radius;
        var farSide = otherCenter + direction * otherRadius;
        center = (nearSide + farSide) / 2f;
        radius = (nearSide - farSide).Length() / 2f;
    }

    /// <summary>
    /// Yields positions lazily, so the null checks run only when enumeration starts. Every vertex
    /// of every child primitive is yielded once for each transform that EnumerateNodes returns for
    /// the skinner, in transform order.
    /// </summary>
    public static IEnumerable<Vector3> EnumeratePositions<TMaterial>(this INamedNode<TMaterial> node, IMeshSkinner skinner) where TMaterial : class
    {
        ArgumentGuard.allc(node, ResourceStrings2.GetString(-923349919));
        ArgumentGuard.allc(skinner, ResourceStrings2.GetString(-923343671));
        foreach (IMeshSkinner transform in TransformCollection.EnumerateNodes(skinner))
        {
            foreach (IGenericProvider<TMaterial> primitive in node.GetChildren())
            {
                for (var index = 0; index < primitive.GetVertexCount(); index++)
                {
                    yield return SkinPosition(primitive, index, transform);
                }
            }
        }
    }
}
