internal sealed partial class StyleSheetWriter : TemplateBuilderBase {
    private StyleSheetWriter.WriterPhase phase;
    private string styleName;
    private string sourceName;
    private IFormulaCell startCell;
    private IFormulaCell endCell;
    private bool isBuilding;
    private bool hasSource;
    private object pendingValue;
    private static readonly string[] buildKeywords;
    private static readonly string[] directionKeywords;
    /// <summary>
    /// The static constructor fills both keyword tables once, before the type is first used, with
    /// two fixed strings each.
    /// </summary>
    static StyleSheetWriter() {
        buildKeywords = new string[]{"build", "sourceStyles"};
        directionKeywords = new string[]{"horz", "both"};
    }
    /// <summary>
    /// Both nested types keep a reference to the owning writer, passed in at construction.
    /// </summary>
    private sealed class SizeState {
        private readonly StyleSheetWriter owner;
        private ShapeKind2 shapeKind;
        private bool isSet;
        /// <summary>
        /// Width and height start as NaN rather than 0; every comparison with NaN is false, so a
        /// test for an unset size needs float.IsNaN.
        /// </summary>
        private float width = float.NaN;
        private float height = float.NaN;
        internal SizeState(StyleSheetWriter owner) {
            this.owner = owner;
        }
    }
    private sealed class Descriptor {
        private readonly StyleSheetWriter owner;
        private string name;
        private FieldFormat format;
        private CaseStyle caseStyle;
        internal Descriptor(StyleSheetWriter owner) {
            this.owner = owner;
        }
    }
}
