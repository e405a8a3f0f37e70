/*
 * A fixed-size modal dialog that collects a source path, typed or chosen in a file dialog, plus
 * separate display text. While syncDisplayText is true, the display box mirrors the source box.
 * Typing in the display box, or preset texts that differ at load, stops the mirroring. OK closes
 * the dialog only when the source box is non-empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using GridDesktopControl = Aspose.Cells.GridDesktop.GridDesktop;
using System.Windows.Forms;

internal sealed class PathSelectForm : Form
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool syncDisplayText = true;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button cancelButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button okButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label displayLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label sourceLabel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private OpenFileDialog openFileDialog;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextBox displayTextBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextBox sourceTextBox;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button extraButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button browseButton;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridDesktopControl grid;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Container components;

	public PathSelectForm(GridDesktopControl grid)
	{
		this.grid = grid;
		// grid must be assigned first, because InitializeComponent reads the captions through it.
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		cancelButton = new Button();
		okButton = new Button();
		displayLabel = new Label();
		displayTextBox = new TextBox();
		sourceLabel = new Label();
		sourceTextBox = new TextBox();
		extraButton = new Button();
		browseButton = new Button();
		openFileDialog = new OpenFileDialog();
		base.SuspendLayout();
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(440, 168);
		cancelButton.Name = StringPool.Lookup(-187788203);
		cancelButton.Size = new Size(112, 32);
		cancelButton.TabIndex = 5;
		cancelButton.Text = grid.ccox(StringPool.Lookup(-187788251));
		okButton.Location = new Point(296, 168);
		okButton.Name = StringPool.Lookup(-187788227);
		okButton.Size = new Size(112, 32);
		okButton.TabIndex = 4;
		okButton.Text = grid.ccox(StringPool.Lookup(-187788287));
		okButton.Click += OkButton_Click;
		displayLabel.Location = new Point(24, 24);
		displayLabel.Name = StringPool.Lookup(-187788259);
		displayLabel.Size = new Size(104, 23);
		displayLabel.TabIndex = 6;
		displayLabel.Text = grid.ccox(StringPool.Lookup(-187788064));
		displayTextBox.Location = new Point(168, 24);
		displayTextBox.Name = StringPool.Lookup(-187788090);
		displayTextBox.Size = new Size(384, 21);
		displayTextBox.TabIndex = 1;
		displayTextBox.Text = string.Empty;
		displayTextBox.KeyPress += DisplayTextBox_KeyPress;
		sourceLabel.Location = new Point(24, 72);
		sourceLabel.Name = StringPool.Lookup(-187788079);
		sourceLabel.Size = new Size(104, 23);
		sourceLabel.TabIndex = 7;
		sourceLabel.Text = grid.ccox(StringPool.Lookup(-187788124));
		sourceTextBox.Location = new Point(168, 72);
		sourceTextBox.Name = StringPool.Lookup(-187788100);
		sourceTextBox.Size = new Size(384, 21);
		sourceTextBox.TabIndex = 0;
		sourceTextBox.Text = string.Empty;
		sourceTextBox.TextChanged += SourceTextBox_TextChanged;
		extraButton.Location = new Point(328, 112);
		extraButton.Name = StringPool.Lookup(-187788145);
		extraButton.Size = new Size(128, 32);
		extraButton.TabIndex = 3;
		extraButton.Text = grid.ccox(StringPool.Lookup(-187787419));
		extraButton.Visible = false;
		extraButton.Click += ExtraButton_Click;
		browseButton.Location = new Point(168, 112);
		browseButton.Name = StringPool.Lookup(-187787400);
		browseButton.Size = new Size(128, 32);
		browseButton.TabIndex = 2;
		browseButton.Text = grid.ccox(StringPool.Lookup(-187787436));
		browseButton.Click += BrowseButton_Click;
		openFileDialog.Title = grid.ccox(StringPool.Lookup(-187787479));
		base.AcceptButton = okButton;
		base.AutoScaleBaseSize = new Size(6, 14);
		base.CancelButton = cancelButton;
		base.ClientSize = new Size(570, 218);
		base.Controls.AddRange(new Control[8]
		{
			extraButton,
			browseButton,
			sourceTextBox,
			displayTextBox,
			sourceLabel,
			displayLabel,
			cancelButton,
			okButton
		});
		base.FormBorderStyle = FormBorderStyle.FixedDialog;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = StringPool.Lookup(-187787520);
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterParent;
		base.Text = grid.ccox(StringPool.Lookup(-187787492));
		base.Load += PathSelectForm_Load;
		base.ResumeLayout(false);
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		// With an empty source, a warning is shown and focus returns to the source box, so the
		// dialog stays open.
		if (sourceTextBox.Text.Length == 0)
		{
			MessageBox.Show(grid.ccox(StringPool.Lookup(-187787285)), StringPool.Lookup(-187787120), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			sourceTextBox.Focus();
		}
		else
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}
	}

	private void BrowseButton_Click(object sender, EventArgs e)
	{
		openFileDialog.Filter = StringPool.Lookup(-187787313);
		openFileDialog.RestoreDirectory = true;
		if (openFileDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		// Assigning sourceTextBox.Text below also raises TextChanged when the name differs, and
		// that handler repeats this copy while syncing.
		if (syncDisplayText)
		{
			displayTextBox.Text = openFileDialog.FileName;
		}
		sourceTextBox.Text = openFileDialog.FileName;
	}

	private void ExtraButton_Click(object sender, EventArgs e)
	{
	}

	private void SourceTextBox_TextChanged(object sender, EventArgs e)
	{
		if (syncDisplayText)
		{
			displayTextBox.Text = sourceTextBox.Text;
		}
	}

	private void DisplayTextBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		syncDisplayText = false;
	}

	private void PathSelectForm_Load(object sender, EventArgs e)
	{
		// Differing texts preset by a caller, such as a path with its own label, keep the label
		// fixed.
		if (displayTextBox.Text != sourceTextBox.Text)
		{
			syncDisplayText = false;
			return;
		}
		syncDisplayText = true;
	}
}
