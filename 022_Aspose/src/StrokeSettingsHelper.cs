/*
 * Moves stroke settings between a layer and the first VstkResource in its resource list, in either
 * direction. Reading starts from StrokeSettings.anee() defaults and overwrites them only when such
 * a resource exists. Writing copies every stroke property onto the resource and can append a new
 * resource to the layer when none exists. Both directions check the layer with
 * BitDepthHelpers.ValidateLayer before touching it.
 */
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

internal static class StrokeSettingsHelper
{
    internal static StrokeSettings GetStrokeSettings(Layer layer)
    {
        BitDepthHelpers.ValidateLayer(layer);
        StrokeSettings settings = StrokeSettings.anee();
        // Lookup only: no resource is ever created while reading, so a layer without one gets the
        // defaults.
        VstkResource resource = GetVstkResource(layer, false);
        if (resource != null)
        {
            settings.LineCap = resource.StrokeStyleLineCapType;
            settings.LineJoin = resource.StrokeStyleLineJoinType;
            settings.Size = resource.StrokeStyleLineWidth;
            settings.Enabled = resource.StrokeEnabled;
            settings.Fill = resource.FillSettings;
            settings.LineDashSet = resource.StrokeStyleLineDashSet;
            PatternFillSettings patternFill = settings.Fill as PatternFillSettings;
            if (patternFill != null)
            {
                // Pattern fills get amku applied, and a null PointType is given a default value,
                // before the settings are returned.
                PatternFillSettings.amku(patternFill);
                if (patternFill.PointType == null)
                {
                    patternFill.PointType = StringTable.DecodeString(2109579731);
                }
            }
            settings.LineAlignment = resource.StrokeStyleLineAlignment;
        }

        return settings;
    }

    internal static void SetStrokeSettings(Layer layer, IStrokeSettings settings, bool createIfMissing)
    {
        ExportScopeFactory.adox(3444);
        BitDepthHelpers.ValidateLayer(layer);
        // Null settings change nothing after validation.
        if (settings != null)
        {
            VstkResource resource = GetVstkResource(layer, createIfMissing);
            // This happens only when createIfMissing is false and the layer has no stroke
            // resource, so the layer is left unchanged.
            if (resource == null)
            {
                return;
            }
            resource.StrokeStyleLineCapType = settings.LineCap;
            resource.StrokeStyleLineJoinType = settings.LineJoin;
            resource.StrokeStyleLineWidth = settings.Size;
            resource.StrokeEnabled = settings.Enabled;
            resource.FillSettings = settings.Fill;
            resource.StrokeStyleLineDashSet = settings.LineDashSet;
            resource.StrokeStyleLineAlignment = settings.LineAlignment;
        }
    }

    private static VstkResource GetVstkResource(Layer layer, bool createIfMissing)
    {
        VstkResource strokeResource = null;
        if (layer != null)
        {
            foreach (var resource in layer.Resources)
            {
                // Only the first VstkResource counts; any later ones are never read or written
                // here.
                if (resource is VstkResource)
                {
                    strokeResource = (VstkResource)resource;
                    break;
                }
            }
        }

        if (createIfMissing && strokeResource == null)
        {
            strokeResource = new VstkResource();
            // Resources is an array, so a new array with the resource appended at the end replaces
            // the old one.
            var list = new System.Collections.Generic.List<LayerResource>(layer.Resources);
            list.Add(strokeResource);
            layer.Resources = list.ToArray();
        }

        return strokeResource;
    }
}
