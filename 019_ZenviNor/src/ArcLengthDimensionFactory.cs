/*
 * Supplies a new, empty CadArcLengthDimension on every GetCadEntity call, so each caller gets its
 * own instance to fill.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ArcLengthDimensionFactory : ICadEntityProvider {

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public CadEntityBase GetCadEntity() {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadArcLengthDimension();
    }
}
