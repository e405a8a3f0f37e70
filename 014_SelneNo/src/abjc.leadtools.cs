/// <summary>
/// Fills a CmxPathSpec from a StreamFilterState. A style index selects a cached style, and path
/// points are read with argument 5 in Encode or 9 in EncodeWithQuality, which appends them to
/// points already present. EncodeWithTag only registers the spec with the state's context.
/// </summary>
internal sealed class CmxPathParser : ComponentBase2, IEncoder<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec>
{
    public CmxPathParser()
    {
    }

    public void Encode(StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec spec)
    {
        int styleIndex = ReadStyleIndex(state);
        // -1 or below means no style; any other index goes straight into the cached style list.
        if (styleIndex > -1)
        {
            spec.HasStyle = true;
            spec.Style = state.GetCache().GetStyles()[styleIndex];
        }

        spec.Points = ReadPathPoints(state, 5);
    }

    public void EncodeWithQuality(StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec spec, byte tag, int quality)
    {
        switch (tag)
        {
            case 1:
                int styleIndex = ReadStyleIndex(state);
                if (styleIndex > -1)
                {
                    spec.HasStyle = true;
                    spec.Style = state.GetCache().GetStyles()[styleIndex];
                }

                break;
            case 2:
                System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathPointSpec> points =
                    new System.Collections.Generic.List<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathPointSpec>();
                // Points from earlier tag 2 sections are kept, so repeated sections build one
                // array.
                if (spec.Points != null && spec.Points.Length > 0)
                {
                    points.AddRange(spec.Points);
                }

                points.AddRange(ReadPathPoints(state, 9));
                spec.Points = points.ToArray();
                break;
        }
    }

    public void EncodeWithTag(StreamFilterState state, SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec spec, ushort tag)
    {
        state.GetContext().AddPath(spec);
    }
}
