/*
 * Windows Forms dialog for choosing a font family, style, size, underline, strikeout and colour,
 * with a sample label that previews the result, plus static helpers that render a comment note
 * into a RichTextBox. Each list, size-text, check-box and colour change ends in ChangeFont, which
 * rebuilds m_font, m_style, FontSize and PreviewColor from the controls and applies them to
 * labelsample. Callers then read the sample's font and colour through ApplySelectionStyle or
 * BuildStyleString. RenderComment splits the note into pieces, each a style prefix plus text, and
 * parses the prefix with ReadStylePart, CreateFont and CreateColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Aspose.Cells.GridDesktop.Data;

internal sealed class FontPickerForm : System.Windows.Forms.Form
{
	internal FontFamily m_font;
	internal float FontSize;
	private FontStyle m_style;
	private Aspose.Cells.GridDesktop.GridDesktop GridDesktop1;
	/// <summary>
	/// Set only when the colour dialog returns OK.
	/// </summary>
	internal bool Modified;
	/// <summary>
	/// Mirrors listBoxstyle.SelectedIndex, so it is -1 when no style is selected.
	/// </summary>
	internal int StyleIndex;
	/// <summary>
	/// 1 for checked, 0 for unchecked and -1 for the indeterminate state of the three-state
	/// checkBox1.
	/// </summary>
	internal int UnderlineState;
	/// <summary>
	/// Same encoding as UnderlineState, taken from checkBox2.
	/// </summary>
	internal int StrikeoutState;
	internal bool HasChanges;
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Overwritten from labelcolor.BackColor on every ChangeFont call.
	/// </summary>
	internal Color PreviewColor = Color.Black;

	public FontPickerForm(Aspose.Cells.GridDesktop.GridDesktop a)
	{
		// The grid must be assigned before InitializeComponent, which reads every localized
		// caption through it.
		GridDesktop1 = a;
		InitializeComponent();
		InitializeDialog();
	}


	/// <summary>
	/// Selecting items here raises the list handlers, and filling the size box raises
	/// textBoxsize_TextChanged, so ChangeFont already runs before the fields below are set
	/// directly.
	/// </summary>
	private void InitializeDialog()
	{
		listBoxfont.Items.Clear();
		FontFamily[] families = FontFamily.Families;
		int i = 0;
		int length = families.Length;
		for (i = 0; i < length; i++)
		{
			listBoxfont.Items.Add(families[i].Name);
		}

		listBoxfont.SelectedIndex = 0;
		Family.Text = families[0].Name;
		listBoxstyle.SelectedIndex = 0;
		textBoxstyle.Text = listBoxstyle.SelectedItem.ToString();
		listBoxSizes.SelectedIndex = 2;
		textBoxsize.Text = listBoxSizes.SelectedItem.ToString();
		m_font = families[0];
		// Parses the same third size entry that was just shown in textBoxsize, keeping FontSize
		// consistent with the box.
		FontSize = System.Convert.ToSingle(listBoxSizes.Items[2].ToString());
		m_style = System.Drawing.FontStyle.Regular;
	}


	private void listBoxColors_Click(object sender, EventArgs e)
	{
		// Only an OK result changes the swatch; ChangeFont still runs afterwards either way.
		if (ColorDlg.ShowDialog(labelcolor).Equals(DialogResult.OK))
		{
			labelcolor.BackColor = ColorDlg.Color;
			Modified = true;
		}

		ChangeFont();
	}

	private void textBoxsize_TextChanged(object sender, EventArgs e)
	{
		ChangeFont();
	}


	private void listBoxfont_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Clearing the selection blanks the family text without calling ChangeFont, so the sample
		// keeps its last font.
		if (listBoxfont.SelectedIndex != -1)
		{
			Family.Text = listBoxfont.Items[listBoxfont.SelectedIndex].ToString();
			ChangeFont();
		}
		else
		{
			Family.Text = string.Empty;
		}
	}


	private void listBoxstyle_SelectedIndexChanged(object sender, EventArgs e)
	{
		StyleIndex = listBoxstyle.SelectedIndex;
		if (listBoxstyle.SelectedIndex != -1)
		{
			textBoxstyle.Text = listBoxstyle.Items[listBoxstyle.SelectedIndex].ToString();
			ChangeFont();
		}
		else
		{
			textBoxstyle.Text = string.Empty;
		}
	}

	private void listBoxSizes_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Does not call ChangeFont itself: writing textBoxsize.Text raises TextChanged, whose
		// handler does.
		if (listBoxSizes.SelectedIndex != -1)
		{
			textBoxsize.Text = listBoxSizes.Items[listBoxSizes.SelectedIndex].ToString();
		}
		else
		{
			textBoxsize.Text = string.Empty;
		}
	}

	/// <summary>
	/// Wired to Click rather than CheckStateChanged; with ThreeState the box cycles through three
	/// states.
	/// </summary>
	private void checkBox1_CheckStateChanged(object sender, EventArgs e)
	{
		if (checkBox1.CheckState == CheckState.Checked)
		{
			UnderlineState = 1;
		}
		else if (checkBox1.CheckState == CheckState.Unchecked)
		{
			UnderlineState = 0;
		}
		else
		{
			UnderlineState = -1;
		}
		ChangeFont();
	}
	private void checkBox2_CheckStateChanged(object sender, EventArgs e)
	{
		if (checkBox2.CheckState == CheckState.Checked)
		{
			StrikeoutState = 1;

		}
		else if (checkBox2.CheckState == CheckState.Unchecked)
		{
			StrikeoutState = 0;
		}
		else
		{
			StrikeoutState = -1;
		}
		ChangeFont();
	}


	private void ChangeFont()
	{
		int selectedIndex = listBoxfont.SelectedIndex;
		if (selectedIndex == -1)
		{
			m_font = null;
		}
		else
		{
			// Indexes FontFamily.Families by the list position, which relies on the list having
			// been filled from that array in the same order.
			m_font = FontFamily.Families[selectedIndex];
		}

		selectedIndex = listBoxstyle.SelectedIndex;
		// Index 0, 1 and 2 give Regular, Italic and Bold; 3 and also -1 (no selection) fall to the
		// last branch and give Bold plus Italic.
		if (selectedIndex == 0)
		{
			m_style = FontStyle.Regular;
		}
		else if (selectedIndex == 1)
		{
			m_style = FontStyle.Italic;
		}
		else if (selectedIndex == 2)
		{
			m_style = FontStyle.Bold;
		}
		else
		{
			m_style = FontStyle.Bold | FontStyle.Italic;
		}
		// If the family lacks the chosen style, the code falls back to italic, or to regular when italic is missing too.
		if (m_font != null && !m_font.IsStyleAvailable(m_style))
		{
			m_style = m_font.IsStyleAvailable(FontStyle.Italic) ? FontStyle.Italic : FontStyle.Regular;
		}
		// Only the fully checked state adds underline or strikeout; the indeterminate state leaves
		// them off.
		if (checkBox1.CheckState == CheckState.Checked)
		{
			m_style |= FontStyle.Underline;
		}
		if (checkBox2.CheckState == CheckState.Checked)
		{
			m_style |= FontStyle.Strikeout;
		}
		try
		{
			// Text such as "12" gives 12, while empty or non-numeric text makes Convert.ToSingle
			// throw, so FontSize becomes -1 and the sample is hidden.
			FontSize = Convert.ToSingle(textBoxsize.Text);
			labelsample.Visible = true;
		}
		catch (Exception)
		{
			FontSize = -1;
			labelsample.Visible = false;
		}
		PreviewColor = labelcolor.BackColor;
		// Without a family or a positive size, the sample keeps its previous font, but its colour
		// is still updated below.
		if (m_font != null && FontSize > 0)
		{
			labelsample.Font = new Font(this.m_font, this.FontSize, this.m_style);
		}
		this.labelsample.ForeColor = this.PreviewColor;
	}

	private void FormRichTextBox_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Attached to buttonOK.Click in InitializeComponent; the Cancel button closes through its own
	/// DialogResult property instead.
	/// </summary>
	private void buttonCancel_Click(object sender, EventArgs e)
	{
		this.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.Close();
	}

	internal void ApplySelectionStyle(RichTextBox input, int effectsIndex, int n, GridComment Comment)
	{
		// Selects n characters starting at effectsIndex and gives them the sample's font and
		// PreviewColor.
		input.SelectionStart = effectsIndex;
		input.SelectionLength = n;
		input.SelectionFont = labelsample.Font;
		input.SelectionColor = this.PreviewColor;
	}
	internal string BuildStyleString()
	{
		float tsize;
		StringBuilder sb = new StringBuilder();
		// Reads the font back from labelsample, so the string reflects the last font ChangeFont
		// managed to apply.
		Font font = labelsample.Font;
		if (font.Bold)
		{
			sb.Append(StringPool.Lookup(-187745982));
		}

		if (font.Italic)
		{
			sb.Append(StringPool.Lookup(-187746011));
		}

		// Underline together with strikeout appends the strikeout fragment after the underline
		// one, underline alone ends with ';', and strikeout alone appends only the strikeout
		// fragment.
		if (font.Underline || font.Strikeout)
		{
			sb.Append(StringPool.Lookup(-187745985));
			if (font.Underline)
			{
				sb.Append(StringPool.Lookup(-187746028));
				if (font.Strikeout)
				{
					sb.Append(StringPool.Lookup(-187745817));
				}
				else
				{
					sb.Append(';');
				}
			}
			else
			{
				if (font.Strikeout)
				{
					sb.Append(StringPool.Lookup(-187745817));
				}
			}
		}
		sb.Append(StringPool.Lookup(-187745806) + font.Name + StringPool.Lookup(-187745842));
		// Uses SizeInPoints, so the written size is in points whatever unit the font was created
		// with.
		sb.Append(StringPool.Lookup(-187745834) + ((tsize = font.SizeInPoints)).ToString() + StringPool.Lookup(-187745888));
		byte b;
		// Each of R, G and B is formatted with the same pooled format string, in that order.
		sb.Append(StringPool.Lookup(-187745878) + (b = this.PreviewColor.R).ToString(StringPool.Lookup(-187745861)) + (b = this.PreviewColor.G).ToString(StringPool.Lookup(-187745861)) + (b = this.PreviewColor.B).ToString(StringPool.Lookup(-187745861)) + StringPool.Lookup(-187745842));
		return sb.ToString();
	}


	private static Font CreateFont(string htmlFont)
	{
		string fontFamily = ReadStylePart(htmlFont, StringPool.Lookup(-187768913));
		string sizePart = ReadStylePart(htmlFont, StringPool.Lookup(-187768904));
		// Drops the last two characters before parsing; a six-character size part keeps its first
		// four. A missing part leaves sizePart null, and Substring then throws.
		float fontSize = Convert.ToSingle(sizePart.Substring(0, sizePart.Length - 2));
		ReadStylePart(htmlFont, StringPool.Lookup(-187768949));
		// IndexOf > 0 ignores a match at position 0, so a flag counts only when it appears after
		// the start of the prefix.
		bool fontBold = htmlFont.IndexOf(StringPool.Lookup(-187747496)) > 0;
		bool fnotItalicVar = htmlFont.IndexOf(StringPool.Lookup(-187747539)) > 0;
		bool fnotUnderlineVar = htmlFont.IndexOf(StringPool.Lookup(-187747536)) > 0;
		bool fnotStrikeoutVar = htmlFont.IndexOf(StringPool.Lookup(-187768930)) > 0;

		FontStyle fontStyle = FontStyle.Regular;
		if (fontBold)
		{
			fontStyle |= FontStyle.Bold;
		}
		if (fnotItalicVar)
		{
			fontStyle |= FontStyle.Italic;
		}
		if (fnotUnderlineVar)
		{
			fontStyle |= FontStyle.Underline;
		}
		if (fnotStrikeoutVar)
		{
			fontStyle |= FontStyle.Strikeout;
		}

		return new Font(fontFamily, fontSize, fontStyle);
	}

	private static Color CreateColor(string htmlFont)
	{
		string color = htmlFont;

		// A missing colour part passes null to ColorTranslator.FromHtml.
		return ColorTranslator.FromHtml(ReadStylePart(color, StringPool.Lookup(-187768949)));
	}

	/// <summary>  
	/// Read the a CSS style node and extract the desired part.  
	/// </summary>  
	/// <param name="style">CSS style node.</param>  
	/// <param name="stylePart">Desired CSS style part.</param>  
	/// <returns>Returns the CSS style part, or null if it is not present.</returns>  
	private static string ReadStylePart(string style, string stylePart)
	{
		int startIndex = style.IndexOf(stylePart);
		if (startIndex == -1)
		{
			return null;
		}

		// For style "a:1;" and part "a:", the separator is at 3, so the length is 3 - 0 - 2 = 1
		// and the value is "1"; with no separator the end is -1, the length goes negative and
		// Substring throws.
		int endIndex = FindEndOfStylePart(style, ';', startIndex + stylePart.Length) - startIndex - stylePart.Length;
		return style.Substring(startIndex + stylePart.Length, endIndex).Trim();
	}

	/// <summary>  
	/// Finds the end of a stylepart. This is used to locate where the  
	/// style part ends.  
	/// </summary>  
	/// <param name="text">String with the stylepart.</param>  
	/// <param name="separator">the part separator</param>  
	/// <param name="startIndex">Where in the "text" string to search 
	/// for the separator</param>  
	/// <returns>Returns an int that indicates where the stylepart ends, or -1.</returns>  
	private static int FindEndOfStylePart(string text, char separator, 
		int startIndex)
	{
		for (int i = startIndex; i < text.Length; i++)
		{
			if (text[i] == separator)
			{
				return i;
			}
		}

		return -1;
	}

	protected override void Dispose(bool disposing)
	{

		// Disposes the designer container only on explicit disposal, not from the finalizer path.
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region
	/// <summary>
	/// Captions come from GridDesktop1.GetLocalizedString, so the grid must be set first;
	/// buttonOK.Click is wired to buttonCancel_Click, and both check boxes raise their state
	/// handlers on Click.
	/// </summary>
	private void InitializeComponent()
	{
		this.buttonCancel = new System.Windows.Forms.Button();
		this.tableLayoutPanel1 = new System.Windows.Forms.GroupBox();
		this.labelsample = new System.Windows.Forms.Label();
		this.labelcolor = new System.Windows.Forms.Label();
		this.color = new System.Windows.Forms.Label();
		this.checkBox2 = new System.Windows.Forms.CheckBox();
		this.checkBox1 = new System.Windows.Forms.CheckBox();
		this.listBoxSizes = new System.Windows.Forms.ListBox();
		this.listBoxstyle = new System.Windows.Forms.ListBox();
		this.listBoxfont = new System.Windows.Forms.ListBox();
		this.textBoxsize = new System.Windows.Forms.TextBox();
		this.textBoxstyle = new System.Windows.Forms.TextBox();
		this.labelsize = new System.Windows.Forms.Label();
		this.labelstyle = new System.Windows.Forms.Label();
		this.Family = new System.Windows.Forms.TextBox();
		this.buttonOK = new System.Windows.Forms.Button();
		this.labelfont = new System.Windows.Forms.Label();
		this.ColorDlg = new System.Windows.Forms.ColorDialog();
		this.tableLayoutPanel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// buttonCancel
		// 
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Location = new System.Drawing.Point(302, 313);
		this.buttonCancel.Name = StringPool.Lookup(-187788203);
		this.buttonCancel.Size = new System.Drawing.Size(80, 24);
		this.buttonCancel.TabIndex = 21;
		this.buttonCancel.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187788251));
		// 
		// tableLayoutPanel1
		// 
		this.tableLayoutPanel1.Controls.Add(this.labelsample);
		this.tableLayoutPanel1.Location = new System.Drawing.Point(180, 174);
		this.tableLayoutPanel1.Name = StringPool.Lookup(-187769237);
		this.tableLayoutPanel1.Size = new System.Drawing.Size(208, 104);
		this.tableLayoutPanel1.TabIndex = 32;
		this.tableLayoutPanel1.TabStop = false;
		this.tableLayoutPanel1.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764536));
		// 
		// labelsample
		// 
		this.labelsample.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.labelsample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.labelsample.Location = new System.Drawing.Point(8, 53);
		this.labelsample.Name = StringPool.Lookup(-187769221);
		this.labelsample.Size = new System.Drawing.Size(192, 43);
		this.labelsample.TabIndex = 0;
		this.labelsample.Text = StringPool.Lookup(-187769266);
		this.labelsample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// labelcolor
		// 
		this.labelcolor.BackColor = System.Drawing.SystemColors.ControlText;
		this.labelcolor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.labelcolor.Location = new System.Drawing.Point(76, 230);
		this.labelcolor.Name = StringPool.Lookup(-187769255);
		this.labelcolor.Size = new System.Drawing.Size(24, 18);
		this.labelcolor.TabIndex = 31;
		this.labelcolor.Click += new System.EventHandler(this.listBoxColors_Click);
		// 
		// color
		// 
		this.color.Location = new System.Drawing.Point(12, 230);
		this.color.Name = StringPool.Lookup(-187769302);
		this.color.Size = new System.Drawing.Size(64, 16);
		this.color.TabIndex = 30;
		this.color.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764680));
		// 
		// checkBox2
		// 
		this.checkBox2.Location = new System.Drawing.Point(20, 198);
		this.checkBox2.Name = StringPool.Lookup(-187769287);
		this.checkBox2.Size = new System.Drawing.Size(104, 24);
		this.checkBox2.TabIndex = 29;
		this.checkBox2.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764573));
		this.checkBox2.ThreeState = true;
		this.checkBox2.Click += new System.EventHandler(this.checkBox2_CheckStateChanged);
		// 
		// checkBox1
		// 
		this.checkBox1.Location = new System.Drawing.Point(20, 174);
		this.checkBox1.Name = StringPool.Lookup(-187769335);
		this.checkBox1.Size = new System.Drawing.Size(104, 24);
		this.checkBox1.TabIndex = 28;
		this.checkBox1.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764608));
		this.checkBox1.ThreeState = true;
		this.checkBox1.Click += new System.EventHandler(this.checkBox1_CheckStateChanged);
		// 
		// listBoxSizes
		// 
		this.listBoxSizes.ItemHeight = 12;
		this.listBoxSizes.Items.AddRange(new object[] {
        StringPool.Lookup(-187769318),
        StringPool.Lookup(-187769118),
        StringPool.Lookup(-187769110),
        StringPool.Lookup(-187769102),
        StringPool.Lookup(-187769147),
        StringPool.Lookup(-187769140),
        StringPool.Lookup(-187769129),
        StringPool.Lookup(-187769122),
        StringPool.Lookup(-187769183),
        StringPool.Lookup(-187769176),
        StringPool.Lookup(-187769165),
        StringPool.Lookup(-187769158),
        StringPool.Lookup(-187769203),
        StringPool.Lookup(-187769196),
        StringPool.Lookup(-187769185),
        StringPool.Lookup(-187772570)});
		this.listBoxSizes.Location = new System.Drawing.Point(308, 46);
		this.listBoxSizes.Name = StringPool.Lookup(-187772567);
		this.listBoxSizes.Size = new System.Drawing.Size(80, 100);
		this.listBoxSizes.TabIndex = 27;
		this.listBoxSizes.SelectedIndexChanged += new System.EventHandler(this.listBoxSizes_SelectedIndexChanged);
		// 
		// listBoxstyle
		// 
		this.listBoxstyle.ItemHeight = 12;
		this.listBoxstyle.Items.AddRange(new object[] {
        StringPool.Lookup(-187813012),
        StringPool.Lookup(-187813049),
        StringPool.Lookup(-187813006),
        StringPool.Lookup(-187772552)});
		this.listBoxstyle.Location = new System.Drawing.Point(204, 46);
		this.listBoxstyle.Name = StringPool.Lookup(-187772598);
		this.listBoxstyle.Size = new System.Drawing.Size(96, 100);
		this.listBoxstyle.TabIndex = 26;
		this.listBoxstyle.SelectedIndexChanged += new System.EventHandler(this.listBoxstyle_SelectedIndexChanged);
		// 
		// listBoxfont
		// 
		this.listBoxfont.ItemHeight = 12;
		this.listBoxfont.Location = new System.Drawing.Point(14, 46);
		this.listBoxfont.Name = StringPool.Lookup(-187772636);
		this.listBoxfont.Size = new System.Drawing.Size(182, 100);
		this.listBoxfont.TabIndex = 25;
		this.listBoxfont.SelectedIndexChanged += new System.EventHandler(this.listBoxfont_SelectedIndexChanged);
		// 
		// textBoxsize
		// 
		this.textBoxsize.Location = new System.Drawing.Point(308, 22);
		this.textBoxsize.MaxLength = 8;
		this.textBoxsize.Name = StringPool.Lookup(-187772624);
		this.textBoxsize.Size = new System.Drawing.Size(80, 21);
		this.textBoxsize.TabIndex = 24;
		this.textBoxsize.TextChanged += new System.EventHandler(this.textBoxsize_TextChanged);
		// 
		// textBoxstyle
		// 
		this.textBoxstyle.Location = new System.Drawing.Point(204, 22);
		this.textBoxstyle.Name = StringPool.Lookup(-187772670);
		this.textBoxstyle.Size = new System.Drawing.Size(96, 21);
		this.textBoxstyle.TabIndex = 23;
		// 
		// labelsize
		// 
		this.labelsize.Location = new System.Drawing.Point(316, 6);
		this.labelsize.Name = StringPool.Lookup(-187772641);
		this.labelsize.Size = new System.Drawing.Size(64, 16);
		this.labelsize.TabIndex = 22;
		this.labelsize.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764707));
		// 
		// labelstyle
		// 
		this.labelstyle.Location = new System.Drawing.Point(204, 6);
		this.labelstyle.Name = StringPool.Lookup(-187772446);
		this.labelstyle.Size = new System.Drawing.Size(72, 16);
		this.labelstyle.TabIndex = 20;
		this.labelstyle.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764489));
		// 
		// Family
		// 
		this.Family.Location = new System.Drawing.Point(12, 22);
		this.Family.Name = StringPool.Lookup(-187772431);
		this.Family.Size = new System.Drawing.Size(184, 21);
		this.Family.TabIndex = 17;
		// 
		// buttonOK
		// 
		this.buttonOK.Location = new System.Drawing.Point(204, 313);
		this.buttonOK.Name = StringPool.Lookup(-187788227);
		this.buttonOK.Size = new System.Drawing.Size(80, 24);
		this.buttonOK.TabIndex = 19;
		this.buttonOK.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187788287));
		this.buttonOK.Click += new System.EventHandler(this.buttonCancel_Click);
		// 
		// labelfont
		// 
		this.labelfont.Location = new System.Drawing.Point(12, 6);
		this.labelfont.Name = StringPool.Lookup(-187775482);
		this.labelfont.Size = new System.Drawing.Size(40, 16);
		this.labelfont.TabIndex = 18;
		this.labelfont.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187764702));
		// 
		// FontPickerForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(394, 349);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.tableLayoutPanel1);
		this.Controls.Add(this.labelcolor);
		this.Controls.Add(this.color);
		this.Controls.Add(this.checkBox2);
		this.Controls.Add(this.checkBox1);
		this.Controls.Add(this.listBoxSizes);
		this.Controls.Add(this.listBoxstyle);
		this.Controls.Add(this.listBoxfont);
		this.Controls.Add(this.textBoxsize);
		this.Controls.Add(this.textBoxstyle);
		this.Controls.Add(this.labelsize);
		this.Controls.Add(this.labelstyle);
		this.Controls.Add(this.Family);
		this.Controls.Add(this.buttonOK);
		this.Controls.Add(this.labelfont);
		this.Name = StringPool.Lookup(-187772473);
		this.Text = this.GridDesktop1.GetLocalizedString(StringPool.Lookup(-187787165));
		this.Load += new System.EventHandler(this.FormRichTextBox_Load);
		this.tableLayoutPanel1.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	

	private System.Windows.Forms.Button buttonCancel;
	private System.Windows.Forms.GroupBox tableLayoutPanel1;
	private System.Windows.Forms.Label labelsample;
	private System.Windows.Forms.Label labelcolor;
	private System.Windows.Forms.Label color;
	private System.Windows.Forms.CheckBox checkBox2;
	private System.Windows.Forms.CheckBox checkBox1;
	private System.Windows.Forms.ListBox listBoxSizes;
	private System.Windows.Forms.ListBox listBoxstyle;
	private System.Windows.Forms.ListBox listBoxfont;
	private System.Windows.Forms.TextBox textBoxsize;
	private System.Windows.Forms.TextBox textBoxstyle;
	private System.Windows.Forms.Label labelsize;
	private System.Windows.Forms.Label labelstyle;
	private System.Windows.Forms.TextBox Family;
	private System.Windows.Forms.Button buttonOK;
	private System.Windows.Forms.Label labelfont;
	private System.Windows.Forms.ColorDialog ColorDlg;

	internal static void RenderComment(RichTextBox richTextBoxtemp, GridComment Comment)
	{
		// Empty pieces are dropped, so consecutive separators do not yield blank runs.
		string[] sArray = Comment.HtmlNote.Split(new string[] { StringPool.Lookup(-187768874) }, StringSplitOptions.RemoveEmptyEntries);
		int index = 0;
		richTextBoxtemp.Clear();

		foreach (string sText in sArray)
		{
			// If the marker is missing, IndexOf gives -1, so the prefix is empty and the whole
			// piece is treated as text.
			int Arrindex = sText.IndexOf(StringPool.Lookup(-187698678));
			string sTemp = sText.Substring(Arrindex + 1);
			string sNoteFont = sText.Substring(0, Arrindex + 1);

			// Pieces made only of newlines, including empty text, get the pooled replacement and
			// are appended without any style.
			if (IsAllCharacters(sTemp, '\n'))
			{
				sTemp = sTemp.Replace(StringPool.Lookup(-187768924), StringPool.Lookup(-187721542));
				richTextBoxtemp.AppendText(sTemp);
				index += sTemp.Length;
			}

			else
			{
				richTextBoxtemp.AppendText(sTemp);
				// index tracks the running text length so that each selection starts where its
				// piece was appended; pieces of 3 and 5 characters select 0–3, then 3–8.
				richTextBoxtemp.SelectionStart = index;
				richTextBoxtemp.SelectionLength = sTemp.Length;
				richTextBoxtemp.SelectionColor = CreateColor(sNoteFont);
				richTextBoxtemp.SelectionFont = CreateFont(sNoteFont);
				// Clearing the selection length leaves no selection behind, so the next AppendText
				// is not styled by accident.
				richTextBoxtemp.SelectionLength = 0;
				index += sTemp.Length;
			}
		}
	}

	/// <summary>
	/// Returns true when every character equals ch, and also for an empty string; "\n\n" with '\n'
	/// gives true, and "a\n" gives false.
	/// </summary>
	internal static bool IsAllCharacters(string strText, Char ch)
	{
		char[] temp = strText.ToCharArray();

		foreach (Char character in temp)
		{
			if (character == ch)
			{
				continue;
			}
			else
			{
				return false;
			}
		}
		return true;
	}
	#endregion
}
