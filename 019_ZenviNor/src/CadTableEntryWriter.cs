/// <summary>
/// Writes a MentalRayRenderSettings object. One override returns a fixed resource string, and
/// WriteSubclassData writes the base data, a first run of settings, a code-100 marker with a second
/// resource string, and then a long second run. Codes repeat heavily, with 090, 290, 040, 070 and
/// 001 each standing for many settings. Every value is identified only by its position, so
/// inserting, removing or reordering a line shifts the meaning of everything after it.
/// </summary>
internal sealed class CadTableEntryWriter : CadObjectWriter2
{
    /// <summary>
    /// Returns the same resource string on every call; it reads no state of the object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923312557);
    }

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject A_0, CadFileWriter A_1)
    {
        base.WriteSubclassData(A_0, A_1);
        // This is a direct cast: an object of any other type throws InvalidCastException after the
        // base data is already out.
        MentalRayRenderSettings val = (MentalRayRenderSettings)A_0;
        // The WriteAttribute overload is chosen at compile time by each getter's return type.
        // Changing a getter's type changes which overload writes the value, even though the code
        // stays 090.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetMinSamples());
        // Code 001 is used for four strings in this method: profile name, shader name, output path
        // and, much later, the description.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, val.GetProfileName());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetUseGlobalIllumination());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetEnableFinalGather());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetEnableCaustics());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetEnableShadows());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, val.GetShaderName());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, val.GetOutputPath());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetMaxSamples());
        // Code 100 is passed as a plain int rather than an enum member. It splits the attributes
        // into two groups, and moving it would move every later value into the other group.
        A_1.WriteAttribute(100, ResourceStrings2.GetString(-923312598));
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetIterationCount());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetQualityLevel());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetThreshold());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetPrecision());
        // Each double goes through the overload with a trailing false, like every other double in
        // this method.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetGamma(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetExposure(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetContrast(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetBrightness(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetTolerance(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetScale(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetRenderMode());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsLocked());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsVisible());
        // Code 090 appears 16 times in this method, so a value such as this depth is told apart
        // from the others only by its place in the run.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetDepth());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetBounceCount());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetSampleOffset());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsEnabled());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetBlockSize());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsHidden());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetSharpness(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetPassCount());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetTileSize());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetSeed());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetMemoryLimit());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsRecursive());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetBucketCount());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsAdaptive());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsJittered());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetIsDeferred());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetAspectRatio(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetFocalLength(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetApertureSize(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetFilterType());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetFilterWidth());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetNoiseLevel(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetColorSpace());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetOutputFormat());
        // GetGammaMode is written under 290, the code this method uses for its flags. The overload
        // used still follows the getter's declared return type.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetGammaMode());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, val.GetDescription());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetMaxDepth());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, val.GetPixelFormat());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetDither());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetHasBackground());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetBackgroundLevel(), false);
    }
}
