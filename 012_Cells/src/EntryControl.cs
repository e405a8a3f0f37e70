/*
 * Wraps a single ComboBox that fills the control and forwards the Enter key to handlers added
 * through AddEnterPressedHandler. The text and item helpers act on the combo box directly. The box
 * is created with Sorted on, so added items land in order.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

internal sealed class EntryControl : UserControl
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EventHandler enterPressed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IContainer components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComboBox comboBox;

	public EntryControl()
	{
		InitializeComponent();
	}

	/// <summary>
	/// KeyPress reports Enter as a carriage return, and handlers get the combo box as sender along
	/// with the key event args.
	/// </summary>
	private void OnComboBoxKeyPress(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r' && this.enterPressed != null)
		{
			this.enterPressed(sender, e);
		}
	}

	public string GetEntryText()
	{
		return comboBox.Text;
	}

	/// <summary>
	/// Assigns only when the text differs, unlike SetDisplayText, which always assigns.
	/// </summary>
	public void SetEntryText(string value)
	{
		if (comboBox.Text != value)
		{
			comboBox.Text = value;
		}
	}

	public void AddEntry(string item)
	{
		comboBox.Items.Add(item);
	}

	public void SortEntries(bool assending)
	{
		// Adapter wraps Items without copying, so Sort and Reverse act on the box's own list.
		// Passing false reverses the current order rather than sorting descending.
		System.Collections.ArrayList arrayList = System.Collections.ArrayList.Adapter(comboBox.Items);
		if (assending)
		{
			arrayList.Sort();
		}
		else
		{
			arrayList.Reverse();
		}
	}

	internal void SetDisplayText(string txt)
	{
		comboBox.Text = txt;
	}

	/// <summary>
	/// If another thread swaps the delegate between the read and the exchange, the combine is
	/// redone on the newer value, so no handler is lost.
	/// </summary>
	internal void AddEnterPressedHandler(EventHandler eh)
	{
		EventHandler eventHandler = this.enterPressed;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value = (EventHandler)Delegate.Combine(eventHandler2, eh);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref this.enterPressed, value, eventHandler2);
		}
		while ((object)eventHandler != eventHandler2);
	}

	internal void RemoveEnterPressedHandler(EventHandler eh)
	{
		EventHandler eventHandler = this.enterPressed;
		EventHandler eventHandler2;
		do
		{
			eventHandler2 = eventHandler;
			EventHandler value = (EventHandler)Delegate.Remove(eventHandler2, eh);
			eventHandler = System.Threading.Interlocked.CompareExchange(ref this.enterPressed, value, eventHandler2);
		}
		while ((object)eventHandler != eventHandler2);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.comboBox = new System.Windows.Forms.ComboBox();
		this.SuspendLayout();
		this.comboBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this.comboBox.FormattingEnabled = true;
		this.comboBox.Location = new System.Drawing.Point(0, 0);
		this.comboBox.Margin = new System.Windows.Forms.Padding(0);
		this.comboBox.Name = StringPool.Lookup(-187769729);
		this.comboBox.Size = new System.Drawing.Size(124, 20);
		this.comboBox.Sorted = true;
		this.comboBox.TabIndex = 0;
		this.comboBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnComboBoxKeyPress);
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.comboBox);
		this.Margin = new System.Windows.Forms.Padding(0);
		this.Name = StringPool.Lookup(-187769777);
		this.Size = new System.Drawing.Size(124, 20);
		this.ResumeLayout(false);
	}
}
