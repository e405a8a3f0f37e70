/// <summary>
/// Pairs parsed GLB data with the validation result produced for it, so both travel as one value.
/// </summary>
internal struct GlbParseResult {
    internal ZenviNor.FileFormats.GLB.GlbData Data;
    internal ZenviNor.FileFormats.GLB.Validation.ValidationResult Validation;

    internal GlbParseResult(ZenviNor.FileFormats.GLB.GlbData parsedData, ZenviNor.FileFormats.GLB.Validation.ValidationResult validationResult) {
        Data = parsedData;
        Validation = validationResult;
    }
}
