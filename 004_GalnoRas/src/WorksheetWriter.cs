internal sealed partial class WorksheetWriter : ICellReader, IFlagReader, IValueHolder {
    private readonly Aspose.Cells.Workbook workbook;
    private readonly SaveContext2 saveContext;
    private readonly System.Collections.Hashtable lookupTable;
    private int sheetIndex;
    private Aspose.Cells.Worksheet worksheet;
    private int rowIndex;
    private int columnIndex;
    private int maxRow;
    private int maxColumn;
    private SparseMatrix<object> cellMatrix;
    private ShapeIndex shapeIndex;
    private int shapePosition;
    private Aspose.Cells.Drawing.Shape currentShape;
    private int shapeTextStart;
    private int shapeTextLength;
    private int rowStart;
    private int rowEnd;
    private int columnStart;
    private int columnEnd;
    private Aspose.Cells.Cell currentCell;
    private ShapeTextEditor textEditor;
    private DefaultNodeFactory nodeFactory;
    private string currentText;
    private int textPosition;
    private FontNode currentFont;
    private int fontIndex;
    private bool isModified;
    private bool inShape;
    private bool finished;
    /// <summary>
    /// lookupTable is built once here and kept for the writer's lifetime; sheetIndex starts at -1,
    /// one below the first zero-based worksheet index.
    /// </summary>
    internal WorksheetWriter(Aspose.Cells.Workbook workbook, SaveContext2 saveContext) {
        this.workbook = workbook;
        this.saveContext = saveContext;
        lookupTable = BuildLookupTable();
        sheetIndex = -1;
    }
    /// <summary>
    /// This snapshot kind is always built with frozen set to true, and it also records whether the
    /// writer was modified at that moment.
    /// </summary>
    private sealed class ReadOnlyWorksheetSnapshot : WorksheetWriter.WorksheetSnapshot {
        private readonly bool wasModified;
        internal ReadOnlyWorksheetSnapshot(WorksheetWriter writer) : base(writer, true) {
            wasModified = writer.isModified;
        }
    }
    private class WorksheetSnapshot : IFormulaCell, IValueHolder {
        private readonly WorksheetWriter owner;
        private readonly ShapeTextEditor textEditor;
        private FontNode font;
        private int fontIndex;
        private readonly bool isFrozen;
        /// <summary>
        /// The writer's current font and font index are copied into the snapshot's own fields, so
        /// later reassignment of the writer's fields does not change them; the text editor comes
        /// from the writer's CreateTextEditor.
        /// </summary>
        internal WorksheetSnapshot(WorksheetWriter writer, bool frozen) {
            owner = writer;
            textEditor = owner.CreateTextEditor();
            font = owner.currentFont;
            fontIndex = owner.fontIndex;
            isFrozen = frozen;
        }
    }
    /// <summary>
    /// Static field, so one lock object is shared by every WorksheetWriter instance.
    /// </summary>
    private static readonly object syncRoot = new object();
}
