/*
 * Wraps a LightBuilder and, when visited by the scene converter, turns it into a GLB punctual
 * light on the node. The builder's subtype picks directional, point or spot; the light is created
 * through the node's logical parent and receives color and intensity, plus range for point and
 * spot and the cone angles for spot. Clone copies the builder through its own Clone, keeping null
 * as null.
 */
using ZenviNor.FileFormats.GLB.Scenes;
using System.Diagnostics;

internal sealed class LightBuilderHolder : SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Node>, System.ICloneable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LightBuilder lightBuilder;

    public LightBuilderHolder(LightBuilder lightBuilder)
    {
        this.lightBuilder = lightBuilder;
    }

    private LightBuilderHolder(LightBuilderHolder other)
    {
        lightBuilder = other.lightBuilder?.Clone();
    }

    void SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Node>.Visit(ZenviNor.FileFormats.GLB.Node node, SceneConverter context)
    {
        // The three type checks are separate; a null builder or one of another subtype leaves the
        // node untouched.
        if (lightBuilder is LightBuilder.Directional directional)
        {
            // A node that already holds a camera keeps it, and the light is placed on the node
            // CreateNode returns instead.
            if (node.Camera != null)
                node = node.CreateNode(null);

            node.PunctualLight = node.LogicalParent.CreatePunctualLight(ZenviNor.FileFormats.GLB.PunctualLightType.Directional);
            node.PunctualLight.Color = directional.Color;
            node.PunctualLight.Intensity = directional.Intensity;
        }

        if (lightBuilder is LightBuilder.Point point)
        {
            if (node.Camera != null)
                node = node.CreateNode(null);

            node.PunctualLight = node.LogicalParent.CreatePunctualLight(ZenviNor.FileFormats.GLB.PunctualLightType.Point);
            node.PunctualLight.Color = point.Color;
            node.PunctualLight.Intensity = point.Intensity;
            node.PunctualLight.Range = point.Range;
        }

        if (lightBuilder is LightBuilder.Spot spot)
        {
            if (node.Camera != null)
                node = node.CreateNode(null);

            node.PunctualLight = node.LogicalParent.CreatePunctualLight(ZenviNor.FileFormats.GLB.PunctualLightType.Spot);
            node.PunctualLight.Color = spot.Color;
            node.PunctualLight.Intensity = spot.Intensity;
            node.PunctualLight.Range = spot.Range;
            node.PunctualLight.SetSpotCone(spot.InnerConeAngle, spot.OuterConeAngle);
        }
    }

    public object Clone()
    {
        return new LightBuilderHolder(this);
    }

    public LightBuilder GetLightBuilder()
    {
        return lightBuilder;
    }

    public void SetLightBuilder(LightBuilder value)
    {
        lightBuilder = value;
    }
}
