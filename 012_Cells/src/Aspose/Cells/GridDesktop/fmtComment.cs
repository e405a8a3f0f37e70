/*
 * A font-picking dialog that lists the installed font families, a fixed set of four styles and
 * preset sizes, plus underline, strikeout and colour choices. Each list or checkbox handler copies
 * the selection into its text box and calls UpdatePreview. UpdatePreview rebuilds the family,
 * style, size and colour fields from the controls and redraws the sample label. The caller reads
 * those internal fields after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Dialog for font editing.
	/// </summary>
	public class fmtComment: System.Windows.Forms.Form
	{
		internal bool isChanged;
		internal FontFamily fontFamily;
		internal float fontSize;
		private FontStyle fontStyle;
		/// <summary>
		/// Overwritten from the colour box's BackColor on every UpdatePreview call, so the initial
		/// Black lasts only until the first refresh.
		/// </summary>
		internal Color fontColor = Color.Black;
		internal bool colorChanged;
		internal int styleIndex;
		/// <summary>
		/// Holds 1 for Checked, 0 for Unchecked and -1 for Indeterminate, because the checkbox is
		/// three-state.
		/// </summary>
		internal int underlineState;
		internal int strikeoutState;
		/// <summary>
		/// Kept so the font it replaces can be disposed once the label has moved to the new one.
		/// </summary>
		private Font previewFont;
		public fmtComment()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Fill the lists
			//
			LoadFonts();
		}



		private void LoadFonts()
		{		
			//Load all available fonts
			lstFont.Items.Clear();
			// The list is filled in array order, so a list index equals an index into
			// FontFamily.Families, which UpdatePreview relies on.
			FontFamily[] ff = FontFamily.Families;
			int i = 0;
			int Size;
			for(Size = ff.Length, i = 0; i < Size; i++)
			{
				lstFont.Items.Add(ff[i].Name);
			}
			lstFont.SelectedIndex = 0;
			txtFont.Text = ff[0].Name;

			lstStyle.SelectedIndex = 0;
			txtStyle.Text = lstStyle.SelectedItem.ToString();

			// Item 2 of the size list is "10", so the dialog starts at size 10.
			lstSize.SelectedIndex = 2;
			txtSize.Text = lstSize.SelectedItem.ToString();

			fontFamily = ff[0];
			fontSize = System.Convert.ToSingle(lstSize.Items[2].ToString());
			fontStyle = FontStyle.Regular;

		}



		private  void ColorBox_Click(object a, System.EventArgs b)
		{//display the colordialog if the colorbox is clicked
			// When the user cancels, the box colour is left as it was, but the preview is still
			// refreshed.
			DialogResult result = colorDialog.ShowDialog(lblColorBox);
			if(result.Equals(DialogResult.OK))
			{
				lblColorBox.BackColor = colorDialog.Color;
				colorChanged = true;
			}
			//display
			UpdatePreview();
		}

		private void SizeText_TextChanged(object a, System.EventArgs b)
		{
			UpdatePreview();
		}

		private void FontList_SelectedIndexChanged(object a, System.EventArgs b)
		{
			if(lstFont.SelectedIndex != - 1)
			{
				txtFont.Text = lstFont.Items[lstFont.SelectedIndex].ToString();
				UpdatePreview();
			}
			else txtFont.Text = string.Empty;
		}

		private void StyleList_SelectedIndexChanged(object a, System.EventArgs b)
		{
			// Stored even when the value is -1, so a caller can see that nothing is selected.
			styleIndex = lstStyle.SelectedIndex;
			if(lstStyle.SelectedIndex != - 1)
			{
				txtStyle.Text = lstStyle.Items[lstStyle.SelectedIndex].ToString();
				UpdatePreview();
			}
			else txtStyle.Text = string.Empty;
		}

		private void SizeList_SelectedIndexChanged(object a, System.EventArgs b)
		{
            if (lstSize.SelectedIndex != -1)
            {
                // Setting txtSize.Text raises TextChanged, which runs SizeText_TextChanged and so
                // UpdatePreview, so this handler does not call it directly.
                txtSize.Text = lstSize.Items[lstSize.SelectedIndex].ToString();
            }
            else
            {
                txtSize.Text = string.Empty;
            }
		}



		private void Underline_Click(object a,  System.EventArgs b)
		{
			if(chkUnderline.CheckState == CheckState.Checked)
				underlineState  = 1;
			else if(chkUnderline.CheckState == CheckState.Unchecked)
				underlineState  = 0;
			else
				underlineState  = -1;
			UpdatePreview();
		}

		private void Strikeout_Click(object a,  System.EventArgs b)
		{
			if(chkStrikeout.CheckState == CheckState.Checked)
				strikeoutState  = 1;
			else if(chkStrikeout.CheckState == CheckState.Unchecked)
				strikeoutState  = 0;
			else
				strikeoutState  = -1;
			UpdatePreview();
		}



		private void UpdatePreview()
		{
			//Determine new value for fonts
			int index = lstFont.SelectedIndex;
			// The selected index is reused directly as an index into FontFamily.Families.
			if(index == -1)
				fontFamily = null;
			else
				fontFamily = FontFamily.Families[index];
			
			index = lstStyle.SelectedIndex;
			// Index 0 gives Regular, 1 Italic and 2 Bold; any other value, including -1 for no
			// selection, gives Bold plus Italic.
			if(index == 0)
				fontStyle = FontStyle.Regular;
			else if(1 == index)
				fontStyle = FontStyle.Italic;
			else if(2 == index)
				fontStyle = FontStyle.Bold;
			else
				fontStyle = FontStyle.Bold | FontStyle.Italic;
			// When the family lacks the requested style, Italic replaces it outright, or the first
			// other style the family has when Italic is missing too; underline
			// and strikeout are added after this so the fallback keeps them.
			if(fontFamily != null && !fontFamily.IsStyleAvailable(fontStyle))
				fontStyle = FontStyle.Italic;
			if(fontFamily != null && !fontFamily.IsStyleAvailable(fontStyle))
				fontStyle = fontFamily.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular
					: fontFamily.IsStyleAvailable(FontStyle.Bold) ? FontStyle.Bold : FontStyle.Bold | FontStyle.Italic;
            // Only Checked adds the flag; the Indeterminate state adds nothing.
            if (chkUnderline.CheckState == CheckState.Checked)
                fontStyle = fontStyle | FontStyle.Underline;
            if (chkStrikeout.CheckState == CheckState.Checked)
                fontStyle = fontStyle | FontStyle.Strikeout;

			try
			{
				// For example, "12.5" gives 12.5, while "0" or "-3" becomes -1. Empty or
				// non-numeric text throws and lands in the catch block. Parsing follows the
				// current culture.
				fontSize = System.Convert.ToSingle(txtSize.Text);
				if(!(fontSize > 0))
					fontSize = -1;
				// -1 marks a size that cannot be used, and the preview stays hidden until a
				// positive size is entered.
				lblPreview.Visible = fontSize != -1;
			}
			catch(System.Exception)
			{
				fontSize = -1;
				lblPreview.Visible = false;
			}

			fontColor = lblColorBox.BackColor;
			//Recompute
			try
			{
				// Without a family or a usable size, the label keeps its last font and only its
				// colour changes.
				if(fontFamily != null && fontSize != -1)
				{
					// The old font is disposed only after the label has switched to the new one,
					// so the label never holds a disposed font.
					Font oldFont = previewFont;
					previewFont = new Font(fontFamily, fontSize, fontStyle);
					lblPreview.Font = previewFont;
					if(oldFont != null)
						oldFont.Dispose();
				}
				lblPreview.ForeColor = fontColor;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private void Form_Load(object a, System.EventArgs b)
		{

		}


		#region 窗体设计器生成的代码
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
        private System.ComponentModel.IContainer components = null;
		private Button btnCancel;
		private GroupBox grpPreview;
		private Label lblPreview;
		private Label lblColorBox;
		private Label lblColor;
		private CheckBox chkStrikeout;
		private CheckBox chkUnderline;
		private ListBox lstSize;
		private ListBox lstStyle;
		private ListBox lstFont;
		private TextBox txtSize;
		private TextBox txtStyle;
		private Label lblSize;
		private Label lblStyle;
		private TextBox txtFont;
		private Button btnOK;
		private Label lblFont;
		private ColorDialog colorDialog;
		/// <summary>
		/// Both checkboxes are three-state, and the handlers above are attached here along with the
		/// layout.
		/// </summary>
		private void InitializeComponent()
		{
			btnCancel = new System.Windows.Forms.Button();
			grpPreview = new System.Windows.Forms.GroupBox();
			lblPreview = new System.Windows.Forms.Label();
			lblColorBox = new System.Windows.Forms.Label();
			lblColor = new System.Windows.Forms.Label();
			chkStrikeout = new System.Windows.Forms.CheckBox();
			chkUnderline = new System.Windows.Forms.CheckBox();
			lstSize = new System.Windows.Forms.ListBox();
			lstStyle = new System.Windows.Forms.ListBox();
			lstFont = new System.Windows.Forms.ListBox();
			txtSize = new System.Windows.Forms.TextBox();
			txtStyle = new System.Windows.Forms.TextBox();
			lblSize = new System.Windows.Forms.Label();
			lblStyle = new System.Windows.Forms.Label();
			txtFont = new System.Windows.Forms.TextBox();
			btnOK = new System.Windows.Forms.Button();
			lblFont = new System.Windows.Forms.Label();
			colorDialog = new System.Windows.Forms.ColorDialog();
			grpPreview.SuspendLayout();
			base.SuspendLayout();
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(302, 313);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(80, 24);
			btnCancel.TabIndex = 21;
			btnCancel.Text = "Cancel";
			grpPreview.Controls.Add(lblPreview);
			grpPreview.Location = new System.Drawing.Point(180, 174);
			grpPreview.Name = "grpPreview";
			grpPreview.Size = new System.Drawing.Size(208, 104);
			grpPreview.TabIndex = 32;
			grpPreview.TabStop = false;
			grpPreview.Text = "预览(&P)";
			lblPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblPreview.Location = new System.Drawing.Point(8, 53);
			lblPreview.Name = "lblPreview";
			lblPreview.Size = new System.Drawing.Size(192, 43);
			lblPreview.TabIndex = 0;
			lblPreview.Text = "AaBbYyZz";
			lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblColorBox.BackColor = System.Drawing.SystemColors.ControlText;
			lblColorBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblColorBox.Location = new System.Drawing.Point(76, 230);
			lblColorBox.Name = "lblColorBox";
			lblColorBox.Size = new System.Drawing.Size(24, 18);
			lblColorBox.TabIndex = 31;
			lblColorBox.Click += new System.EventHandler(this.ColorBox_Click);
			lblColor.Location = new System.Drawing.Point(12, 230);
			lblColor.Name = "lblColor";
			lblColor.Size = new System.Drawing.Size(64, 16);
			lblColor.TabIndex = 30;
			lblColor.Text = "颜色(&C):";
			chkStrikeout.Location = new System.Drawing.Point(20, 198);
			chkStrikeout.Name = "chkStrikeout";
			chkStrikeout.Size = new System.Drawing.Size(104, 24);
			chkStrikeout.TabIndex = 29;
			chkStrikeout.Text = "删除(&K)";
			chkStrikeout.ThreeState = true;
			chkStrikeout.Click += new System.EventHandler(this.Strikeout_Click);
			chkUnderline.Location = new System.Drawing.Point(20, 174);
			chkUnderline.Name = "chkUnderline";
			chkUnderline.Size = new System.Drawing.Size(104, 24);
			chkUnderline.TabIndex = 28;
			chkUnderline.Text = "下划线(&U)";
			chkUnderline.ThreeState = true;
			chkUnderline.Click += new System.EventHandler(this.Underline_Click);
			lstSize.ItemHeight = 12;
			lstSize.Items.AddRange(new object[] {
													" 8",
													" 9",
													"10",
													"11",
													"12",
													"14",
													"16",
													"18",
													"20",
													"22",
													"24",
													"26",
													"28",
													"36",
													"48",
													"72"});
			lstSize.Location = new System.Drawing.Point(308, 46);
			lstSize.Name = "lstSize";
			lstSize.Size = new System.Drawing.Size(80, 100);
			lstSize.TabIndex = 27;
			lstSize.SelectedIndexChanged += new System.EventHandler(this.SizeList_SelectedIndexChanged);
			lstStyle.ItemHeight = 12;
			lstStyle.Items.AddRange(new object[] {
													"常规",
													"倾斜",
													"粗体",
													"粗体 倾斜"});
			lstStyle.Location = new System.Drawing.Point(204, 46);
			lstStyle.Name = "lstStyle";
			lstStyle.Size = new System.Drawing.Size(96, 100);
			lstStyle.TabIndex = 26;
			lstStyle.SelectedIndexChanged += new System.EventHandler(this.StyleList_SelectedIndexChanged);
			lstFont.ItemHeight = 12;
			lstFont.Location = new System.Drawing.Point(14, 46);
			lstFont.Name = "lstFont";
			lstFont.Size = new System.Drawing.Size(182, 100);
			lstFont.TabIndex = 25;
			lstFont.SelectedIndexChanged += new System.EventHandler(this.FontList_SelectedIndexChanged);
			txtSize.Location = new System.Drawing.Point(308, 22);
			txtSize.MaxLength = 8;
			txtSize.Name = "txtSize";
			txtSize.Size = new System.Drawing.Size(80, 21);
			txtSize.TabIndex = 24;
			txtSize.TextChanged += new System.EventHandler(this.SizeText_TextChanged);
			txtStyle.Location = new System.Drawing.Point(204, 22);
			txtStyle.Name = "txtStyle";
			txtStyle.Size = new System.Drawing.Size(96, 21);
			txtStyle.TabIndex = 23;
			lblSize.Location = new System.Drawing.Point(316, 6);
			lblSize.Name = "lblSize";
			lblSize.Size = new System.Drawing.Size(64, 16);
			lblSize.TabIndex = 22;
			lblSize.Text = "大小(&S):";
			lblStyle.Location = new System.Drawing.Point(204, 6);
			lblStyle.Name = "lblStyle";
			lblStyle.Size = new System.Drawing.Size(72, 16);
			lblStyle.TabIndex = 20;
			lblStyle.Text = "字形(&Y):";
			txtFont.Location = new System.Drawing.Point(12, 22);
			txtFont.Name = "txtFont";
			txtFont.Size = new System.Drawing.Size(184, 21);
			txtFont.TabIndex = 17;
			btnOK.Location = new System.Drawing.Point(204, 313);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(80, 24);
			btnOK.TabIndex = 19;
			btnOK.Text = "OK";
			lblFont.Location = new System.Drawing.Point(12, 6);
			lblFont.Name = "lblFont";
			lblFont.Size = new System.Drawing.Size(40, 16);
			lblFont.TabIndex = 18;
			lblFont.Text = "字体(&T):";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 12);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(394, 349);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpPreview);
			this.Controls.Add(this.lblColorBox);
			this.Controls.Add(this.lblColor);
			this.Controls.Add(this.chkStrikeout);
			this.Controls.Add(this.chkUnderline);
			this.Controls.Add(this.lstSize);
			this.Controls.Add(this.lstStyle);
			this.Controls.Add(this.lstFont);
			this.Controls.Add(this.txtSize);
			this.Controls.Add(this.txtStyle);
			this.Controls.Add(this.lblSize);
			this.Controls.Add(this.lblStyle);
			this.Controls.Add(this.txtFont);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblFont);
			this.Name = "fmtComment";
			this.Text = "注释";
			this.Load += new System.EventHandler(this.Form_Load);
			grpPreview.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		#endregion
	}
}
