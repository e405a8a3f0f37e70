/*
 * Implements a formula bar: a name box with the focused cell's name sits beside an auto-sizing
 * text box that shows that cell's formula or value. Grid focus, data, sheet and load events
 * refresh both boxes, and edits go back to the grid through CommitText. The isCommitting and
 * suppressCommit flags stop those two directions from feeding each other during a commit. Entering
 * a cell name or a two-part range in the name box moves focus or adds a selection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design;

using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;


namespace Aspose.Cells.GridDesktop.ToolBar 
{
	/// <summary>
	/// Summary description for FormulaBar.
	/// </summary>
	public class FormulaBar:System.Windows.Forms.UserControl	
	{

        private EntryControl nameBox;
		private AutoSizeTextBox cellTextBox;
		private GridDesktop gridDesktop;

		private int initialTextBoxHeight=0;
		private bool resizable=false;
		private bool draggable=false;

        /// <summary>
        /// True only while CommitText runs; while set, grid editor text changes are not copied back
        /// into the bar, so the grid's handling of the committed text cannot overwrite it.
        /// </summary>
        private bool isCommitting = false;
        /// <summary>
        /// The grid's own editor, saved by SwapInEditor and handed back by RestoreEditor.
        /// </summary>
        private System.Windows.Forms.TextBox savedTextBox;

        /// <summary>
        /// Set around the grid's key handling in ProcessCmdKey so that content-changed
        /// notifications raised then do not start a second commit.
        /// </summary>
        private bool suppressCommit = false;
        private bool altEnterPending = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null; 
        private System.Windows.Forms.Panel backgroundPanel;
        
		// Constructors

		/// <summary>
		/// Create a new instance of the FormalBar class.
		/// </summary>
		public FormulaBar()
		{
			InitializeFormulaBar();
		}

		/// <summary>
		/// Create a new instance of the FormalBar
		/// </summary>
		public FormulaBar(GridDesktop gridDesktop)
		{
			this.gridDesktop=gridDesktop;
			InitializeFormulaBar();
			// With a null grid no handlers are attached; they are wired later when the GridDesktop
			// property is set.
			if (gridDesktop != null)
				this.AttachGridEvents();
		}
				

		/// <summary>
		/// Gets or sets a GridDesktop control that this FormalBar will apply to.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets a GridDesktop control that this FormalBar will apply to.")]
		public GridDesktop GridDesktop
		{
			get
			{
				return this.gridDesktop;
			}
			set
			{
				if (this.gridDesktop != null)
					this.DetachGridEvents();
				this.gridDesktop = value;
				// The earlier grid's handlers are removed first, so each set subscribes once. The
				// setter assumes a non-null grid.
				this.AttachGridEvents();
			}
		}

        /// <summary>
        /// Subscribes to the grid's focus, data, editor-text, load and sheet events and to the
        /// bar's and text box's size and content events. DetachGridEvents removes the same set,
        /// since delegates for the same method and target compare equal.
        /// </summary>
        private void AttachGridEvents()
        {
            this.cellTextBox.SizeChanged += new EventHandler(this.HandleTextBoxSizeChanged);
            this.gridDesktop.FocusedCellChanged += new CellEventHandler(this.HandleFocusedCellChanged);
            this.gridDesktop.CellDataChanged += new CellEventHandler(this.HandleCellDataChanged);
            this.gridDesktop.CellTextBoxChanging += new EventHandler(this.HandleCellTextBoxChanging);
            this.gridDesktop.FinishLoadFile += new WorkbookEventHandler(this.HandleFinishLoadFile);

            this.SizeChanged += new EventHandler(this.HandleSizeChanged);

            gridDesktop.SelectedSheetIndexChanged += new EventHandler(this.HandleSelectedSheetChanged);

            this.cellTextBox.AddContentChangedHandler(new EventHandler(this.HandleContentChanged));
        }

        private void DetachGridEvents()
        {
            this.cellTextBox.SizeChanged -= new EventHandler(this.HandleTextBoxSizeChanged);
            this.gridDesktop.FocusedCellChanged -= new CellEventHandler(this.HandleFocusedCellChanged);
            this.gridDesktop.CellDataChanged -= new CellEventHandler(this.HandleCellDataChanged);
            this.gridDesktop.CellTextBoxChanging -= new EventHandler(this.HandleCellTextBoxChanging);
            this.gridDesktop.FinishLoadFile -= new WorkbookEventHandler(this.HandleFinishLoadFile);
            this.SizeChanged -= new EventHandler(this.HandleSizeChanged);
            gridDesktop.SelectedSheetIndexChanged -= new EventHandler(this.HandleSelectedSheetChanged);
            this.cellTextBox.RemoveContentChangedHandler(new EventHandler(this.HandleContentChanged));
        }

        void HandleSelectedSheetChanged(object a, EventArgs b)
        {
            this.RefreshFromFocusedCell(a);
            
        }
        void HandleFinishLoadFile(object a, WorkBookEvents b)
        {
            if (b == WorkBookEvents.LoadFinish)
            { 
                this.RefreshFromFocusedCell(a);
            }
        }

        /// <summary>
        /// Routes focus-change arguments with a null first value through HandleFocusedCellChanged;
        /// if the active sheet has no focused cell, the boxes keep their old text.
        /// </summary>
        void RefreshFromFocusedCell(object a)
        {
            GridCell c = this.gridDesktop.GetActiveWorksheet().GetFocusedCell();
            if (c != null)
            {
                CellEventArgs d = new CellEventArgs(null, c);
                this.HandleFocusedCellChanged(a, d);
            }
        }
       
        void HandleSizeChanged(object a, EventArgs b)
		{
			// The text box fills what the name box leaves: with the designer sizes, 409 - 124 =
			// 285.
			this.cellTextBox.Width = this.Width-this.nameBox.Width;
		}

        void HandleTextBoxSizeChanged(object sender, EventArgs e)
        {
            // Fits the bar to the auto-sized text box plus the name box, at the text box's height.
            // The SizeChanged this raises sets the text box width to the width it already has, so
            // the two handlers settle after one round.
            this.Size = new System.Drawing.Size(this.cellTextBox.Width + this.nameBox.Width, this.cellTextBox.Height);
        }

        void HandleCellTextBoxChanging(object a, EventArgs b)
        {
            // Mirrors the grid's in-cell editor text into the bar while the user types in the
            // cell, but not during CommitText.
            if (!this.isCommitting)
            {
                TextBox d = (TextBox)a;
                this.cellTextBox.SetText(d.Text);
            }
        }
       
        void HandleGridTextBoxChanged(object a, EventArgs b)
        {
            if (!this.isCommitting)
            {
                TextBox c = (TextBox)a;
                if (!this.cellTextBox.Focused)
                {
                    this.cellTextBox.SetText(c.Text);
                }
            }
        }


		void InitializeFormulaBar()
		{
            // Must run first, because InitializeLayout and the lines after it use nameBox and
            // cellTextBox, which this creates.
            this.InitializeComponent();

			// intialize the components			
			this.InitializeLayout();
			this.initialTextBoxHeight = this.cellTextBox.Height;
			this.ScrollBars=System.Windows.Forms.ScrollBars.Vertical;
			this.cellTextBox.TabStop=false;

			this.UpdateDragStyle();
		}

		void UpdateDragStyle()
		{		
            // Picks the DragState style from the two flags: Resizable alone selects
            // EdmCtrlStyleDrag, Draggable alone selects EdmCtrlStyleResizeable, and both select
            // EdmCtrlStyleDragResizeable. With neither flag set, DragState is detached.
            if (this.Resizable || this.Draggable)
            {
                DragState.Attach(this.GetFormulaControl(), this, this.nameBox);
                if (this.Resizable)
                {
                    if (!this.Draggable)
                    {
                        DragState.SetStyle(DragState.HoverState.EdmCtrlStyleDrag);
                    }
                }
                if (!this.Resizable && this.Draggable)
                {
                    DragState.SetStyle(DragState.HoverState.EdmCtrlStyleResizeable);
                }
                if (this.Draggable && this.Resizable)
                {
                    DragState.SetStyle(DragState.HoverState.EdmCtrlStyleDragResizeable);
                }
            }
            else
            {
                DragState.Detach();
            }		
		}

        internal System.Windows.Forms.Control GetFormulaControl()
		{
			return this.cellTextBox.GetEditorControl();
		}

		public bool Resizable
		{
			get
			{
				return this.resizable;
			}
			set
			{
				this.resizable = value;	
				this.UpdateDragStyle();
			}
		}

		public bool Draggable
		{
			get
			{
				return this.draggable;
			}
			set
			{
				this.draggable = value;
				this.UpdateDragStyle();
			}
		}

		public ScrollBars ScrollBars
		{
			get
			{
				return this.cellTextBox.GetScrollBars();
			}
			set
			{
				this.cellTextBox.SetScrollBars(value);
			}
		}

        void InitializeLayout()
        {
            // Pressing Enter in the name box runs HandleNameBoxEnter to jump to the typed cell or
            // range.
            this.nameBox.AddEnterPressedHandler(new System.EventHandler(this.HandleNameBoxEnter));
            this.cellTextBox.Width = this.Width - this.nameBox.Width;
        }

        /// <summary>
        /// Pushes the bar's text into the focused cell. When a is true, the bar's text box becomes
        /// the grid's current editor for the ProcessTextBoxChanged call and is swapped back in
        /// finally. b is only ever set to true, on an exception, so callers pass it in as false;
        /// the error is shown in a message box.
        /// </summary>
        private void CommitText(bool a, ref bool b)
        {
            string c = this.cellTextBox.GetText();
            this.isCommitting = true;
            this.gridDesktop.GetActiveWorksheet().GetFocusedCell();
            // Layout stays suspended for the whole commit; finally resumes it with a layout pass
            // only on success.
            this.SuspendLayout();
            try
            {
                if (a)
                {
                    this.SwapInEditor();
                }
                this.gridDesktop.ProcessTextBoxChanged(true, false);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                // b reports failure to the caller. On failure the grid is not repainted, and the
                // user keeps the rejected text.
                b = true;
                this.cellTextBox.SetText(c);
                this.cellTextBox.ScheduleLayout(this.cellTextBox.GetText().Length);
            }
            finally
            {
                if (a)
                {
                    this.RestoreEditor();
                }
                if (!b)
                {
                    this.gridDesktop.Invalidate(false);
                    this.ResumeLayout(true);
                }
                else
                {
                    this.ResumeLayout(false);
                }
                // Cleared last, after the editor is restored, so change echoes stay blocked until
                // the commit is fully done.
                this.isCommitting = false;
            }
        }

        private void HandleContentChanged(object a, System.EventArgs b)
        {
            // A content change commits the text and then closes the grid's cell editor, passing on
            // whether the commit failed. This is skipped while suppressCommit is set.
            if (!this.suppressCommit)
            {
                bool c = false;
                this.CommitText(true, ref c);
                this.gridDesktop.HideCellEditor(c);
            }
        }

        private void SwapInEditor()
        {
            this.savedTextBox = gridDesktop.GetCurrentTextBox();
            gridDesktop.SetCurrentTextBox(this.cellTextBox.GetTextBox());
        }

        /// <summary>
        /// Makes the bar's text box visible and gives the grid back its saved editor. Because
        /// CommitText calls this in finally, the grid regains its editor even when the commit
        /// throws.
        /// </summary>
        private void RestoreEditor()
        {
            // restore the text box
            this.cellTextBox.GetTextBox().Visible = true;
            this.gridDesktop.SetCurrentTextBox(this.savedTextBox);
        }

        void HandleNameBoxEnter(object a, System.EventArgs b)
        {
            string edmRangePickerContent = this.nameBox.GetEntryText();
            // Splitting on ':' picks the action. "B3" gives one part and focuses that cell if the
            // sheet's Cells lookup finds it. "A1:C4" gives two parts and adds that range to the
            // selection. Three or more parts do nothing.
            string[] array = edmRangePickerContent.Split(':');
            if (array.Length == 1)
            {
                GridCell edmCell=this.gridDesktop.GetActiveWorksheet().Cells[this.nameBox.GetEntryText()];
                if (edmCell != null)
                {
                    this.gridDesktop.GetActiveWorksheet().SetFocusedCell(edmCell.Row, edmCell.Column);
                    gridDesktop.Invalidate();
                }
            }
            else if (array.Length == 2)
            {
                CellRange cellRange = new CellRange(array[0], array[1]);
                if (cellRange != null)
                {                   
                    gridDesktop.GetActiveWorksheet().AddSelectedRange(cellRange);
                    gridDesktop.Invalidate();
                }
            }
        }

        void HandleFocusedCellChanged(object a, CellEventArgs b)
        {
            // Shows the name, then the formula text if the cell holds a formula, otherwise its
            // value as a string; Convert.ToString turns a null value into an empty string.
            this.nameBox.SetEntryText(b.Cell.Name);
            if (b.Cell.IsFormula())
            {
                this.cellTextBox.SetText(b.Cell.Formula);
            }
            else
            {
                this.cellTextBox.SetText(System.Convert.ToString(b.Cell.Value));
            }
        }

        void HandleCellDataChanged(object sender, CellEventArgs e)
        {
            if (e.Cell.IsFormula())
            {
                this.cellTextBox.SetText(e.Cell.Formula);
                return;
            }
            this.cellTextBox.SetText(System.Convert.ToString(e.Cell.Value));
        }

        /// <summary>
        /// Intercepts Tab and Return so that they commit the bar's text before the grid acts on the
        /// key; other keys take the normal path.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
            Keys keyCode = keyEventArgs.KeyCode;
            if (keyCode == Keys.Tab || keyCode == Keys.Return)
            {
                // Alt+Return is consumed, flagged and re-sent with SendKeys.SendWait. The flag
                // makes the next plain Tab or Return skip the commit once and fall through to base
                // handling.
                if (keyEventArgs.Alt && keyEventArgs.KeyCode == Keys.Return)
                {
                    this.altEnterPending = true;
                    System.Windows.Forms.SendKeys.SendWait("%{ENTER}");
                    return true;
                }
                if (this.altEnterPending)
                {
                    this.altEnterPending = false;
                }
                else
                {
                    bool flag = false;
                    this.CommitText(true, ref flag);
                    // A failed commit consumes the key, so the grid does not act on it while the
                    // rejected text is still in the bar.
                    if (flag)
                    {
                        return true;
                    }
                    this.suppressCommit = true;
                    // The grid then handles the key itself; ScheduleLayout is given the length of
                    // whatever text the bar holds afterwards.
                    this.gridDesktop.ProcessKeyInput(keyEventArgs, false);
                    this.cellTextBox.ScheduleLayout(this.cellTextBox.GetText().Length);
                    this.suppressCommit = false;
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
		#region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            // Detaching drops the grid's references to this bar's handlers, so a disposed bar
            // stops receiving grid events.
            if (disposing && this.gridDesktop != null)
            {
                this.DetachGridEvents();
            }
            base.Dispose(disposing);
        }
		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
            this.nameBox = new EntryControl();
            this.cellTextBox = new AutoSizeTextBox();
            this.backgroundPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.nameBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.nameBox.Location = new System.Drawing.Point(0, 0);
            this.nameBox.Margin = new System.Windows.Forms.Padding(0);
            this.nameBox.Name = "cctr";
            this.nameBox.Size = new System.Drawing.Size(124, 25);
            this.nameBox.TabIndex = 1;
            this.cellTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.cellTextBox.Location = new System.Drawing.Point(124, 0);
            this.cellTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.cellTextBox.Name = "ccts";
            this.cellTextBox.Size = new System.Drawing.Size(285, 25);
            this.cellTextBox.TabIndex = 2;
            this.backgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backgroundPanel.Location = new System.Drawing.Point(0, 0);
            this.backgroundPanel.Name = "ccuc";
            this.backgroundPanel.Size = new System.Drawing.Size(409, 25);
            this.backgroundPanel.TabIndex = 3;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cellTextBox);
            this.Controls.Add(this.nameBox);
            this.Controls.Add(this.backgroundPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FormulaBar";
            this.Size = new System.Drawing.Size(409, 25);
            this.ResumeLayout(false);
		}
		#endregion

	}
}
