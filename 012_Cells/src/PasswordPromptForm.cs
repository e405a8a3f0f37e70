/*
 * Asks for a password in a masked text box and reports the choice through DialogResult. OK with an
 * empty box shows a warning whose text comes from the grid's message lookup, keeps the form open
 * and returns focus to the box. Otherwise OK closes with DialogResult.OK, and Cancel closes with
 * DialogResult.Cancel. PasswordBox is internal so the caller can read the entered text after the
 * dialog closes.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

internal sealed class PasswordPromptForm : Form
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.ComponentModel.IContainer components;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TextBox PasswordBox;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Label passwordLabel;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Label promptLabel;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Button okButton;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Button cancelButton;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Aspose.Cells.GridDesktop.GridDesktop grid;

    public PasswordPromptForm(Aspose.Cells.GridDesktop.GridDesktop grid)
    {
        this.grid = grid;
        this.InitializeComponent();
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        // An empty password is refused here rather than returned, so an OK result always comes
        // with some text.
        if (this.PasswordBox.Text.Length == 0)
        {
            MessageBox.Show(this.grid.GetMessage(StringPool.Lookup(-187763008)), StringPool.Lookup(-187787120), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            this.PasswordBox.Focus();
        }
        else
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        base.DialogResult = DialogResult.Cancel;
        base.Close();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Setting CancelButton also makes the Escape key trigger the cancel handler, and the fixed
    /// border stops the user from resizing the form.
    /// </summary>
    private void InitializeComponent()
    {
        this.PasswordBox = new TextBox();
        this.passwordLabel = new Label();
        this.promptLabel = new Label();
        this.okButton = new Button();
        this.cancelButton = new Button();
        base.SuspendLayout();
        this.PasswordBox.Location = new System.Drawing.Point(0x79, 0x26);
        this.PasswordBox.Name = StringPool.Lookup(-187775273);
        this.PasswordBox.PasswordChar = '*';
        this.PasswordBox.Size = new Size(0xb9, 0x15);
        this.PasswordBox.TabIndex = 0;
        this.passwordLabel.AutoSize = true;
        this.passwordLabel.Location = new System.Drawing.Point(0x22, 0x29);
        this.passwordLabel.Name = StringPool.Lookup(-187788259);
        this.passwordLabel.Size = new Size(0x3b, 12);
        this.passwordLabel.TabIndex = 1;
        this.passwordLabel.Text = StringPool.Lookup(-187775467);
        this.promptLabel.AutoSize = true;
        this.promptLabel.Location = new System.Drawing.Point(0x22, 9);
        this.promptLabel.Name = StringPool.Lookup(-187788079);
        this.promptLabel.Size = new Size(0x89, 12);
        this.promptLabel.TabIndex = 1;
        this.promptLabel.Text = StringPool.Lookup(-187775271);
        this.okButton.Location = new System.Drawing.Point(0x79, 0x45);
        this.okButton.Name = StringPool.Lookup(-187775053);
        this.okButton.Size = new Size(0x4b, 0x17);
        this.okButton.TabIndex = 2;
        this.okButton.Text = StringPool.Lookup(-187775385);
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.OkButton_Click);
        this.cancelButton.Location = new System.Drawing.Point(0xe7, 0x45);
        this.cancelButton.Name = StringPool.Lookup(-187775087);
        this.cancelButton.Size = new Size(0x4b, 0x17);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = StringPool.Lookup(-187775364);
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
        base.AutoScaleDimensions = new SizeF(6f, 12f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.CancelButton = this.cancelButton;
        base.ClientSize = new Size(0x156, 0x68);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.promptLabel);
        base.Controls.Add(this.passwordLabel);
        base.Controls.Add(this.PasswordBox);
        base.FormBorderStyle = FormBorderStyle.FixedSingle;
        base.Name = StringPool.Lookup(-187775300);
        base.ShowIcon = false;
        this.Text = StringPool.Lookup(-187775290);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
