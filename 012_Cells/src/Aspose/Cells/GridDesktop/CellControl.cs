using System.Drawing;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// An abstract class to represent a control in cell.
    /// <example>
    /// <para>The sample code of adding custom control:</para>
    /// <code>
    /// Worksheet worksheet=this.workbook.Worksheets[0];
    /// worksheet.CellControl.AddCheckBox(3, 4, true);
    /// worksheet.CellControl.AddComboBox(6, 5, new string[] { "Item1", "Item2" }, new string[] { "1", "2" });
    /// worksheet.CellControl.AddButton(8, 5, 10, 10, "++");
    /// </code>
    /// <para>The sample code of registering the event:</para>
    /// <code>
    /// worksheet.CellCheckBoxChanged += new Aspose.Cells.GridDesktop.CellCheckBoxEvent(worksheet_CellCheckBoxChanged);
    /// worksheet.CellComboBoxChanged += new Aspose.Cells.GridDesktop.CellComboBoxEvent(worksheet_CellComboBoxChanged);
    /// worksheet.CellButtonClicked += new Aspose.Cells.GridDesktop.CellButtonEvent(worksheet_CellButtonClicked);
    /// worksheet.CellComboBoxCopyPaste += new CellComboBoxCopyPasteEvent(worksheet_CellComboBoxCopyPaste);
    /// </code>
    /// </example>
    /// <seealso cref="CheckBox"/>
    /// <seealso cref="ComboBox"/>
    /// <seealso cref="Button"/>
    /// </summary>
    public abstract class CellControl : CellRelative
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string text;

        /// <summary>
        /// The owning collection sets this flag. Controls added to a single cell get false, and
        /// controls set for a whole column get true.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool defaultEditControl;


        internal CellControl(Worksheet worksheet, int row, int col, string text):base(worksheet, row, col)
        {
            this.text = text;
        }

        /// <summary>
        /// Gets or sets the Text associated with this cell.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returns the flag written by SetDisplayed. Button.AlwaysVisible only honours its own flag
        /// while this is false.
        /// </summary>
        internal bool IsDisplayed()
        {
            return defaultEditControl;
        }

        internal void SetDisplayed(bool flag)
        {
            defaultEditControl = flag;
        }

        /// <summary>
        /// The virtual method draws the control.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect"></param>
        protected internal virtual void DrawControl(Graphics graphics, Rectangle rect)
        {
        }

        /// <summary>
        /// Font used by the control.
        /// </summary>
        internal Font GetFont()
        {
            // Every control draws with the grid's default font, not with the font of its cell.
            return _worksheet.GridDesktop.DefaultFont;
        }
    }
}
