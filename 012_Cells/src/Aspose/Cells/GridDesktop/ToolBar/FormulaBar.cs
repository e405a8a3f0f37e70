using System;
using System.Windows.Forms;
using System.ComponentModel;
using Aspose.Cells.GridDesktop.Data;
using System.Drawing;
using Aspose.Cells.GridDesktop;

namespace Aspose.Cells.GridDesktop.ToolBar
{
    /// <summary>
    /// Provides a FormulaBar that is a special kind of TextBox which is able to handle the input or show GridDesktop.CurrentWorksheet's FocusedCell of a bounded GridDeskotp object.
    /// You can use the FormulaBar in 2 ways.
    /// 1. As a FormulaBar, you can use the FormulaBar to playing with the formula in current focused cell.
    /// 2. As a Pointer, you can use the FormulaBar to locate or select a cell or range using specific Name.
    /// </summary>
    public class FormulaBar : UserControl
    {

        #region Fields

        //Data member containg the name of current focused cell 
        private NameBox fieldCellName;

        //form's formula box which is showing the formula in current focused cell
        private FormulaTextBox fieldFormulaBox;

        //GridDesktop control
        private GridDesktop fieldGridDesktop;

        //Height of the formula box;
        private int fieldFormulaBoxHeight;

        //Whether editing is resizable
        private bool fieldResizable;

        //Whether editing is draggable
        private bool fieldDraggable;

        //Is formula working.
        private bool fieldIsFormulaing;

        //should Enter key only bring focus on cell editor.
        private bool fieldBinKeyWndEnterOnly;
        
        private TextBox fieldEditBox;

        private System.ComponentModel.IContainer components = null;

        private Panel fieldBackPanel;

        #endregion
        #region Structor

        /// <summary>
        /// Provides a FormulaBar that is a special kind of TextBox which is able to handle the input or show GridDesktop.CurrentWorksheet's FocusedCell of a bounded GridDeskotp object.
        /// You can use the FormulaBar in 2 ways.
        /// 1. As a FormulaBar, you can use the FormulaBar to playing with the formula in current focused cell.
        /// 2. As a Pointer, you can use the FormulaBar to locate or select a cell or range using specific Name.
        /// </summary>
        public FormulaBar()
        {

            // The steps run in this order: create the controls and suspend layout, set the child
            // controls, add them and resume layout, then size from the resulting widths.
            this.InitializeComponent();

        }
        /// <summary>
        /// initalization for a GridDesktop control .
        /// </summary>
        /// <param name="gridDesktop"></param>
        public FormulaBar(GridDesktop gridDesktop)
        {
            // The grid is stored before the child controls are built, and its events are hooked
            // once the child controls exist.
            this.fieldGridDesktop = gridDesktop;
            this.InitializeComponent();
            if (gridDesktop != null)
                this.InitilizeFormulaBar();
            
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets a GridDesktop control that this FormalBar will apply to.
        /// </summary>
        [Category("Behavior")]
        [Description("Gets or sets a GridDesktop control that this FormalBar will apply to.")]
        public GridDesktop GridDesktop
        {
            get { return fieldGridDesktop; }
            // Each assignment removes the handlers from the earlier grid before subscribing to the
            // new one.
            set { if (fieldGridDesktop != null) UnhookGridDesktop(); fieldGridDesktop = value; InitilizeFormulaBar(); }
        }

        #endregion
        #region Methods

        //Initialization formulabar.

        void InitilizeFormulaBar()
        {

            this.fieldFormulaBox.SizeChanged -= new EventHandler(FormulaBox_SizeChanged);
            this.fieldFormulaBox.SizeChanged += new EventHandler(FormulaBox_SizeChanged);
            this.fieldGridDesktop.FocusedCellChanged += new CellEventHandler(gridDesktop_FocusCellChanged);
            this.fieldGridDesktop.CellDataChanged += new CellEventHandler( cdCellDataChanged);
            this.fieldGridDesktop.CellTextBoxChanging += new System.EventHandler(GridDesktop_OnKeyPress);
            this.fieldGridDesktop.FinishLoadFile += new Aspose.Cells.GridDesktop.WorkbookEventHandler(gridDesktop_FinishLoadFile);
            this.SizeChanged -= new EventHandler(FormulaBar_SizeChanged);
            this.SizeChanged += new EventHandler(FormulaBar_SizeChanged);
            // A sheet switch goes to the EventArgs overload, which reads the new sheet's focused
            // cell rather than trusting the event data.
            this.fieldGridDesktop.SelectedSheetIndexChanged += new EventHandler(gridDesktop_FocusCellChanged);
            if (!this.fieldResizeHooked)
            {
                this.fieldFormulaBox.AddResize(new EventHandler(OnFormulabarResize));
                this.fieldResizeHooked = true;
            }
        }

        private void UnhookGridDesktop()
        {
            this.fieldGridDesktop.FocusedCellChanged -= new CellEventHandler(gridDesktop_FocusCellChanged);
            this.fieldGridDesktop.CellDataChanged -= new CellEventHandler(cdCellDataChanged);
            this.fieldGridDesktop.CellTextBoxChanging -= new System.EventHandler(GridDesktop_OnKeyPress);
            this.fieldGridDesktop.FinishLoadFile -= new Aspose.Cells.GridDesktop.WorkbookEventHandler(gridDesktop_FinishLoadFile);
            this.fieldGridDesktop.SelectedSheetIndexChanged -= new EventHandler(gridDesktop_FocusCellChanged);
        }

        /// <summary>
        /// Focused Cell changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDesktop_FocusCellChanged(object sender, EventArgs e)
        {

            // This overload turns a plain event into a CellEventArgs; the call below it picks the
            // CellEventArgs overload by static type, so it does not loop back here.
            this.focus_field_CellChanged(sender);
        }
        /// <summary>
        /// Focused Cell changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDesktop_FinishLoadFile(object sender, WorkBookEvents e)
        {
            // Other workbook events are ignored; only a finished load refreshes the bar.
            if (e == WorkBookEvents.LoadFinish)
            {
                this.focus_field_CellChanged(sender);
            }
        }
        private void focus_field_CellChanged(object sender)
        {
            GridCell c = this.fieldGridDesktop.GetActiveWorksheet().GetFocusedCell();
            // With no focused cell, the name box and formula box keep their previous text.
            if (c != null)
            {
                CellEventArgs focusedcell=new CellEventArgs(null,c);
                this.gridDesktop_FocusCellChanged(sender, focusedcell);
            }
        }
        /// <summary>
        /// FormulaBox resized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FormulaBox_SizeChanged(object sender, EventArgs e)
        {
            // Resizing the bar raises FormulaBar_SizeChanged, which sets the formula box to the
            // same width, so the two handlers settle after one round. Example: 124 + 285 gives a
            // bar 409 wide.
            this.Size = new Size(this.fieldFormulaBox.Width + this.fieldCellName.Width, this.fieldFormulaBox.Height);
        }
        /// <summary>
        /// Formuabar changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormulaBar_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the formula box filling the width beside the name box. Example: 409 - 124 =
            // 285.
            this.fieldFormulaBox.Width = this.Width - this.fieldCellName.Width;
        }
        /// <summary>
        /// When Gridesktop edit cell's value event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridDesktop_OnKeyPress(object sender, EventArgs e)
        {
            // While FormulaEditHold commits, the grid editor's text must not overwrite the formula
            // box.
            if (!fieldIsFormulaing)
            {
                // The sender must be a TextBox; any other sender makes this cast throw.
                TextBox box = (TextBox)sender;
                this.fieldFormulaBox.Text = box.Text;

            }
        }
        /// <summary>
        /// When user edit cell's value event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormulaBar_OnKeyPress(object sender, EventArgs e)
        {
            if (!fieldIsFormulaing)
            {
                TextBox box = (TextBox)sender;
                if (!this.fieldFormulaBox.Focused)
                {
                    this.fieldFormulaBox.Text = box.Text;
                }
            }
        }

        /// <summary>
        /// Initialization FormulaBar
        /// </summary>
        private void InitializeComponent()
        {
            this.InitilizeControlComponent();

            this.InnerSetting();

            this.RootSetting();

            this.CoustomInitialization();
        }
        /// <summary>
        /// Whether the FormulaBar is resizable.
        /// </summary>
        public bool Resizable
        {
            get { return this.fieldResizable; }
            set { this.fieldResizable = value; this.SetResizeDrag(); }
        }
        /// <summary>
        /// Whether the FormulaBar is draggable.
        /// </summary>
        public bool Draggable
        {
            get { return this.fieldDraggable; }
            set { this.fieldDraggable = value; this.SetResizeDrag(); }
        }
        internal Control GetTextBoxControl()
        {
            return this.fieldFormulaBox.GetResizeDragControl();
        }

        /// <summary>
        /// Gets or sets the scrollbars between formulaling's textbox.
        /// </summary>
        public ScrollBars ScrollBars
        {
            get {return this.fieldFormulaBox.ScrollBars;}
            set{this.fieldFormulaBox.ScrollBars=value;}
        }

        private void CoustomInitialization()
        {
            this.fieldCellName.TextChanging += new EventHandler(SelectCellByName);
            // Runs after layout resumes, so the widths are final. Example: 409 - 124 = 285.
            this.fieldFormulaBox.Width = this.Width - this.fieldCellName.Width;
            this.fieldFormulaBoxHeight = this.fieldFormulaBox.Height;
            this.ScrollBars = ScrollBars.Vertical;

            // The formula box cannot be reached with Tab; Tab and Enter are handled in
            // ProcessCmdKey.
            this.fieldFormulaBox.TabStop = false;
            this.SetResizeDrag();

        }
        private void SetResizeDrag()
        {
            // The constructor calls this while both flags are still false, so a new bar starts
            // with resizing and dragging off.
            if (this.fieldResizable || this.fieldDraggable)
            {
                // The target controls are registered first; the direction call that follows picks
                // the mode.
                ResizeHelper.SetResizeDragForControl( this.GetTextBoxControl(), this, this.fieldCellName);
                if (this.fieldResizable && !this.fieldDraggable)
                    ResizeHelper.SetResizeDragForControl(ResizeHelper.ResizeDirections.bresizeingdirection);
                if (!this.fieldResizable && this.fieldDraggable)
                    ResizeHelper.SetResizeDragForControl(ResizeHelper.ResizeDirections.bdraggingdirection);
                if (this.fieldDraggable && this.fieldResizable)
                    ResizeHelper.SetResizeDragForControl(ResizeHelper.ResizeDirections.bdraggingandresizingdirection);
            }
            else
                ResizeHelper.SetNoResizeDrag();
        }

        /// <summary>
        /// Init avaibale control
        /// </summary>
        void InitilizeControlComponent()
        {
            this.fieldCellName = new NameBox();
            this.fieldFormulaBox = new FormulaTextBox();
            this.fieldBackPanel = new Panel();
            this.SuspendLayout();
        }
        void RootSetting()
        {
            //
            // root FormulaBar
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fieldFormulaBox);
            this.Controls.Add(this.fieldCellName);
            this.Controls.Add(this.fieldBackPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FormulaBar";
            this.Size = new System.Drawing.Size(409, 25);
            this.ResumeLayout(false);
            
        }
        void InnerSetting()
        {

            //
            // fieldCellLabel
            //
            this.fieldCellName.Dock = System.Windows.Forms.DockStyle.Left;
            this.fieldCellName.Location = new System.Drawing.Point(0, 0);
            this.fieldCellName.Margin = new System.Windows.Forms.Padding(0);
            this.fieldCellName.Name = "fieldCellLabel";
            this.fieldCellName.Size = new System.Drawing.Size(124, 25);
            this.fieldCellName.TabIndex = 1;
            //
            // fieldEditLabel
            //
            this.fieldFormulaBox.Dock = System.Windows.Forms.DockStyle.Left;
            // The x offset equals the name box width of 124, so the two left-docked boxes sit side
            // by side.
            this.fieldFormulaBox.Location = new System.Drawing.Point(124, 0);
            this.fieldFormulaBox.Margin = new System.Windows.Forms.Padding(0);
            this.fieldFormulaBox.Name = "fieldEditLabel";
            this.fieldFormulaBox.Size = new System.Drawing.Size(285, 25);
            this.fieldFormulaBox.TabIndex = 2;
            //
            // fieldBackPanel
            //
            this.fieldBackPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fieldBackPanel.Location = new System.Drawing.Point(0, 0);
            this.fieldBackPanel.Name = "fieldBackPanel";
            this.fieldBackPanel.Size = new System.Drawing.Size(409, 25);
            this.fieldBackPanel.TabIndex = 3;

        }
        /// <summary>
        /// changeFormula
        /// </summary>
        /// <param name="evaluate"></param>
        private void FormulaEditHold(bool evaluate, ref bool IgnoreRefreshEdit)
        {
            // The text is kept so it can be restored if evaluation fails.
            string orgin = this.fieldFormulaBox.Text;
            // Set before RefreshEdit, so the mirroring handler skips editor text changes raised
            // during the commit.
            this.fieldIsFormulaing = true;
            this.fieldGridDesktop.GetActiveWorksheet().GetFocusedCell();
            this.SuspendLayout();
            try
            {
                if (evaluate)
                {
                    // The bar's text box stands in for the grid's cell editor, so RefreshEdit
                    // reads the text typed in the bar. The finally block puts the saved editor
                    // back.
                    this.SetRenderReadyForRenderEditTextBoxControl();
                }
                //RefreshEdit will force re-evaluate formulas, so we have to lock it
                //to avoid AdjustContent2(This instance) error or AdjustCellValue(from GridUserInputManager) error.
                this.fieldGridDesktop.RefreshEdit(true, false);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);

                // Tells the caller that the commit failed. ProcessCmdKey then consumes the key
                // without moving, and the later Invalidate is skipped.
                IgnoreRefreshEdit = true;

                fieldFormulaBox.Text = orgin;

                // After a failed commit, the caret goes to the end of the restored text.
                fieldFormulaBox.SelectionStart = fieldFormulaBox.Text.Length;
            }
            finally
            {
                //IgnoreRefreshEdit is used to not refreshing the style when the user entered invalid data that could not be evaluated nor be formatted as a value
                if (evaluate)
                    SetRenderReadyForGridEditTextBoxControl();
                if (!IgnoreRefreshEdit)
                {
                    this.fieldGridDesktop.Invalidate(false);
                    this.ResumeLayout(true);
                }
                else
                    this.ResumeLayout(false);
                // Cleared in finally, so mirroring resumes even after an exception.
                this.fieldIsFormulaing = false;

            }
        }
        /// <summary>
        /// save temp value when in a editing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormulabarResize(object sender, EventArgs e)
        {
            // fieldEventOff is set while ProcessCmdKey moves the grid, so a resize during that
            // move does not start a second commit.
            if (!fieldEventOff)
            {
                bool IgnoreRefreshEdit = false;
                FormulaEditHold(true, ref IgnoreRefreshEdit);
                fieldGridDesktop.AdjustRowHeightOrColumnWidthByFit(IgnoreRefreshEdit);
            }
        }
        void SetRenderReadyForRenderEditTextBoxControl()
        {
            // Keeps the grid's own editor so it can be handed back afterwards.
            fieldEditBox = fieldGridDesktop.GetHoldControlReadyForRenderControl();
            fieldGridDesktop.SetRenderReadyForCellEditorsTextBoxControl(fieldFormulaBox.GetTextBoxControl());
        }
        void SetRenderReadyForGridEditTextBoxControl()
        {
            this.fieldFormulaBox.GetTextBoxControl().Visible = true;
            this.fieldGridDesktop.SetRenderReadyForCellEditorsTextBoxControl(this.fieldEditBox);
        }

        /// <summary>
        /// Select cell(s) by cell name.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SelectCellByName(object sender, EventArgs e)
        {
           
            // "A1" gives one part and focuses a cell. "A1:B3" gives two parts and selects a range.
            // Text with two or more colons does nothing.
            string[] CellNamesInputText = this.fieldCellName.Text.Split(':');
            if (CellNamesInputText.Length == 1)
            {
                GridCell cell = this.fieldGridDesktop.GetActiveWorksheet().Cells[this.fieldCellName.Text];
                // Focus moves only when a cell comes back for the name.
                if (cell != null)
                {
                    this.fieldGridDesktop.GetActiveWorksheet().SetFocusedCell(cell.Row, cell.Column);
                    this.fieldGridDesktop.Invalidate();
                }
            }
            else if (CellNamesInputText.Length == 2)
            {
                CellRange range = new CellRange(CellNamesInputText[0], CellNamesInputText[1]);
                if (range != null)
                {
                    // This branch adds a selected range and does not set the focused cell.
                    this.fieldGridDesktop.GetActiveWorksheet().AddSelectedRange(range);
                    this.fieldGridDesktop.Invalidate();
                }
            }
        }

        /// <summary>
        /// Focused Cell changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDesktop_FocusCellChanged(object sender, CellEventArgs e)
        {
            
            this.fieldCellName.Text = e.Cell.Name;
            // A formula cell shows its formula text. Any other cell shows its value as a string;
            // Convert.ToString turns a null value into an empty string.
            if (e.Cell.IsFormula())
            {
                this.fieldFormulaBox.Text = e.Cell.Formula;
            }
            else
            {
                this.fieldFormulaBox.Text = Convert.ToString(e.Cell.Value);
            }
        }

        private void cdCellDataChanged(object sender, CellEventArgs e)
        {
            if (!e.Cell.IsFormula())
            {
                this.fieldFormulaBox.Text = Convert.ToString(e.Cell.Value);
            }
            else { 
                this.fieldFormulaBox.Text = e.Cell.Formula;
            }
        }

        /// <summary>
        /// Key enter and tab.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // KeyCode drops the modifiers, so Alt+Enter still reaches the Return case and is
            // recognised through k.Alt.
            KeyEventArgs k = new KeyEventArgs(keyData);
            switch (k.KeyCode)
            {
                case Keys.Tab:
                case Keys.Return:
                    // After Alt+Enter, the next plain Tab or Enter only clears the flag and falls
                    // through to default handling instead of committing.
                    if (k.Alt && k.KeyCode == Keys.Enter)
                    {
                        this.fieldBinKeyWndEnterOnly = true;
                        // "%{ENTER}" is SendKeys notation for Alt+Enter; SendWait blocks until it
                        // has been processed.
                        global::System.Windows.Forms.SendKeys.SendWait("%{ENTER}");
                        return true;
                    }
                    else
                    {
                        if (this.fieldBinKeyWndEnterOnly)
                            this.fieldBinKeyWndEnterOnly = false;
                        else
                        {
                            bool IgnoreRefreshEdit = false;
                            FormulaEditHold(true, ref IgnoreRefreshEdit);
                            // A failed commit consumes the key, so the focus stays on the cell
                            // being edited.
                            if (IgnoreRefreshEdit)
                                return true;
                            // Suppresses OnFormulabarResize while the grid moves to the next cell.
                            fieldEventOff = true;
                            fieldGridDesktop.KeyEditWithKey(k, false);
                            fieldFormulaBox.SelectionStart = fieldFormulaBox.Text.Length;
                            fieldEventOff = false;
                            // Returning true stops default Tab and Enter handling once the bar has
                            // moved the grid.
                            return true;
                        }
                    }
                    // Reached only when the Alt+Enter flag was just cleared.
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        bool fieldEventOff;

        bool fieldResizeHooked;

       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && fieldGridDesktop != null)
            {
                UnhookGridDesktop();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
