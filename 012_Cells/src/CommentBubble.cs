/*
 * Shows a worksheet cell comment as a floating panel: a yellow note area placed 20 pixels to the
 * right, with an arrow drawn to its left. The note is shown as HTML in a WebBrowser, and a hidden
 * RichTextBox is used for editing. Once the browser document has loaded, a click on it opens the
 * editor and installs a one-item context menu that opens a FontPickerForm for the selected text.
 * When the editor is hidden, its RTF is converted through HtmlRenderer and written back to the
 * GridComment. Pressing Esc first stores the plain text and then hides the editor.
 */
using System;
using System.Windows.Forms;
using Aspose.Cells.GridDesktop.Data;
using System.Drawing;

internal sealed class CommentBubble : Panel
{
    private GridComment comment;
    private bool editing;
    private Panel notePanel;
    private RichTextBox noteEditor;
    private WebBrowser noteBrowser;
    private Aspose.Cells.GridDesktop.GridDesktop grid;
    private bool formatDialogShown;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Point arrowEnd = new Point(0, 20);

    internal CommentBubble(Aspose.Cells.GridDesktop.GridDesktop grid)
    {
        this.grid = grid;
        this.BackColor = Color.Transparent;
        this.BorderStyle = BorderStyle.None;
        this.Size = new Size(160, 120);

        // The note panel starts at x = 20, which leaves a strip on the left where OnPaint draws
        // the arrow into the transparent area.
        notePanel = new Panel();
        notePanel.Left = 20;
        notePanel.Top = 0;
        notePanel.Width = 140;
        notePanel.Height = 120;
        notePanel.BackColor = Color.LightGoldenrodYellow;
        notePanel.BorderStyle = BorderStyle.FixedSingle;
        this.Controls.Add(notePanel);

        noteEditor = new RichTextBox();
        noteEditor.BorderStyle = BorderStyle.None;
        noteEditor.WordWrap = true;
        noteEditor.Multiline = true;
        noteEditor.Dock = DockStyle.Fill;
        noteEditor.Font = new Font(StringPool.Lookup(-187699756), 9f);
        noteEditor.BackColor = Color.LightGoldenrodYellow;
        // These handlers connect the editor to the comment; the VisibleChanged handler saves the
        // note whenever the editor is hidden.
        noteEditor.LostFocus += new EventHandler(OnEditorLostFocus);
        noteEditor.VisibleChanged += new EventHandler(OnEditorVisibleChanged);
        noteEditor.KeyPress += new KeyPressEventHandler(OnEditorKeyPress);
        noteEditor.Enter += new EventHandler(OnEditorEnter);
        noteEditor.Visible = false;
        notePanel.Controls.Add(noteEditor);

        noteBrowser = new WebBrowser();
        noteBrowser.Location = new Point(1, 1);
        noteBrowser.MinimumSize = new Size(20, 20);
        noteBrowser.Name = StringPool.Lookup(-187786785);
        noteBrowser.Size = new Size(100, 100);
        noteBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);
        notePanel.Controls.Add(noteBrowser);

        this.Visible = false;
        // User painting with double buffering lets OnPaint draw the arrow without flicker.
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.DoubleBuffer, true);
    }

    public GridComment GetComment()
    {
        return this.comment;
    }

    public void SetComment(GridComment value)
    {
        GridComment previous = comment;
        comment = value;
        if (comment != null)
        {
            // The browser is resized and reloaded only when a different comment object is
            // assigned; assigning the same one again, or null, leaves the current size and content
            // as they are.
            if (!object.ReferenceEquals(previous, value))
            {
                // The outer width is 20 pixels wider than the note so the arrow strip beside
                // notePanel stays visible.
                this.Width = comment.Width + 20;
                this.Height = comment.Height;
                notePanel.Width = comment.Width;
                notePanel.Height = comment.Height;
                noteBrowser.Width = comment.Width;
                noteBrowser.Height = comment.Height;
                noteBrowser.ScrollBarsEnabled = false;
                noteBrowser.DocumentText = StringPool.Lookup(-187721598);
                // OpenNew(true) replaces the document, so the following Write produces a document
                // that contains only the comment's HTML.
                noteBrowser.Document.OpenNew(true);
                string html = comment.HtmlNote.Replace(StringPool.Lookup(-187786839), StringPool.Lookup(-187786824));
                noteBrowser.Document.Write(html);
                noteBrowser.Refresh();
            }
        }
    }

    internal string GetVisibilityText()
    {
        if (notePanel != null)
        {
            // Returns "True" or "False" as text from bool.ToString.
            return notePanel.Visible.ToString();
        }
        return StringPool.Lookup(-187786860);
    }

    public bool IsEditing()
    {
        return this.editing;
    }

    public void SetEditing(bool value)
    {
        editing = value;
    }

    public void ActivateEditor()
    {
        // Only the plain Text is loaded here; the click path in OnDocumentClick can instead render
        // the HTML note with its formatting.
        noteEditor.Text = comment.Text;
        noteEditor.Visible = true;
        noteEditor.Focus();
    }

    public void HideEditor()
    {
        this.noteEditor.Visible = false;
    }

    public bool IsEditorVisible()
    {
        return this.noteEditor.Visible;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing notePanel also disposes the editor and the browser, because they are its
            // child controls.
            notePanel.Dispose();
        }
        base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Graphics g = e.Graphics;
        Pen p = new Pen(Color.Black, 1);
        // The arrow runs from the note panel's top-left corner (20, 0) to arrowEnd (0, 20), so its
        // head lies on the left edge.
        DrawArrow(g, p, this.notePanel.Left, this.notePanel.Top, arrowEnd.X, arrowEnd.Y);
        p.Dispose();
    }

    private void DrawArrow(Graphics g, Pen p, int startX, int startY, int endX, int endY)
    {
        Point st = new Point(startX, startY), end = new Point(endX, endY);
        g.DrawLine(p, st, end);
        DrawArrowHead(g, p, startX, startY, endX, endY);
    }

    /// <summary>
    /// Draws two 10-pixel barbs at the end point, each 25 degrees (5π/36) to one side of the
    /// reversed line direction. For the default arrow, tX = -20 and tY = 20, so the Acos branch
    /// gives an angle of 3π/4. The barb angles are then 110° and 160°, which give offsets truncated
    /// to (3, -9) and (9, -3). The barbs therefore end at (3, 11) and (9, 17).
    /// </summary>
    private void DrawArrowHead(Graphics g, Pen p, int startX, int startY, int endX, int endY)
    {
        Point st = new Point(startX, startY), end = new Point(endX, endY);
        int tX, tY;
        double angle, dLength, lineAngle = 3.14159, endangle1;
        int arrow = 10;

        tY = end.Y - st.Y;
        tX = (end.X - st.X);
        dLength = Math.Sqrt(tY * tY + tX * tX);

        if (tX > 0)
        {
            angle = Math.Asin((double)tY / dLength);
        }
        else
        {
            angle = Math.Acos((double)tX / dLength);
        }

        // For vectors that point up and left, Acos alone gives the mirrored angle, so the angle is
        // reflected to 2π minus the angle to land in the correct quadrant.
        if (tX < 0 && tY < 0)
        {
            angle = 2 * lineAngle - angle;
        }

        endangle1 = 5 * lineAngle / 36;

        double endX12 = angle - endangle1, endX22 = angle + endangle1;
        double acostemp = Math.Cos((endX12)) * arrow;
        double asintemp = Math.Sin((endX12)) * arrow;
        int sListX, sListY;
        // The cast truncates toward zero, and the sign is flipped so the barb points back along
        // the line from the end point.
        sListX = (int)acostemp;
        sListY = (int)asintemp;
        sListX *= -1;
        sListY *= -1;
        Point asp = new Point(end.X + sListX, end.Y + sListY);
        g.DrawLine(p, end, asp);

        double acostemp2 = Math.Cos((endX22)) * arrow,
            asintemp2 = Math.Sin((endX22)) * arrow;
        int asListX, asListY;
        asListX = (int)acostemp2;
        asListY = (int)asintemp2;
        asListX *= -1;
        asListY *= -1;
        Point asp2 = new Point(end.X + asListX, end.Y + asListY);

        g.DrawLine(p, end, asp2);
    }

    private void OnDocumentClick(object sender, EventArgs e)
    {
        // A comment without an HTML note is edited as plain text; otherwise FontPickerForm renders
        // the formatted note into the editor.
        if (string.IsNullOrEmpty(comment.HtmlNote))
        {
            noteEditor.Text = comment.Text;
        }
        else
        {
            FontPickerForm.RenderComment(noteEditor, comment);
        }
        noteEditor.Visible = true;
        noteEditor.Focus();
        noteEditor.AutoWordSelection = false;
        // A fresh menu replaces the editor's current one on every click, and the replaced menu is
        // disposed after it has been detached.
        ContextMenuStrip oldMenu = noteEditor.ContextMenuStrip;
        ContextMenuStrip tempMenu = new ContextMenuStrip();
        ToolStripMenuItem applyItem = new ToolStripMenuItem(grid.GetLocalizedText("r.copyToolStripMenuItem.Text"));
        applyItem.Click += OnFormatClick;
        tempMenu.Items.Add(applyItem);
        noteEditor.ContextMenuStrip = tempMenu;
        if (oldMenu != null) oldMenu.Dispose();
    }

    private void OnFormatClick(object sender, EventArgs e)
    {
        formatDialogShown = true;
        FontPickerForm commentCNF = new FontPickerForm(grid);
        // The selection is read before the modal dialog opens, so the style is applied to the
        // range that was selected when the menu item was clicked.
        int s = noteEditor.SelectionStart; int l = noteEditor.SelectionLength;
        if (DialogResult.OK == commentCNF.ShowDialog(this))
        {
            commentCNF.ApplySelectionStyle(noteEditor, s, l, comment);
        }
        commentCNF.Dispose();
    }

    private void OnEditorLostFocus(object sender, EventArgs e)
    {
    }

    private void OnEditorVisibleChanged(object sender, EventArgs e)
    {
        if (noteEditor.Visible == false && comment != null)
        {
            // The editor's RTF is parsed and rendered to text, and trailing whitespace is trimmed
            // before the result is stored with SetNote.
            HtmlRenderer rtf2Txt = new HtmlRenderer(ProgramLoader.BuildFromString(noteEditor.Rtf));
            string s = rtf2Txt.RenderToString();
            s = s.TrimEnd();
            comment.SetNote(s, true, true);
        }
    }

    private void OnEditorKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // Press Esc to close the comment.
        if (e.KeyChar == 27)
        {
            // The plain text is stored first; hiding the editor on the next line raises
            // OnEditorVisibleChanged, which then stores the rendered version from the RTF.
            comment.SetNote(noteEditor.Text, true, false);
            noteEditor.Visible = false;
            this.Invalidate();
        }
    }

    private void OnEditorEnter(object sender, EventArgs e)
    {
    }

    private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        // The click handler can only be attached once the HTML document exists, which is why it is
        // hooked here instead of in the constructor.
        this.noteBrowser.Document.Click += new HtmlElementEventHandler(this.OnDocumentClick);
    }

    internal void SetReadOnly(bool i)
    {
        this.noteEditor.ReadOnly = i;
    }

    internal RichTextBox GetEditor()
    {
        return this.noteEditor;
    }
}
