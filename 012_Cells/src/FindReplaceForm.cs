/*
 * Implements a find-and-replace dialog over the active worksheet of a GridDesktop. The constructor
 * stores the grid, builds the controls and replaces the default message strings with the grid's
 * localized versions. Loading the form marks the grid as showing the dialog and, in find-only
 * mode, hides the replace row and shifts the lower controls up; closing the form clears that mark.
 * Find Next, Replace and Replace All read the same option checkboxes and Rows/Columns choice,
 * reject empty search text, then hand the search or change to the worksheet and redraw the grid.
 * Find Next remembers the first hit for the current text so it can report when the search comes
 * back to it, and moves the form off the found cell.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class FindReplaceForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Selects the compact layout without the replace row. The constructor overwrites this default,
	/// and the first Replace click clears it when it expands the layout.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsFindOnly = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Button cancelButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Button findNextButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Button replaceButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Button replaceAllButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.TextBox findTextBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Label optionLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.CheckBox matchCaseCheckBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.CheckBox wholeWordCheckBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.CheckBox wildcardCheckBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.CheckBox wholeFileCheckBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Label searchByLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.ComboBox searchByComboBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Label replaceLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.TextBox replaceTextBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Windows.Forms.Label findLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridDesktop grid;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string lastFindText = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CellLocation firstFoundLocation = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string enterTextMessage = "Enter in a text to save.";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string cannotFindNextMessage = "Cannot find the next occurrence.";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string reachedEndMessage = "Reached the end of the worksheet.";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string cannotFindAnyMessage = "Cannot find any occurrence.";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string infoCaption = "Info";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string replacedOneMessage = "Replaced one occurrence";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string replacedManyMessage = "Replaced {0} occurrences";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string warningCaption = "Warning";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Container components = null;
	
	/// <summary>
	/// The grid has to be stored before InitializeComponent runs, because InitializeComponent reads
	/// its localized captions from the grid.
	/// </summary>
	public FindReplaceForm(GridDesktop grid, bool findOnly)
	{
		this.grid = grid;
		InitializeComponent();
		IsFindOnly = findOnly;
		enterTextMessage = this.grid.GetLocalizedString("Enter in a text to save.");
		cannotFindNextMessage = this.grid.GetLocalizedString("Cannot find the next occurrence.");
		reachedEndMessage = this.grid.GetLocalizedString("Reached the end of the worksheet.");
		cannotFindAnyMessage = this.grid.GetLocalizedString("Cannot find any occurrence.");
		infoCaption = this.grid.GetLocalizedString("Info");
		replacedOneMessage = this.grid.GetLocalizedString("Replaced one occurrence");
		replacedManyMessage = this.grid.GetLocalizedString("Replaced {0} occurrences");
		warningCaption = this.grid.GetLocalizedString("Warning");
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		findNextButton = new Button();
		replaceButton = new Button();
		replaceAllButton = new Button();
		cancelButton = new Button();
		findLabel = new Label();
		findTextBox = new TextBox();
		optionLabel = new Label();
		matchCaseCheckBox = new CheckBox();
		wholeWordCheckBox = new CheckBox();
		wildcardCheckBox = new CheckBox();
		wholeFileCheckBox = new CheckBox();
		searchByLabel = new Label();
		searchByComboBox = new ComboBox();
		replaceLabel = new Label();
		replaceTextBox = new TextBox();
		SuspendLayout();
		//
		//pbtn_FindNext 
		//
		findNextButton.Location = new System.Drawing.Point(360, 8);
		findNextButton.Name = "pbtn_FindNext";
		findNextButton.Size = new System.Drawing.Size(80, 24);
		findNextButton.TabIndex = 10;
		findNextButton.Text = grid.GetLocalizedString("Find Next");
		findNextButton.Click += new System.EventHandler(OnFindNextClick);
		//
		//pbtn_Replace 
		//
		replaceButton.Location = new System.Drawing.Point(360, 40);
		replaceButton.Name = "pbtn_Replace";
		replaceButton.Size = new System.Drawing.Size(80, 24);
		replaceButton.TabIndex = 11;
		replaceButton.Text = grid.GetLocalizedString("Replace");
		replaceButton.Click += new System.EventHandler(OnReplaceClick);
		//
		//pbtn_ReplaceAll 
		//
		replaceAllButton.Location = new System.Drawing.Point(360, 72);
		replaceAllButton.Name = "pbtn_ReplaceAll";
		replaceAllButton.Size = new System.Drawing.Size(80, 24);
		replaceAllButton.TabIndex = 12;
		replaceAllButton.Text = grid.GetLocalizedString("Replace All");
		replaceAllButton.Click += new System.EventHandler(OnReplaceAllClick);
		//
		//pbtn_Cancel 
		//
		cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		cancelButton.Location = new System.Drawing.Point(360, 104);
		cancelButton.Name = "pbtn_Cancel";
		cancelButton.Size = new System.Drawing.Size(80, 24);
		cancelButton.TabIndex = 13;
		cancelButton.Text = grid.GetLocalizedString("Cancel");
		cancelButton.Click += new System.EventHandler(OnCancelClick);
		//
		//plbl_FindText 
		//
		findLabel.AccessibleName = "";
		findLabel.Location = new System.Drawing.Point(8, 8);
		findLabel.Name = "plbl_FindText";
		findLabel.Size = new System.Drawing.Size(72, 23);
		findLabel.TabIndex = 0;
		findLabel.Text = grid.GetLocalizedString("Find What(&N):");
		//
		//ptb_FindText 
		//
		findTextBox.AccessibleDescription = "";
		findTextBox.Location = new System.Drawing.Point(96, 8);
		findTextBox.Name = "ptb_FindText";
		findTextBox.Size = new System.Drawing.Size(248, 21);
		findTextBox.TabIndex = 1;
		findTextBox.Text = "";
		//
		//plbl_Option 
		//
		optionLabel.Location = new System.Drawing.Point(8, 56);
		optionLabel.Name = "plbl_Option";
		optionLabel.Size = new System.Drawing.Size(80, 23);
		optionLabel.TabIndex = 6;
		optionLabel.Text = grid.GetLocalizedString("Find Option:");
		//
		//pcb_MatchCase 
		//
		matchCaseCheckBox.Location = new System.Drawing.Point(104, 56);
		matchCaseCheckBox.Name = "pcb_MatchCase";
		matchCaseCheckBox.Size = new System.Drawing.Size(144, 24);
		matchCaseCheckBox.TabIndex = 4;
		matchCaseCheckBox.Text = grid.GetLocalizedString("Match Case");
		//
		//pcb_WholeWord 
		//
		wholeWordCheckBox.Location = new System.Drawing.Point(104, 80);
		wholeWordCheckBox.Name = "pcb_WholeWord";
		wholeWordCheckBox.Size = new System.Drawing.Size(144, 24);
		wholeWordCheckBox.TabIndex = 5;
		wholeWordCheckBox.Text = grid.GetLocalizedString("Match Whole Word");
		//
		//pcb_WildChar 
		//
		wildcardCheckBox.Location = new System.Drawing.Point(104, 104);
		wildcardCheckBox.Name = "pcb_WildChar";
		wildcardCheckBox.Size = new System.Drawing.Size(144, 24);
		wildcardCheckBox.TabIndex = 6;
		wildcardCheckBox.Text = grid.GetLocalizedString("Use Wildcard");
		//
		//pcb_WholeFile 
		//
		wholeFileCheckBox.Location = new System.Drawing.Point(104, 128);
		wholeFileCheckBox.Name = "pcb_WholeFile";
		wholeFileCheckBox.Size = new System.Drawing.Size(144, 24);
		wholeFileCheckBox.TabIndex = 7;
		wholeFileCheckBox.Text = grid.GetLocalizedString("Find In Entire File");
		//
		//plbl_SearchBy 
		//
		searchByLabel.Location = new System.Drawing.Point(104, 152);
		searchByLabel.Name = "plbl_SearchBy";
		searchByLabel.Size = new System.Drawing.Size(80, 23);
		searchByLabel.TabIndex = 8;
		searchByLabel.Text = grid.GetLocalizedString("Find By:");
		//
		//pcob_SearchBy 
		//
		searchByComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		searchByComboBox.Items.AddRange(new object[] { "Columns", "Rows" });
		searchByComboBox.Location = new System.Drawing.Point(160, 152);
		searchByComboBox.Name = "pcob_SearchBy";
		searchByComboBox.Size = new System.Drawing.Size(88, 23);
		searchByComboBox.TabIndex = 9;
		//
		//plbl_ReplaceText 
		//
		replaceLabel.Location = new System.Drawing.Point(8, 32);
		replaceLabel.Name = "plbl_ReplaceText";
		replaceLabel.Size = new System.Drawing.Size(96, 23);
		replaceLabel.TabIndex = 2;
		replaceLabel.Text = grid.GetLocalizedString("Replace With:");
		//
		//ptb_ReplaceText 
		//
		replaceTextBox.Location = new System.Drawing.Point(96, 32);
		replaceTextBox.Name = "ptb_ReplaceText";
		replaceTextBox.Size = new System.Drawing.Size(248, 21);
		replaceTextBox.TabIndex = 3;
		replaceTextBox.Text = "";
		//
		//GFindDialog 
		//
		AcceptButton = findNextButton;
		AutoScaleBaseSize = new System.Drawing.Size(6, 14);
		CancelButton = cancelButton;
		ClientSize = new System.Drawing.Size(450, 184);
		Controls.AddRange(new System.Windows.Forms.Control[] { replaceTextBox, replaceLabel, searchByComboBox, searchByLabel, wholeFileCheckBox, wildcardCheckBox, wholeWordCheckBox, matchCaseCheckBox, optionLabel, findTextBox, findLabel, cancelButton, replaceAllButton, replaceButton, findNextButton });
		Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "GFindDialog";
		ShowInTaskbar = false;
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		Text = grid.GetLocalizedString("Find and Replace");
		Load += new System.EventHandler(OnFormLoad);
		Closed += new System.EventHandler(OnFormClosed);
		ResumeLayout(false);
	}
	
	/// <summary>
	/// The 24-pixel shifts here are the exact inverse of those in OnReplaceClick, so toggling
	/// between layouts returns every control to its place; the cancel button moves 32 instead.
	/// </summary>
	private void OnFormLoad(object sender, System.EventArgs e)
	{
		grid.IsFindDialogShown = true;
		if (IsFindOnly)
		{
			replaceLabel.Visible = false;
			replaceAllButton.Visible = false;
			replaceTextBox.Visible = false;
			optionLabel.Top -= 24;
			matchCaseCheckBox.Top -= 24;
			wholeWordCheckBox.Top -= 24;
			wildcardCheckBox.Top -= 24;
			wholeFileCheckBox.Top -= 24;
			searchByLabel.Top -= 24;
			searchByComboBox.Top -= 24;
			cancelButton.Top -= 32;
			Height -= 24;
		}
		
		// Index 0 makes Columns the default search order.
		searchByComboBox.SelectedIndex = 0;
	}
	
	/// <summary>
	/// Clears the flag set in OnFormLoad so the grid knows the dialog is no longer shown.
	/// </summary>
	private void OnFormClosed(object sender, System.EventArgs e)
	{
		grid.IsFindDialogShown = false;
	}
	
	private void OnCancelClick(object sender, System.EventArgs e)
	{
		Close();
	}
	
	private void OnFindNextClick(object sender, System.EventArgs e)
	{
		bool matchCase = matchCaseCheckBox.Checked;
		bool wholeWord = wholeWordCheckBox.Checked;
		bool useWildcard = wildcardCheckBox.Checked;
		bool entireFile = wholeFileCheckBox.Checked;
		// SelectedItem is compared as a string, so any other choice, including none, means
		// searching by columns.
		bool byRows = "Rows".Equals(searchByComboBox.SelectedItem);
		
		string findText = findTextBox.Text;
		
		if (findText.Length == 0)
		{
			MessageBox.Show(enterTextMessage, StringPool.Lookup(-187788174), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			findTextBox.Focus();
			return;
		}
		
		Worksheet sheet = grid.GetActiveWorksheet();
		CellLocation focused = sheet.GetFocusedCellLocation();
		GridCell found = null;
		
		// The search starts from the focused cell. It counts as a hit only if the call reports
		// success and also returns a cell.
		if (sheet.ReplaceAtCell(focused, findText, matchCase, wholeWord, useWildcard, entireFile, byRows, ref found) && found != null)
		{
			int row = found.Row;
			int column = found.Column;
			
			// Changed search text restarts the run, and its first hit becomes the location that
			// marks a full wrap.
			bool isNewSearch = lastFindText != findText;

			if (isNewSearch) 
			{
				lastFindText = findText;
				firstFoundLocation = new CellLocation(row, column);
			}
			
			// Landing on the remembered first hit again with the same text ends the run. The
			// message is shown and the state is reset, so the next click starts a fresh run.
			if (!isNewSearch && firstFoundLocation == new CellLocation(row, column))
			{
				MessageBox.Show(reachedEndMessage, StringPool.Lookup(-187788174), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				firstFoundLocation = null;
				lastFindText = string.Empty;
				findTextBox.Focus();
				return;
			} 
			else
			{
				// Focuses the hit and scrolls it into view, then shifts the dialog if it covers
				// that cell.
				sheet.SetFocusedCell(row, column);
				grid.ScrollToCell(row, column);
				grid.Invalidate();
				MoveAwayFromCell(row, column);
				return;
			}
		}
		// Nothing was found, so the run state is cleared before the next attempt.
		MessageBox.Show(cannotFindNextMessage, StringPool.Lookup(-187788174), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		firstFoundLocation = null;
		lastFindText = string.Empty;
		findTextBox.Focus();
	}
	
	private void OnReplaceClick(object sender, System.EventArgs e)
	{
		// In find-only mode, the first click only expands the dialog into replace mode. Later
		// clicks perform the replacement.
		if (IsFindOnly)
		{
			IsFindOnly = false;
			replaceLabel.Visible = true;
			replaceAllButton.Visible = true;
			replaceTextBox.Visible = true;
			replaceTextBox.Focus();
			optionLabel.Top += 24;
			matchCaseCheckBox.Top += 24;
			wholeWordCheckBox.Top += 24;
			wildcardCheckBox.Top += 24;
			wholeFileCheckBox.Top += 24;
			searchByLabel.Top += 24;
			searchByComboBox.Top += 24;
			cancelButton.Top += 32;
			Height += 24;
		}
		else
		{
			bool matchCase = matchCaseCheckBox.Checked;
			bool wholeWord = wholeWordCheckBox.Checked;
			bool useWildcard = wildcardCheckBox.Checked;
			bool entireFile = wholeFileCheckBox.Checked;
			bool byRows = "Rows".Equals(searchByComboBox.SelectedItem);
			
			string findText = findTextBox.Text;

			if (findText.Length == 0)
			{
				MessageBox.Show(enterTextMessage, StringPool.Lookup(-187788217), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				findTextBox.Focus();
				return;
			}

			string replaceText = replaceTextBox.Text;

			Worksheet sheet = grid.GetActiveWorksheet();
			CellLocation focused = sheet.GetFocusedCellLocation();
			// Replacement is attempted from the focused cell. A false result shows the not-found
			// message; otherwise the grid is repainted.
			GridCell cell = sheet.Cells[focused.Row, focused.Column];
			GridCell found = null;
			if (sheet.ReplaceInGridCell(cell, findText, replaceText, matchCase, wholeWord, useWildcard, entireFile, byRows, ref found))
			{
				grid.Invalidate();
			}
			else
			{
				MessageBox.Show(cannotFindAnyMessage, StringPool.Lookup(-187788217), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				findTextBox.Focus();
			}
		}
	}
	
	/// <summary>
	/// Unlike the other handlers, this one does not read the wildcard checkbox. The worksheet
	/// returns how many replacements it made, and that count decides which message is shown.
	/// </summary>
	private void OnReplaceAllClick(object sender, System.EventArgs e)
	{
		bool matchCase = matchCaseCheckBox.Checked;
		bool wholeWord = wholeWordCheckBox.Checked;
		bool entireFile = wholeFileCheckBox.Checked;
		bool byRows = "Rows".Equals(searchByComboBox.SelectedItem);
		
		string findText = findTextBox.Text;

		if (findText.Length == 0)
		{
			MessageBox.Show(enterTextMessage, StringPool.Lookup(-187788217), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			findTextBox.Focus();
			return;
		}

		string replaceText = replaceTextBox.Text;
		
		Worksheet sheet = grid.GetActiveWorksheet();
		ArrayList replacedCells = new ArrayList();
		int count = sheet.ReplaceAll(findText, replaceText, matchCase, wholeWord, entireFile, byRows, replacedCells);
		if (count == 0)
		{
			MessageBox.Show(cannotFindAnyMessage, StringPool.Lookup(-187788217), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			findTextBox.Focus();
		}
		else
		{
			grid.Invalidate();
			string message = string.Format(replacedManyMessage, count);
			
			// A count of 1 uses the singular text. A larger count, for example 3, formats the
			// plural text as "Replaced 3 occurrences".
			if (count == 1)
			{
				message = string.Format(replacedOneMessage, count);
			}
			
			MessageBox.Show(message, StringPool.Lookup(-187788217), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
	
	/// <summary>
	/// Move the form away from the focused cell so it won't block the user from editing the worksheet.
	/// </summary>
	/// <param name="row">Focused cell's row</param>
	/// <param name="column">Focused cell's column</param>
	private void MoveAwayFromCell(int row, int column)
	{
		// Works in screen coordinates. The cell rectangle is converted from grid client
		// coordinates so it can be compared with the form's Bounds.
		System.Drawing.Rectangle cellRect = grid.GetCellRectangle(row, column);
		
		cellRect = grid.RectangleToScreen(cellRect);
		

		Rectangle formBounds = Bounds;
		
		// Nothing to do when the form does not overlap the cell.
		if (!formBounds.IntersectsWith(cellRect))
		{
			return;
		}
		
		Rectangle area = Screen.PrimaryScreen.Bounds;
		
		int screenWidth = area.Width;
		int screenHeight = area.Height;
		
		// If either side edge of the cell lies strictly inside the form's horizontal span, the
		// form moves sideways. It goes left of the cell when that stays at or right of zero;
		// otherwise right of the cell if that fits within the primary screen width; otherwise to
		// whichever side overflows less. Example: cell spanning 300 to 380, form 450 wide, screen
		// 1920 wide: the left position gives -150, the right edge gives 830, which fits, so Left
		// becomes 382.
		if (cellRect.Left < formBounds.Right && cellRect.Left > formBounds.Left || cellRect.Right < formBounds.Right && cellRect.Right > formBounds.Left)
		{
			int leftCandidate = cellRect.Left - formBounds.Width;
			int rightEdge = cellRect.Right + formBounds.Width;
			
			if (leftCandidate >= 0)
			{
				Left = leftCandidate - 2;
			}
			else if (rightEdge >= 0 && rightEdge <= screenWidth)
			{
				Left = cellRect.Right + 2;
			}
			else if (System.Math.Abs(leftCandidate) < System.Math.Abs(screenWidth - rightEdge)) 
			{
				Left = leftCandidate - 2;
			}
			else 
			{
				Left = cellRect.Right + 2;
			}
			
			// Reads the bounds again after the move. If the cell is now clear, the vertical move
			// is skipped.
			area = Bounds;
			
			if (!area.IntersectsWith(cellRect))
			{
				return;
			} 
		}
		
		// Applies the same rule vertically, using the form's bounds from before any move and the
		// primary screen height. The 2-pixel gap keeps the form just off the cell's edge.
		if (cellRect.Top < formBounds.Bottom && cellRect.Top > formBounds.Top || cellRect.Bottom < formBounds.Bottom && cellRect.Bottom > formBounds.Top)
		{
			int topCandidate = cellRect.Top - formBounds.Height;
			int bottomEdge = cellRect.Bottom + formBounds.Height;
			
			if (topCandidate >= 0)
			{
				Top = topCandidate - 2;
			}
			else if (bottomEdge >= 0 && bottomEdge <= screenHeight)
			{
				Top = cellRect.Bottom + 2;
			}
			else if (System.Math.Abs(topCandidate) < System.Math.Abs(screenHeight - bottomEdge)) 
			{
				Top = topCandidate - 2;
			}
			else 
			{
				Top = cellRect.Bottom + 2;
			}
		}
	}
}
