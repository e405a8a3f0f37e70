/*
 * A PLT command template that reports its format name and three kind keys. ParseObject collects
 * the command's byte arguments and registers them with FrameCodec under the fill code; result
 * stays null on every path.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PltPlotProcessor
    : EntityTemplate {
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923456633);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Definition;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Custom;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.DownloadableCharacter;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotParams, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result) {
        if (plotParams == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456623));
        }

        result = null;
        var parametersWithFill = plotParams as PltPlotSettings;
        // Other property types are skipped quietly with a null result.
        if (parametersWithFill == null) {
            return;
        }

        // Registration needs a set fill code and no fill index, both marked by -1.
        if (parametersWithFill.GetFillCode() == -1) {
            return;
        }

        if (parametersWithFill.GetFillIndex() != -1) {
            return;
        }

        // A NaN scale keeps 0; others truncate toward zero, so 2.9 gives 2.
        var radii = 0;
        if (!double.IsNaN(GetScale())) {
            radii = (int)GetScale();
        }

        var data = new List<byte>();

        var pltNum = 0;
        // The count is 1-based; the first non-byte argument reports its position through
        // ApplyTitle and stops before anything is registered.
        foreach (CacheDescriptorBase plotEntry in GetObjects()) {
            pltNum++;
            var entryValue = plotEntry as ByteValueNode;
            if (entryValue == null) {
                ApplyTitle(string.Format(ResourceStrings2.GetString(-923456666), pltNum, plotEntry));

                return;
            }

            data.Add(entryValue.GetValue());
        }

        FrameCodec.RegisterDecoder(parametersWithFill.GetFillCode(), radii, data.ToArray());
    }

    protected override EntityTemplate CreateInstance(double radians, bool chord) {
        double inputRadians = radians;
        bool inputChord = chord;
        return new PltPlotProcessor(inputRadians, inputChord);
    }
}
