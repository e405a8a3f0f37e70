/// <summary>
/// Writes an evaluation-graph object: after the base subclass data, it emits each entry of Objects
/// with WriteCodeValue, in collection order. An object that is not a CadAcadEvaluationGraph fails
/// the cast with InvalidCastException.
/// </summary>
internal sealed class EvaluationGraphWriter : CadObjectWriter2 {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetTypeName() {
        return ResourceStrings2.GetString(-923314041);
    }
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject a, CadFileWriter b) {
        base.WriteSubclassData(a, b);
        foreach (var c in ((ZenviNor.FileFormats.Cad.CadObjects.CadAcadEvaluationGraph)a).Objects) {
            b.WriteCodeValue(c);
        }
    }
}
