/*
 * A user control around one docked multiline TextBox that raises its own height to fit the text
 * when no scroll bars are shown, and passes edits on to a single content-changed delegate. The
 * resize handler is attached to TextChanged and kept in a list, so SetScrollBars can remove it
 * when scroll bars turn on and add it back when they turn off. Key-up raises the delegate for text
 * that does not start with "row:". Leaving the box raises it only for text that does, so each kind
 * of content fires at its own moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

internal sealed class AutoSizeTextBox : UserControl
{
    /// <summary>
    /// Height used when the text fits within the box width; AttachHandlers sets it from the inner
    /// box's designer height of 25.
    /// </summary>
    private int baseHeight;
    private int textWidth;
    private int measureWidth;
    private System.EventHandler contentChanged;

    private IContainer components;
    private System.Windows.Forms.TextBox textBox;
    /// <summary>
    /// Delegates currently attached to TextChanged; holding them lets DetachResizeHandlers remove
    /// exactly those and lets SetScrollBars avoid attaching a second copy.
    /// </summary>
    private List<System.EventHandler> resizeHandlers = new List<System.EventHandler>();

    public AutoSizeTextBox()
    {
        InitializeComponent();
        AttachHandlers();
    }
    internal System.Windows.Forms.Control GetEditorControl()
    {
        return textBox;
    }
    internal void SetScrollBars(ScrollBars scrollBars)
    {
        textBox.ScrollBars = scrollBars;
        // Auto-height runs only without scroll bars; with them the box scrolls instead of growing.
        if (scrollBars == ScrollBars.None)
        {
            if (resizeHandlers.Count == 0) AttachResizeHandler();
        }
        else DetachResizeHandlers();
        // Horizontal scrolling needs word wrap off, otherwise lines wrap and the horizontal bar
        // has nothing to scroll.
        if (scrollBars == ScrollBars.Horizontal || scrollBars == ScrollBars.Both)
            textBox.WordWrap = false;
        else textBox.WordWrap = true;
    }
    internal ScrollBars GetScrollBars()
    {
        return textBox.ScrollBars;
    }
    private void AttachHandlers()
    {
        textBox.KeyDown += new KeyEventHandler(TextBoxKey);
        textBox.KeyUp += new KeyEventHandler(TextBoxKey);
        textBox.KeyUp += new KeyEventHandler(TextBoxKeyUp);
        // The designer sets no scroll bars, so a new control starts with the resize handler
        // attached.
        if (textBox.ScrollBars == ScrollBars.None) AttachResizeHandler();
        SetBaseHeight(textBox.Height);
        textBox.Leave += new System.EventHandler(TextBoxLeave);
    }
    internal void SetBaseHeight(int height)
    {
        baseHeight = height;
    }
    private void DetachResizeHandlers()
    {
        EventHandler handler = null;
        foreach (EventHandler registered in resizeHandlers)
        {
            handler = registered;
            textBox.TextChanged -= handler;
        }
        resizeHandlers.Clear();
    }
    private void AttachResizeHandler()
    {
        System.EventHandler handler = new EventHandler(ResizeToText);
        textBox.TextChanged += handler;
        resizeHandlers.Add(handler);
    }
    /// <summary>
    /// Height grows 20 pixels for each whole multiple of the box width that the measured text width
    /// reaches. E.g. box width 100 and text 250 wide: 250 / 100 = 2 by integer division, so Height
    /// = 2 * 20 + 25 = 65, while text 150 wide gives 45 and text within 100 gives baseHeight.
    /// </summary>
    private void ResizeToText(object sender, EventArgs e)
    {
        this.textWidth = textBox.Width;
        SizeF textSize;
        using (Graphics graphics = this.CreateGraphics())
            textSize = graphics.MeasureString(textBox.Text, textBox.Font, this.measureWidth);
        int width = Convert.ToInt32(textSize.Width);
        if (width > this.textWidth)
            this.Height = width / this.textWidth * 20 + baseHeight;
        else
            this.Height = baseHeight;
    }
    private void TextBoxKey(object eventSender, System.Windows.Forms.KeyEventArgs e)
    {

    }
    internal void AddContentChangedHandler(System.EventHandler handler)
    {
        // Lock-free add: combine with the value last read and store it only if the field still
        // holds that value. If another thread changed it meanwhile, CompareExchange returns the
        // newer value and the loop retries with it, so no handler is lost.
        EventHandler expected;
        EventHandler current = this.contentChanged;
        do
        {
            expected = current;
            EventHandler combined = (EventHandler)System.Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.contentChanged, combined, expected);
        } while ((object)current != (object)expected);
    }
    internal void RemoveContentChangedHandler(System.EventHandler handler)
    {
        // Same retry loop as AddContentChangedHandler, removing instead of combining; removing a
        // handler that is not present leaves the field unchanged.
        EventHandler expected;
        EventHandler current = this.contentChanged;
        do
        {
            expected = current;
            EventHandler remaining = (EventHandler)System.Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.contentChanged, remaining, expected);
        } while ((object)current != (object)expected);
    }
    private void TextBoxKeyUp(object eventSender, KeyEventArgs e)
    {
        if (this.GetText().StartsWith("row:") == false && this.contentChanged != null)
        {
            this.contentChanged(eventSender, e);
        }
    }
    private void TextBoxLeave(object eventSender, EventArgs e)
    {
        if (this.GetText().StartsWith("row:") == true && this.contentChanged != null)
        {
            this.contentChanged(eventSender, e);
        }
    }
    public string GetText()
    {
        return this.textBox.Text;
    }
    public void SetText(string text)
    {
        // Skipping identical text keeps TextChanged, and so the resize, from firing without a
        // change.
        if (this.textBox.Text != text)
            this.textBox.Text = text;
    }
    internal int GetSelectionStart()
    {
        return textBox.SelectionStart;
    }
    internal void ScheduleLayout(int position)
    {
        // BeginInvoke queues the caret move to run later on the control's thread, after the
        // current event finishes; the control's handle must already exist.
        this.BeginInvoke(new MethodInvoker(delegate { this.textBox.SelectionStart = position; }));
    }
    internal TextBox GetTextBox()
    {
        return this.textBox;
    }
    /// <summary>
    /// The inner TextBox is a child control, so base.Dispose disposes it along with this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Docking the inner box to fill this control means setting Height in ResizeToText resizes the
    /// text box too; both start at 745 by 25.
    /// </summary>
    private void InitializeComponent()
    {
        this.textBox = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.textBox.Location = new System.Drawing.Point(0, 0);
        this.textBox.Margin = new System.Windows.Forms.Padding(0);
        this.textBox.Multiline = true;
        this.textBox.Name = "txtv";
        this.textBox.Size = new System.Drawing.Size(745, 25);
        this.textBox.TabIndex = 0;
        this.textBox.WordWrap = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.textBox);
        this.Margin = new System.Windows.Forms.Padding(0);
        this.Name = "UserControl4";
        this.Size = new System.Drawing.Size(745, 25);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
