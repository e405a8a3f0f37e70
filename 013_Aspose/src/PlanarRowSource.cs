internal sealed partial class PlanarRowSource : Re {
}
