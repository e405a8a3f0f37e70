/*
 * Fills CAD object models from a stream of group codes, with one visitor override per object type,
 * each called with the current code in EntityCodeValue. Most overrides act only when
 * CurrentSubclassMarker equals a string from ResourceStrings2, and two test GetCurrentBlockName
 * instead. The render-setting readers are chains of tests in a fixed order. Each test takes the
 * current code only if its attribute matches, then pulls the next code from OwnerLink, so values
 * bind to setters by position. The code a chain stops on is left in pendingCodeValue, as are the
 * codes after multi-code items such as points and table columns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.DataTable;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// Reads this subclass's fields as a positional chain. Code 100 is excluded so a following
    /// subclass marker is never taken as a field. Example: with codes 90=2, 290=1, 1=Main, the
    /// first 90 goes to SetDisplayMode. The next two 90 tests fail on the 290, so SetSampleCount
    /// and SetQualityLevel are skipped. SetEnabled takes the 290, SetLabel takes Main, and the code
    /// after Main stops the remaining tests.
    /// </summary>
    public override void VisitCadAcDbSortEntsTable(RenderGlobalObject target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923316017) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetDisplayMode(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetSampleCount(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetQualityLevel(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetEnabled(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetLabel(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetMaxDepth(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetTileSize(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetUseSky(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetUseLights(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            // If no test matched, this is the same code the method was entered with, stored
            // unchanged.
            pendingCodeValue = EntityCodeValue;
        }
    }

    /// <summary>
    /// Uses the same positional scheme as the method above. If a record carries only three 40
    /// codes, they land in fog density, near distance and far distance, and SetAmbientIntensity is
    /// never called.
    /// </summary>
    public override void VisitCadAcDbPlotSettings(RenderEnvironment target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923315989) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetSortIndex(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsFogEnabled(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsLocked(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            // The three 280 codes are told apart only by order: first fog mode, then shadow mode,
            // then ambient mode.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad280) { target.SetFogMode(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad280) { target.SetShadowMode(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad280) { target.SetAmbientMode(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetFogDensity(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetFogNearDistance(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetFogFarDistance(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetAmbientIntensity(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsDisplayEnabled(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetBackgroundName(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            pendingCodeValue = EntityCodeValue;
        }
    }

    /// <summary>
    /// Dispatches on the active subclass marker. Each branch handles only the single current code
    /// and reads nothing further from OwnerLink.
    /// </summary>
    public override void Visit(CadProxyObject target)
    {
        string marker = CurrentSubclassMarker;
        if (marker == ResourceStrings2.GetString(-923314029))
        {
            CadEntityAttribute attribute = EntityCodeValue.Attribute;
            if (attribute == CadEntityAttribute.Cad330 || attribute == CadEntityAttribute.Cad340
                || attribute == CadEntityAttribute.Cad350 || attribute == CadEntityAttribute.Cad360)
            {
                // Keeps the pointer or ownership code together with its raw string value,
                // unconverted, in arrival order; repeated handles are all kept.
                target.GetEntries().Add(new KeyValuePair<CadEntityAttribute, string>(EntityCodeValue.Attribute, EntityCodeValue.Value));
            }
        }
        else if (marker == ResourceStrings2.GetString(-923314096))
        {
            // Every code under this marker sets the flag, whatever its attribute; the code's value
            // itself is not stored.
            target.SetFlag(true);
        }
        else if (marker == ResourceStrings2.GetString(-923314004))
        {
            if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
            {
                // The factory picks the parameter type from the group code, and Init reads the
                // value from that same code. A run of n non-100 codes therefore yields n
                // parameters in file order.
                CadParameter parameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                parameter.Init(EntityCodeValue);
                target.GetParameters().Add(parameter);
            }
        }
    }

    /// <summary>
    /// Holds two independent chains, one per subclass marker, tested one after the other with the
    /// same current code.
    /// </summary>
    public override void VisitCadSpatialIndexRecord(MentalRayRenderSettings target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923312557) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            // The first 90 code becomes the minimum sample count. A 90 is only taken as the
            // maximum sample count at the end of the chain, after the string and boolean tests
            // have had their turn.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetMinSamples(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetProfileName(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetUseGlobalIllumination(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetEnableFinalGather(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetEnableCaustics(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetEnableShadows(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            // Two consecutive 1 codes go to the shader name and then the output path. A single 1
            // code here is taken as the shader name.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetShaderName(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetOutputPath(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetMaxSamples(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            pendingCodeValue = EntityCodeValue;
        }
        // Re-reads CurrentSubclassMarker. This chain runs when the second marker is active; its
        // 100 test guards subclass boundaries as in the first chain.
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923312598) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            // In this long chain, order is the only thing that tells the many 90, 40, 290 and 70
            // codes apart. The first three 90 codes become iteration count, quality level and
            // threshold. A later 90 reaches SetDepth only after the 70 test, the six 40 tests, the
            // second 70 test and the two 290 tests have each been tried.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetIterationCount(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetQualityLevel(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetThreshold(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetPrecision(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            // Six consecutive 40 codes map in order to gamma, exposure, contrast, brightness,
            // tolerance and scale. With only two present, gamma and exposure are set and the other
            // four setters are skipped.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetGamma(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetExposure(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetContrast(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetBrightness(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetTolerance(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetScale(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetRenderMode(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsLocked(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsVisible(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetDepth(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetBounceCount(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetSampleOffset(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsEnabled(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetBlockSize(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsHidden(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetSharpness(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetPassCount(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetTileSize(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetSeed(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetMemoryLimit(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsRecursive(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetBucketCount(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsAdaptive(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsJittered(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetIsDeferred(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetAspectRatio(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetFocalLength(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetApertureSize(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetFilterType(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetFilterWidth(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetNoiseLevel(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetColorSpace(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetOutputFormat(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetGammaMode(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001) { target.SetDescription(EntityCodeValue.GetStringValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetMaxDepth(EntityCodeValue.GetIntValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070) { target.SetPixelFormat(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.SetDither(EntityCodeValue.GetShortValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290) { target.SetHasBackground(EntityCodeValue.GetBoolValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040) { target.SetBackgroundLevel(EntityCodeValue.GetDoubleValue()); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            pendingCodeValue = EntityCodeValue;
        }
    }

    /// <summary>
    /// Builds a data table from column blocks and handle lists under one subclass marker.
    /// </summary>
    public override void VisitDataTable(CadDataTable target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923313098))
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad092:
                    {
                        CadDataTableColumn column = new CadDataTableColumn();
                        // ReadFrom consumes the column's own codes from OwnerLink and returns the
                        // first code it does not use. That code becomes pending so the next column
                        // or handle is not lost.
                        pendingCodeValue = column.ReadFrom(EntityCodeValue, OwnerLink);
                        target.DataTableColumns.Add(column);
                    }
                    break;
                // Each handle code is appended as its raw string to the list for its kind. 330,
                // 331, 340, 350 and 360 feed five separate lists, and duplicates are kept.
                case CadEntityAttribute.Cad330: target.SoftPointerIdsHandle.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad331: target.SoftPointerIdsHandleToObjectValues.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad340: target.HardPointerIds.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad350: target.SoftPointerOwnserships.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad360: target.HardPointerOwnerships.Add(EntityCodeValue.Value); break;
            }
        }
    }

    /// <summary>
    /// Reads boundary points, transform values and an optional clip distance for a spatial filter.
    /// </summary>
    public override void Visit(CadSpatialFilter target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923316182))
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad010:
                    {
                        Cad2DPoint point = new Cad2DPoint();
                        point.X = EntityCodeValue.GetDoubleValue();
                        // The code after a 10 is taken as Y without checking its attribute.
                        // Example: 10=1.5 followed by 20=2.0 gives the point (1.5, 2.0), and the
                        // code after the 20 becomes pending.
                        EntityCodeValue = OwnerLink.ReadNextCodeValue();
                        point.Y = EntityCodeValue.GetDoubleValue();
                        pendingCodeValue = OwnerLink.ReadNextCodeValue();
                        target.PointDefinitions.Add(point);
                    }
                    break;
                case CadEntityAttribute.Cad040:
                    // Each 40 is appended to one flat list in arrival order. Twelve 40 codes give
                    // twelve entries, with no grouping into matrices at this point.
                    target.TransformationMatrices.Add(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad072:
                    // A 72 value of 1 means the next code carries the front clipping distance,
                    // which is read and stored. Any other value consumes nothing more.
                    if (EntityCodeValue.GetShortValue() == 1)
                    {
                        EntityCodeValue = OwnerLink.ReadNextCodeValue();
                        target.FrontClippingPlaneDistance = EntityCodeValue.GetDoubleValue();
                        pendingCodeValue = OwnerLink.ReadNextCodeValue();
                    }
                    break;
            }
        }
    }

    public override void Visit(CadSpatialIndex target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923316222))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { EntityCodeValue.GetIntValue(); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { EntityCodeValue.GetIntValue(); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
            // Dispatches on whatever code follows the leading 90 tests.
            switch (EntityCodeValue.Attribute)
            {
                // Each 40 is appended to Nums in arrival order.
                case CadEntityAttribute.Cad040: target.Nums.Add(EntityCodeValue.GetDoubleValue()); break;
                case CadEntityAttribute.Cad001: target.BinaryDataEndText = EntityCodeValue.Value; break;
                // Passes the BinaryData built so far together with the current 310 code and stores
                // the result. Every 310 chunk therefore goes through the same call, starting from
                // what earlier chunks left.
                case CadEntityAttribute.Cad310: target.BinaryData = CadEntityVisitor2.ExtractBinaryData(target.BinaryData, EntityCodeValue); break;
            }
        }
    }

    /// <summary>
    /// Collects the light names and handles of a light list, plus its version and count.
    /// </summary>
    public override void VisitLightList(CadLightList target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923312481))
        {
            switch (EntityCodeValue.Attribute)
            {
                // Names from 1 codes and handles from 5 codes go into two separate lists in file
                // order, so matching a name to a handle depends on both appearing in the same
                // sequence.
                case CadEntityAttribute.Cad001: target.LightNames.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad005: target.LightHandles.Add(EntityCodeValue.Value); break;
                case CadEntityAttribute.Cad090:
                    {
                        // The first 90 is the version. A second 90 immediately after it is the
                        // light count; any other code leaves LightsNumber unset.
                        target.VersionNumber = EntityCodeValue.GetIntValue();
                        EntityCodeValue = OwnerLink.ReadNextCodeValue();
                        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090) { target.LightsNumber = EntityCodeValue.GetIntValue(); EntityCodeValue = OwnerLink.ReadNextCodeValue(); }
                        // The first code not used here is stored so the caller handles it.
                        pendingCodeValue = EntityCodeValue;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Only 8 codes under this marker are used, each adding one layer name; repeated names are
    /// kept.
    /// </summary>
    public override void VisitLayerFilter(CadLayerFilter target)
    {
        if (CurrentSubclassMarker == ResourceStrings2.GetString(-923288177) && EntityCodeValue.Attribute == CadEntityAttribute.Cad008)
        {
            target.LayerNames.Add(EntityCodeValue.Value);
        }
    }

    /// <summary>
    /// Gated by the current block name rather than a subclass marker. It builds the clip boundary
    /// from paired 14 and 24 codes.
    /// </summary>
    public override void Visit(CadRasterImage target)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923318774))
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad014:
                    // Each 14 code starts a vertex holding X, zero included.
                    Cad2DPoint vertex = new Cad2DPoint();
                    vertex.X = EntityCodeValue.GetDoubleValue();
                    target.ClipBoundaryVertexList.Add(vertex);
                    break;
                case CadEntityAttribute.Cad024:
                    // The Y value goes to the vertex started by the matching 14 code.
                    if (Math.Abs(EntityCodeValue.GetDoubleValue()) > double.Epsilon)
                    {
                        target.ClipBoundaryVertexList[target.ClipBoundaryVertexList.Count - 1].Y = EntityCodeValue.GetDoubleValue();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Under the matching block name, appends each code value object except 100 to Objects in
    /// arrival order, without interpreting it.
    /// </summary>
    public override void Visit(CadAcadEvaluationGraph target)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923314041) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            target.Objects.Add(EntityCodeValue);
        }
    }
}
