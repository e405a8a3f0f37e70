/*
 * Leader wrapper variant that reads its text as a label, sets leader type 1 and applies no
 * extended properties.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor;

internal sealed class DimensionLeaderWriter : CadMLeaderWrapper {
    internal sealed override string ReadText() {
        return ReadLabel();
    }
    protected override void ApplyLeaderProperties() {
        leaderObject.LeaderType = 1;
    }
    protected override void ApplyExtendedProperties() {
    }
}
