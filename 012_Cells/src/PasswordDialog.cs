/*
 * Password prompt for a workbook. SetDocument must supply the workbook before OK is pressed,
 * because OnOkClick checks the typed text against it. An empty box or a rejected password shows a
 * warning and returns focus to the box. An accepted password closes the dialog with OK, while
 * Cancel and Ignore close it with their own results. Message text comes from the grid's ccox
 * lookup.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Aspose.Cells.GridDesktop;
using System.Drawing;
using System.Windows.Forms;

internal sealed class PasswordDialog : Form
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridDesktop grid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IContainer components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button ignoreButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button okButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button cancelButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label messageLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label passwordLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal TextBox passwordBox;

	public PasswordDialog(GridDesktop owner)
	{
		grid = owner;
		InitializeComponent();
	}

	internal void SetDocument(Workbook document)
	{
		workbook = document;
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		// The empty check runs first, so atlq is never called with empty text.
		if (passwordBox.Text.Length == 0)
		{
			MessageBox.Show(grid.ccox(StringPool.Lookup(-187763008)), StringPool.Lookup(-187787769), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			passwordBox.Focus();
			return;
		}
		// If atlq returns false, the dialog stays open so the user can try again.
		if (!workbook.GetSettings().bsnx().atlq(passwordBox.Text))
		{
			MessageBox.Show(this, grid.ccox(StringPool.Lookup(-187762981)), StringPool.Lookup(-187787769), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			passwordBox.Focus();
		}
		else
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	private void OnIgnoreClick(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Ignore;
		Close();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The three buttons share one row at y 81, and Escape triggers Cancel because CancelButton is
	/// set.
	/// </summary>
	private void InitializeComponent()
	{
		ignoreButton = new Button();
		okButton = new Button();
		cancelButton = new Button();
		messageLabel = new Label();
		passwordLabel = new Label();
		passwordBox = new TextBox();
		SuspendLayout();
		ignoreButton.Location = new Point(26, 81);
		ignoreButton.Name = StringPool.Lookup(-187775053);
		ignoreButton.Size = new Size(75, 23);
		ignoreButton.TabIndex = 0;
		ignoreButton.Text = StringPool.Lookup(-187775103);
		ignoreButton.UseVisualStyleBackColor = true;
		ignoreButton.Click += OnIgnoreClick;
		okButton.Location = new Point(129, 81);
		okButton.Name = StringPool.Lookup(-187775087);
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 1;
		okButton.Text = StringPool.Lookup(-187775385);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += OnOkClick;
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(240, 81);
		cancelButton.Name = StringPool.Lookup(-187775378);
		cancelButton.Size = new Size(75, 23);
		cancelButton.TabIndex = 2;
		cancelButton.Text = StringPool.Lookup(-187775364);
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += OnCancelClick;
		messageLabel.AutoSize = true;
		messageLabel.Location = new Point(24, 20);
		messageLabel.Name = StringPool.Lookup(-187788079);
		messageLabel.Size = new Size(329, 12);
		messageLabel.TabIndex = 4;
		messageLabel.Text = StringPool.Lookup(-187775421);
		passwordLabel.AutoSize = true;
		passwordLabel.Location = new Point(24, 47);
		passwordLabel.Name = StringPool.Lookup(-187775482);
		passwordLabel.Size = new Size(59, 12);
		passwordLabel.TabIndex = 5;
		passwordLabel.Text = StringPool.Lookup(-187775467);
		passwordBox.Location = new Point(129, 44);
		passwordBox.Name = StringPool.Lookup(-187775259);
		passwordBox.PasswordChar = '*';
		passwordBox.Size = new Size(186, 21);
		passwordBox.TabIndex = 6;
		base.AutoScaleDimensions = new SizeF(6f, 12f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.CancelButton = cancelButton;
		base.ClientSize = new Size(356, 116);
		base.Controls.Add(passwordBox);
		base.Controls.Add(passwordLabel);
		base.Controls.Add(messageLabel);
		base.Controls.Add(cancelButton);
		base.Controls.Add(okButton);
		base.Controls.Add(ignoreButton);
		base.FormBorderStyle = FormBorderStyle.FixedSingle;
		base.Name = StringPool.Lookup(-187775254);
		base.ShowIcon = false;
		Text = StringPool.Lookup(-187775290);
		ResumeLayout(performLayout: false);
		PerformLayout();
	}
}
