/*
 * Runs a modal cell-formatting form with tabs for number formats, alignment, borders, font and
 * protection. The caller loads state through the setters, LoadFromStyle and SyncCategorySelection,
 * shows the form, then reads results through the getters, BuildSelectedFont, GetTextValue and
 * SaveToStyle. On the number tab, choosing a category hides every optional control, shows that
 * category's subset and rebuilds format strings into lists that run in parallel with the visible
 * list boxes; OK copies the chosen string into textValue. The updatesEnabled flag makes the font
 * preview and border edits inert while defaults or a style are being loaded. The six-slot
 * borderLines array is shared by the border check boxes, the preview painter and the style load
 * and save methods.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Drawing2D;
using Aspose.Cells.GridDesktop;

/// <summary>
/// Most fields below are the form's controls; the rest hold the values exchanged with the caller
/// and the format strings built from the controls.
/// </summary>
internal sealed class CellFormatDialog : Form
{
	/// <summary>
	/// Caller-supplied kind, with -1 meaning none. SyncCategorySelection looks at it only when
	/// textValue is null or empty, and acts only on the values 49 and 0.
	/// </summary>
	private int selectedKind = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabControl tabControl;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabPage alignmentPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabPage fontPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabPage borderPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabPage protectionPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button okButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button cancelButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox textAlignmentGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox textControlGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label horizontalLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label verticalLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComboBox horizontalComboBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComboBox verticalComboBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox flagOneCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox flagTwoCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox flagThreeCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label fontLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label fontStyleLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label fontSizeLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox fontFamilyListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox fontStyleListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox fontSizeListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextBox fontFamilyTextBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextBox fontStyleTextBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextBox fontSizeTextBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label fontColorLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ColorDialog colorDialog;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox underlineCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox strikeoutCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label fontColorSwatch;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox previewGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label previewLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label backgroundLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label backgroundSwatch;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::System.ComponentModel.Container components;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object tag;

	/// <summary>
	/// Format string exchanged with the caller. SyncCategorySelection reads it to choose a
	/// category; OnOkClick, and the number and currency builders when called with apply set, write
	/// it back.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string textValue;

	/// <summary>
	/// Null means no family is chosen. BuildSelectedFont and UpdatePreview then build no font.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FontFamily selectedFontFamily;

	/// <summary>
	/// -1 is the "no size" sentinel, set by SelectFontSize(-1) or by UpdatePreview when the size
	/// text is not a positive number.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal float selectedFontSize;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FontStyle selectedFontStyle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Font previewFont;

	/// <summary>
	/// Mirrors optionCheckBox through OnOptionChanged. IsOptionChecked reads the check box itself,
	/// not this field.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool optionChecked;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Panel borderPreviewPanel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox presetsGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button noneButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Button outlineButton;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox borderGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox lineGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox leftBorderCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox rightBorderCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox topBorderCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox bottomBorderCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox diagonalDownCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox diagonalUpCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label lineColorLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label lineColorSwatch;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox lineStyleListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox extraOptionCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox optionCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TabPage numberPage;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label categoryLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label descriptionLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GroupBox sampleGroup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label sampleLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox categoryListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label decimalPlacesLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label symbolLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComboBox symbolComboBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label negativeNumbersLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox negativeNumbersListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CheckBox thousandSeparatorCheckBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label typeLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextBox customFormatTextBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox customFormatListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NumericUpDown decimalPlacesUpDown;

	/// <summary>
	/// Stays false until InitializeDefaults finishes, and LoadFromStyle clears it for a while.
	/// While it is false, UpdatePreview and SetBorderLine return at once, so selection events
	/// raised during setup do not rebuild the preview or overwrite borders.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool updatesEnabled;

	/// <summary>
	/// Source of the decimal zeros: Substring(0, n) takes the first n characters. It must be at
	/// least as long as the up-down's maximum of 30, or Substring throws for large values.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static string decimalZeros = StringPool.Lookup(-187772458);

	/// <summary>
	/// Index i holds the format string drawn as item i of negativeNumbersListBox. Both are rebuilt
	/// together by BuildNumberFormats and BuildCurrencyFormats.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList negativeFormats = new ArrayList();

	/// <summary>
	/// Runs in parallel with symbolComboBox items. The combo shows each culture symbol together
	/// with a culture name, while this list holds the bare symbol, so selected indexes are resolved
	/// through this list.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList currencySymbols = new ArrayList();

	/// <summary>
	/// Last strings built by BuildAccountingFormat, BuildPercentFormat and BuildScientificFormat.
	/// OnOkClick copies them, and SyncCategorySelection compares against them.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string accountingFormat = string.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string percentFormat = string.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string scientificFormat = string.Empty;

	/// <summary>
	/// Format strings kept at the same indexes as the rendered samples in dateListBox. timeFormats
	/// does the same for timeListBox.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList dateFormats = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox dateListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ListBox timeListBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArrayList timeFormats = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Label localeLabel;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ComboBox localeComboBox;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridDesktop grid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int selectedStyleIndex;

	/// <summary>
	/// Tri-state mirror of the strikeout box: 1 checked, 0 unchecked, -1 indeterminate.
	/// underlineState uses the same encoding.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int strikeoutState;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int underlineState;

	/// <summary>
	/// Set only when the color dialog closes with OK, so the caller can tell a chosen color apart
	/// from the default. backgroundColorChanged works the same way.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool fontColorChanged;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool backgroundColorChanged;

	/// <summary>
	/// Border slots by index: 0 left, 1 right, 2 top, 3 bottom, 4 diagonal down, 5 diagonal up.
	/// LoadFromStyle and SaveToStyle cast each index to BorderType, so this order must match that
	/// enum.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StyledItem[] borderLines = new StyledItem[6];

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Color fontColor = Color.Black;

	/// <summary>
	/// Color.Empty here means no background. The preview and the swatch then show white, but the
	/// field stays Empty.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Color backgroundColor = Color.White;

	/// <summary>
	/// grid must be assigned before InitializeComponent, because every caption there goes through
	/// grid.ccox. The custom formats are added before InitializeDefaults so the list is complete
	/// before any category logic runs.
	/// </summary>
	public CellFormatDialog(ItemSource<string> customFormats, GridDesktop grid)
	{
		this.grid = grid;
		this.InitializeComponent();
		// Enter triggers the OK handler and Escape the cancel button.
		base.AcceptButton = this.okButton;
		base.CancelButton = this.cancelButton;
		foreach (string text in customFormats)
		{
			this.customFormatListBox.Items.Add(text);
		}
		this.InitializeDefaults();
	}

	/// <summary>
	/// Defaults are the first installed family, style item 0 and size item 2. Each SelectedIndex
	/// assignment raises a handler that calls UpdatePreview, which does nothing until
	/// updatesEnabled is set on the last line.
	/// </summary>
	private void InitializeDefaults()
	{
		this.InitializeNumberPage();
		this.horizontalComboBox.SelectedIndex = 0;
		this.verticalComboBox.SelectedIndex = 1;
		this.fontFamilyListBox.Items.Clear();
		// The family list is filled in FontFamily.Families order, and UpdatePreview relies on that
		// by indexing Families with the list box's selected index.
		foreach (FontFamily fontFamily in FontFamily.Families)
		{
			this.fontFamilyListBox.Items.Add(fontFamily.Name);
		}
		this.fontFamilyListBox.SelectedIndex = 0;
		this.fontFamilyTextBox.Text = FontFamily.Families[0].Name;
		this.fontStyleListBox.SelectedIndex = 0;
		this.fontStyleTextBox.Text = this.fontStyleListBox.SelectedItem.ToString();
		this.fontSizeListBox.SelectedIndex = 2;
		this.fontSizeTextBox.Text = this.fontSizeListBox.SelectedItem.ToString();
		this.selectedFontFamily = FontFamily.Families[0];
		// Size item 2 is parsed with the current culture, the same way UpdatePreview parses the
		// size text box.
		this.selectedFontSize = Convert.ToSingle(this.fontSizeListBox.Items[2].ToString());
		this.selectedFontStyle = FontStyle.Regular;
		this.updatesEnabled = true;
	}

	/// <summary>
	/// Builds the currency symbol lists, then the date and time lists, and leaves every optional
	/// number control hidden until a category is chosen.
	/// </summary>
	private void InitializeNumberPage()
	{
		this.symbolComboBox.Items.Clear();
		this.currencySymbols.Clear();
		// Four fixed entries go first, so symbolComboBox and currencySymbols start aligned at
		// indexes 0 to 3. BuildAccountingFormat treats index 0 as "no symbol".
		this.symbolComboBox.Items.Add(StringPool.Lookup(-187702067));
		this.currencySymbols.Add(StringPool.Lookup(-187702067));
		CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
		this.currencySymbols.Add(StringPool.Lookup(-187772483));
		this.symbolComboBox.Items.Add(StringPool.Lookup(-187772483));
		this.currencySymbols.Add(StringPool.Lookup(-187745926));
		this.symbolComboBox.Items.Add(StringPool.Lookup(-187745926));
		this.currencySymbols.Add(StringPool.Lookup(-187801559));
		this.symbolComboBox.Items.Add(StringPool.Lookup(-187801559));
		for (int i = 0; i < cultures.Length; i++)
		{
			try
			{
				NumberFormatInfo numberFormat = cultures[i].NumberFormat;
				// Each symbol is added once; later cultures that share an existing symbol are
				// skipped. Both lists grow together, which keeps them aligned.
				if (!this.currencySymbols.Contains(cultures[i].NumberFormat.CurrencySymbol))
				{
					this.currencySymbols.Add(cultures[i].NumberFormat.CurrencySymbol);
					this.symbolComboBox.Items.Add(cultures[i].NumberFormat.CurrencySymbol + StringPool.Lookup(-187746057) + cultures[i].EnglishName);
				}
			}
			catch (Exception)
			{
			}
		}
		// IndexOf returns -1 when the current culture's symbol is not in the list, and assigning
		// -1 leaves the combo with no selection.
		this.symbolComboBox.SelectedIndex = this.currencySymbols.IndexOf(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
		this.InitializeDateFormats();
		this.InitializeTimeFormats();
		this.HideNumberControls();
	}

	/// <summary>
	/// Resets the number tab to its baseline. OnCategorySelected calls it first, then shows only
	/// the controls for the chosen category.
	/// </summary>
	private void HideNumberControls()
	{
		this.sampleLabel.Text = string.Empty;
		this.typeLabel.Visible = false;
		this.decimalPlacesLabel.Visible = false;
		this.decimalPlacesUpDown.Visible = false;
		this.customFormatTextBox.Visible = false;
		this.customFormatListBox.Visible = false;
		this.dateListBox.Visible = false;
		this.timeListBox.Visible = false;
		this.localeComboBox.Visible = false;
		this.localeLabel.Visible = false;
		this.negativeNumbersLabel.Visible = false;
		this.negativeNumbersListBox.Visible = false;
		this.thousandSeparatorCheckBox.Visible = false;
		this.symbolComboBox.Visible = false;
		this.symbolLabel.Visible = false;
	}

	/// <summary>
	/// The looked-up entry must be one of the five items added to localeComboBox. Otherwise
	/// SelectedItem stays null and LoadDateFormats receives null. Setting SelectedItem can also
	/// raise OnLocaleChanged, which loads both lists once before this explicit load.
	/// </summary>
	private void InitializeDateFormats()
	{
		this.localeComboBox.SelectedItem = StringPool.Lookup(-187772539);
		this.LoadDateFormats((string)this.localeComboBox.SelectedItem);
	}

	/// <summary>
	/// Rebuilds dateFormats from scratch. Most templates have one placeholder replaced by the
	/// current culture's date separator; the last two are used as written.
	/// </summary>
	private void LoadDateFormats(string locale)
	{
		string separator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
		this.dateFormats.Clear();
		string text = StringPool.Lookup(-187772527);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		// Three extra formats are added only when the lowercased locale text starts with the
		// looked-up prefix, so the list holds more entries for that locale than for the others.
		if (locale.ToLower().StartsWith(StringPool.Lookup(-187772826)))
		{
			text = StringPool.Lookup(-187772812);
			this.dateFormats.Add(text);
			text = StringPool.Lookup(-187772839);
			this.dateFormats.Add(text);
			text = StringPool.Lookup(-187772872);
			this.dateFormats.Add(text);
		}
		text = StringPool.Lookup(-187772527);
		// This entry is the first template plus the same suffix string that LoadTimeFormats adds
		// as its third time format.
		text = text.Replace(StringPool.Lookup(-187815500), separator) + StringPool.Lookup(-187824470);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772899);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772695);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772676);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772730);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772715);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187770852);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187770865);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772710);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187770656);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772758);
		text = text.Replace(StringPool.Lookup(-187815500), separator);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187772744);
		this.dateFormats.Add(text);
		text = StringPool.Lookup(-187770818);
		this.dateFormats.Add(text);
		// Every format is rendered against one fixed timestamp, so the list box shows samples
		// while dateFormats keeps the patterns at the same index. The color returned by the
		// formatter is ignored.
		DateTime value = new DateTime(2001, 3, 14, 13, 30, 0);
		this.dateListBox.Items.Clear();
		Color color = Color.Empty;
		for (int i = 0; i < this.dateFormats.Count; i++)
		{
			this.dateListBox.Items.Add(ValueFormatter.FormatDate(value, (string)this.dateFormats[i], ref color));
		}
	}

	private void InitializeTimeFormats()
	{
		this.localeComboBox.SelectedItem = StringPool.Lookup(-187772539);
		this.LoadTimeFormats((string)this.localeComboBox.SelectedItem);
	}

	/// <summary>
	/// Four fixed formats, plus two more under the same locale prefix test as LoadDateFormats.
	/// Samples use a fixed timestamp that has seconds, so formats with seconds show them.
	/// </summary>
	private void LoadTimeFormats(string locale)
	{
		this.timeFormats.Clear();
		this.timeFormats.Add(StringPool.Lookup(-187824507));
		this.timeFormats.Add(StringPool.Lookup(-187770633));
		this.timeFormats.Add(StringPool.Lookup(-187824470));
		this.timeFormats.Add(StringPool.Lookup(-187770632));
		if (locale.ToLower().StartsWith(StringPool.Lookup(-187772826)))
		{
			this.timeFormats.Add(StringPool.Lookup(-187772789));
			this.timeFormats.Add(StringPool.Lookup(-187772052));
		}
		DateTime value = new DateTime(2001, 3, 14, 13, 30, 55);
		this.timeListBox.Items.Clear();
		Color color = Color.Empty;
		for (int i = 0; i < this.timeFormats.Count; i++)
		{
			this.timeListBox.Items.Add(ValueFormatter.FormatDate(value, (string)this.timeFormats[i], ref color));
		}
	}

	/// <summary>
	/// Rebuilds the preview label from the current controls and refreshes selectedFontFamily,
	/// selectedFontStyle, selectedFontSize and fontColor. BuildSelectedFont later reads these
	/// fields.
	/// </summary>
	private void UpdatePreview()
	{
		if (this.updatesEnabled)
		{
			int selectedIndex = this.fontFamilyListBox.SelectedIndex;
			if (selectedIndex == -1)
			{
				this.selectedFontFamily = null;
			}
			else
			{
				this.selectedFontFamily = FontFamily.Families[selectedIndex];
			}
			selectedIndex = this.fontStyleListBox.SelectedIndex;
			// Style item mapping: 0 Regular, 1 Italic, 2 Bold. Any other index, including -1 for
			// no selection, gives Bold and Italic together.
			if (selectedIndex == 0)
			{
				this.selectedFontStyle = FontStyle.Regular;
			}
			else if (1 == selectedIndex)
			{
				this.selectedFontStyle = FontStyle.Italic;
			}
			else if (2 == selectedIndex)
			{
				this.selectedFontStyle = FontStyle.Bold;
			}
			else
			{
				this.selectedFontStyle = (FontStyle.Bold | FontStyle.Italic);
			}
			// If the family lacks the chosen style, the first available of italic, regular, bold
			// and bold italic is used instead. Underline and strikeout are added after this, so
			// they survive the fallback.
			if (this.selectedFontFamily != null && !this.selectedFontFamily.IsStyleAvailable(this.selectedFontStyle))
			{
				foreach (FontStyle style in new FontStyle[] { FontStyle.Italic, FontStyle.Regular, FontStyle.Bold, FontStyle.Bold | FontStyle.Italic })
				{
					if (this.selectedFontFamily.IsStyleAvailable(style))
					{
						this.selectedFontStyle = style;
						break;
					}
				}
			}
			// Only a fully checked box adds the flag. The indeterminate state leaves underline or
			// strikeout out of the style.
			if (this.underlineCheckBox.CheckState == CheckState.Checked)
			{
				this.selectedFontStyle |= FontStyle.Underline;
			}
			if (this.strikeoutCheckBox.CheckState == CheckState.Checked)
			{
				this.selectedFontStyle |= FontStyle.Strikeout;
			}
			// Text that does not parse as a positive number sets the -1 sentinel and hides the
			// preview. Callers treat -1 as "no size".
			try
			{
				this.selectedFontSize = Convert.ToSingle(this.fontSizeTextBox.Text);
				this.previewLabel.Visible = true;
				if (!(this.selectedFontSize > 0f))
				{
					this.selectedFontSize = -1f;
					this.previewLabel.Visible = false;
				}
			}
			catch (Exception)
			{
				this.selectedFontSize = -1f;
				this.previewLabel.Visible = false;
			}
			// The font color is read back from the swatch, which is why SetFontColor and
			// OnFontColorClick update the swatch.
			this.fontColor = this.fontColorSwatch.BackColor;
			try
			{
				if (this.selectedFontFamily != null && this.selectedFontSize != -1f)
				{
					// The new font is assigned to the label before the old one is disposed, so the
					// label never holds a disposed font.
					Font oldFont = this.previewFont;
					this.previewFont = new Font(this.selectedFontFamily, this.selectedFontSize, this.selectedFontStyle);
					this.previewLabel.Font = this.previewFont;
					if (oldFont != null)
					{
						oldFont.Dispose();
					}
				}
				this.previewLabel.ForeColor = this.fontColor;
				if (this.backgroundColor.IsEmpty)
				{
					this.previewLabel.BackColor = Color.White;
				}
				else
				{
					this.previewLabel.BackColor = this.backgroundColor;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}

	/// <summary>
	/// Turns the line-style list selection into a border style. Items 1 to 5 have width 1 and items
	/// 6 to 10 width 2, with dot, dash, dash-dot, dash-dot-dot and solid repeating in that order;
	/// item 11 is solid at width 3. The cases must stay in step with OnLineStyleDrawItem so the
	/// drawn samples match.
	/// </summary>
	private BorderStyle2 GetSelectedLineStyle()
	{
		int selectedIndex = this.lineStyleListBox.SelectedIndex;
		DashStyle dashStyle;
		float width;
		switch (selectedIndex)
		{
		// Item 0 and no selection (-1) both give solid with width 0.
		default:
			return Style.FromDashStyle(DashStyle.Solid, 0f);
		case 1:
			dashStyle = DashStyle.Dot;
			width = 1f;
			break;
		case 2:
			dashStyle = DashStyle.Dash;
			width = 1f;
			break;
		case 3:
			dashStyle = DashStyle.DashDot;
			width = 1f;
			break;
		case 4:
			dashStyle = DashStyle.DashDotDot;
			width = 1f;
			break;
		case 5:
			dashStyle = DashStyle.Solid;
			width = 1f;
			break;
		case 6:
			dashStyle = DashStyle.Dot;
			width = 2f;
			break;
		case 7:
			dashStyle = DashStyle.Dash;
			width = 2f;
			break;
		case 8:
			dashStyle = DashStyle.DashDot;
			width = 2f;
			break;
		case 9:
			dashStyle = DashStyle.DashDotDot;
			width = 2f;
			break;
		case 10:
			dashStyle = DashStyle.Solid;
			width = 2f;
			break;
		case 11:
			dashStyle = DashStyle.Solid;
			width = 3f;
			break;
		}
		return Style.FromDashStyle(dashStyle, width);
	}

	/// <summary>
	/// Draws each set border slot as a line inside a rectangle inset 10 pixels from the top left.
	/// For the 112 by 144 panel the rectangle is 89 by 121, so Right is 99 and Bottom is 131. The
	/// diagonals run from top left to bottom right for slot 4 and from bottom left to top right for
	/// slot 5.
	/// </summary>
	private void DrawBorderPreview(Graphics graphics)
	{
		Rectangle drawWhere = new Rectangle(10, 10, this.borderPreviewPanel.Width - 23, this.borderPreviewPanel.Height - 23);
		Point start = new Point(0, 0),
			end = new Point(0, 0);
		Pen pen = new Pen(Color.Black);
		DashStyle dashStyle = DashStyle.Solid;
		float width = 0f;
		// A slot whose Key is None is not drawn. Each drawn slot sets the pen's dash, width and
		// color from its own entry before drawing.
		if (this.borderLines[0].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[0].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[0].Color;
			start.X = drawWhere.Left;
			start.Y = drawWhere.Bottom;
			end.X = drawWhere.Left;
			end.Y = drawWhere.Top;
			graphics.DrawLine(pen, start, end);
		}
		if (this.borderLines[1].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[1].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[1].Color;
			start.X = drawWhere.Right;
			start.Y = drawWhere.Bottom;
			end.X = drawWhere.Right;
			end.Y = drawWhere.Top;
			graphics.DrawLine(pen, start, end);
		}
		if (this.borderLines[2].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[2].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[2].Color;
			start.X = drawWhere.Left;
			start.Y = drawWhere.Top;
			end.X = drawWhere.Right;
			end.Y = drawWhere.Top;
			graphics.DrawLine(pen, start, end);
		}
		if (this.borderLines[3].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[3].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[3].Color;
			start.X = drawWhere.Left;
			start.Y = drawWhere.Bottom;
			end.X = drawWhere.Right;
			end.Y = drawWhere.Bottom;
			graphics.DrawLine(pen, start, end);
		}
		if (this.borderLines[4].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[4].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[4].Color;
			start.X = drawWhere.Left;
			start.Y = drawWhere.Top;
			end.X = drawWhere.Right;
			end.Y = drawWhere.Bottom;
			graphics.DrawLine(pen, start, end);
		}
		if (this.borderLines[5].Key != BorderStyle2.None)
		{
			Style.MapBorderLine(this.borderLines[5].Key, ref dashStyle, ref width);
			pen.DashStyle = dashStyle;
			pen.Width = width;
			pen.Color = this.borderLines[5].Color;
			start.X = drawWhere.Left;
			start.Y = drawWhere.Bottom;
			end.X = drawWhere.Right;
			end.Y = drawWhere.Top;
			graphics.DrawLine(pen, start, end);
		}
		pen.Dispose();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds all controls in the usual suspend, configure, resume order. The categoryListBox
	/// items, and both alignment combo item sets, come from splitting a grid.ccox string on commas,
	/// so the order of that string sets the indexes that OnCategorySelected switches on. The
	/// decimal places up-down is capped at 30. The line-style list has 12 owner-drawn items that
	/// match GetSelectedLineStyle. The font size list has 16 items, and item 2 is the default.
	/// Underline, strikeout and flagOneCheckBox are three-state.
	/// </summary>
	private void InitializeComponent()
	{
		this.okButton = new Button();
		this.cancelButton = new Button();
		this.tabControl = new TabControl();
		this.numberPage = new TabPage();
		this.descriptionLabel = new Label();
		this.localeComboBox = new ComboBox();
		this.localeLabel = new Label();
		this.timeListBox = new ListBox();
		this.customFormatListBox = new ListBox();
		this.customFormatTextBox = new TextBox();
		this.dateListBox = new ListBox();
		this.typeLabel = new Label();
		this.thousandSeparatorCheckBox = new CheckBox();
		this.negativeNumbersListBox = new ListBox();
		this.negativeNumbersLabel = new Label();
		this.symbolComboBox = new ComboBox();
		this.symbolLabel = new Label();
		this.decimalPlacesUpDown = new NumericUpDown();
		this.decimalPlacesLabel = new Label();
		this.sampleGroup = new GroupBox();
		this.sampleLabel = new Label();
		this.categoryListBox = new ListBox();
		this.categoryLabel = new Label();
		this.alignmentPage = new TabPage();
		this.textControlGroup = new GroupBox();
		this.flagThreeCheckBox = new CheckBox();
		this.flagTwoCheckBox = new CheckBox();
		this.flagOneCheckBox = new CheckBox();
		this.textAlignmentGroup = new GroupBox();
		this.verticalComboBox = new ComboBox();
		this.horizontalComboBox = new ComboBox();
		this.verticalLabel = new Label();
		this.horizontalLabel = new Label();
		this.borderPage = new TabPage();
		this.lineGroup = new GroupBox();
		this.lineColorSwatch = new Label();
		this.lineColorLabel = new Label();
		this.lineStyleListBox = new ListBox();
		this.borderGroup = new GroupBox();
		this.diagonalUpCheckBox = new CheckBox();
		this.diagonalDownCheckBox = new CheckBox();
		this.bottomBorderCheckBox = new CheckBox();
		this.topBorderCheckBox = new CheckBox();
		this.rightBorderCheckBox = new CheckBox();
		this.leftBorderCheckBox = new CheckBox();
		this.borderPreviewPanel = new Panel();
		this.presetsGroup = new GroupBox();
		this.outlineButton = new Button();
		this.noneButton = new Button();
		this.fontPage = new TabPage();
		this.backgroundSwatch = new Label();
		this.backgroundLabel = new Label();
		this.previewGroup = new GroupBox();
		this.previewLabel = new Label();
		this.fontColorSwatch = new Label();
		this.fontColorLabel = new Label();
		this.strikeoutCheckBox = new CheckBox();
		this.underlineCheckBox = new CheckBox();
		this.fontSizeListBox = new ListBox();
		this.fontStyleListBox = new ListBox();
		this.fontFamilyListBox = new ListBox();
		this.fontSizeTextBox = new TextBox();
		this.fontStyleTextBox = new TextBox();
		this.fontSizeLabel = new Label();
		this.fontStyleLabel = new Label();
		this.fontLabel = new Label();
		this.fontFamilyTextBox = new TextBox();
		this.protectionPage = new TabPage();
		this.extraOptionCheckBox = new CheckBox();
		this.optionCheckBox = new CheckBox();
		this.colorDialog = new ColorDialog();
		this.tabControl.SuspendLayout();
		this.numberPage.SuspendLayout();
		((ISupportInitialize)this.decimalPlacesUpDown).BeginInit();
		this.sampleGroup.SuspendLayout();
		this.alignmentPage.SuspendLayout();
		this.textControlGroup.SuspendLayout();
		this.textAlignmentGroup.SuspendLayout();
		this.borderPage.SuspendLayout();
		this.lineGroup.SuspendLayout();
		this.borderGroup.SuspendLayout();
		this.presetsGroup.SuspendLayout();
		this.fontPage.SuspendLayout();
		this.previewGroup.SuspendLayout();
		this.protectionPage.SuspendLayout();
		base.SuspendLayout();
		this.okButton.Location = new Point(206, 389);
		this.okButton.Name = StringPool.Lookup(-187788227);
		this.okButton.Size = new Size(80, 24);
		this.okButton.TabIndex = 1;
		this.okButton.Text = this.grid.ccox(StringPool.Lookup(-187788287));
		this.okButton.Click += this.OnOkClick;
		this.cancelButton.DialogResult = DialogResult.Cancel;
		this.cancelButton.Location = new Point(309, 389);
		this.cancelButton.Name = StringPool.Lookup(-187788203);
		this.cancelButton.Size = new Size(80, 24);
		this.cancelButton.TabIndex = 2;
		this.cancelButton.Text = this.grid.ccox(StringPool.Lookup(-187788251));
		this.cancelButton.Click += this.OnCancelClick;
		this.tabControl.Controls.Add(this.numberPage);
		this.tabControl.Controls.Add(this.alignmentPage);
		this.tabControl.Controls.Add(this.borderPage);
		this.tabControl.Controls.Add(this.fontPage);
		this.tabControl.Controls.Add(this.protectionPage);
		this.tabControl.ItemSize = new Size(100, 18);
		this.tabControl.Location = new Point(8, 8);
		this.tabControl.Name = StringPool.Lookup(-187772075);
		this.tabControl.SelectedIndex = 0;
		this.tabControl.Size = new Size(390, 379);
		this.tabControl.TabIndex = 3;
		this.numberPage.Controls.Add(this.descriptionLabel);
		this.numberPage.Controls.Add(this.localeComboBox);
		this.numberPage.Controls.Add(this.localeLabel);
		this.numberPage.Controls.Add(this.timeListBox);
		this.numberPage.Controls.Add(this.customFormatListBox);
		this.numberPage.Controls.Add(this.customFormatTextBox);
		this.numberPage.Controls.Add(this.dateListBox);
		this.numberPage.Controls.Add(this.typeLabel);
		this.numberPage.Controls.Add(this.thousandSeparatorCheckBox);
		this.numberPage.Controls.Add(this.negativeNumbersListBox);
		this.numberPage.Controls.Add(this.negativeNumbersLabel);
		this.numberPage.Controls.Add(this.symbolComboBox);
		this.numberPage.Controls.Add(this.symbolLabel);
		this.numberPage.Controls.Add(this.decimalPlacesUpDown);
		this.numberPage.Controls.Add(this.decimalPlacesLabel);
		this.numberPage.Controls.Add(this.sampleGroup);
		this.numberPage.Controls.Add(this.categoryListBox);
		this.numberPage.Controls.Add(this.categoryLabel);
		this.numberPage.Location = new Point(4, 22);
		this.numberPage.Name = StringPool.Lookup(-187772121);
		this.numberPage.Size = new Size(382, 353);
		this.numberPage.TabIndex = 5;
		this.numberPage.Text = this.grid.ccox(StringPool.Lookup(-187763702));
		this.descriptionLabel.Location = new Point(5, 261);
		this.descriptionLabel.Name = StringPool.Lookup(-187772108);
		this.descriptionLabel.Size = new Size(372, 53);
		this.descriptionLabel.TabIndex = 2;
		this.localeComboBox.Items.AddRange(new object[]
		{
			StringPool.Lookup(-187772153),
			StringPool.Lookup(-187772539),
			StringPool.Lookup(-187772141),
			StringPool.Lookup(-187771922),
			StringPool.Lookup(-187771909)
		});
		this.localeComboBox.Location = new Point(131, 224);
		this.localeComboBox.Name = StringPool.Lookup(-187771951);
		this.localeComboBox.Size = new Size(246, 21);
		this.localeComboBox.TabIndex = 17;
		this.localeComboBox.SelectedIndexChanged += this.OnLocaleChanged;
		this.localeLabel.AutoSize = true;
		this.localeLabel.Location = new Point(131, 201);
		this.localeLabel.Name = StringPool.Lookup(-187772000);
		this.localeLabel.Size = new Size(41, 13);
		this.localeLabel.TabIndex = 16;
		this.localeLabel.Text = this.grid.ccox(StringPool.Lookup(-187764022));
		this.localeLabel.Click += this.OnLocaleLabelClick;
		this.timeListBox.Location = new Point(131, 97);
		this.timeListBox.Name = StringPool.Lookup(-187771971);
		this.timeListBox.Size = new Size(246, 95);
		this.timeListBox.TabIndex = 15;
		this.timeListBox.Visible = false;
		this.timeListBox.SelectedIndexChanged += this.OnTimeSelected;
		this.customFormatListBox.Location = new Point(131, 119);
		this.customFormatListBox.Name = StringPool.Lookup(-187772017);
		this.customFormatListBox.ScrollAlwaysVisible = true;
		this.customFormatListBox.Size = new Size(246, 69);
		this.customFormatListBox.TabIndex = 14;
		this.customFormatListBox.Visible = false;
		this.customFormatListBox.SelectedIndexChanged += this.OnCustomFormatSelected;
		this.customFormatTextBox.Font = new Font(StringPool.Lookup(-187707122), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.customFormatTextBox.Location = new Point(131, 92);
		this.customFormatTextBox.Name = StringPool.Lookup(-187772001);
		this.customFormatTextBox.Size = new Size(246, 21);
		this.customFormatTextBox.TabIndex = 13;
		this.customFormatTextBox.Visible = false;
		this.dateListBox.Location = new Point(131, 99);
		this.dateListBox.Name = StringPool.Lookup(-187772305);
		this.dateListBox.Size = new Size(246, 95);
		this.dateListBox.TabIndex = 12;
		this.dateListBox.Visible = false;
		this.dateListBox.SelectedIndexChanged += this.OnDateSelected;
		this.typeLabel.Location = new Point(131, 72);
		this.typeLabel.Name = StringPool.Lookup(-187772295);
		this.typeLabel.Size = new Size(72, 19);
		this.typeLabel.TabIndex = 11;
		this.typeLabel.Text = this.grid.ccox(StringPool.Lookup(-187762802));
		this.typeLabel.Visible = false;
		this.thousandSeparatorCheckBox.Location = new Point(131, 103);
		this.thousandSeparatorCheckBox.Name = StringPool.Lookup(-187772329);
		this.thousandSeparatorCheckBox.Size = new Size(143, 20);
		this.thousandSeparatorCheckBox.TabIndex = 10;
		this.thousandSeparatorCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763075));
		this.thousandSeparatorCheckBox.Visible = false;
		this.thousandSeparatorCheckBox.CheckedChanged += this.OnThousandSeparatorChanged;
		this.negativeNumbersListBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.negativeNumbersListBox.ItemHeight = 17;
		this.negativeNumbersListBox.Location = new Point(223, 133);
		this.negativeNumbersListBox.Name = StringPool.Lookup(-187772384);
		this.negativeNumbersListBox.Size = new Size(158, 132);
		this.negativeNumbersListBox.TabIndex = 9;
		this.negativeNumbersListBox.Visible = false;
		this.negativeNumbersListBox.DrawItem += this.OnNegativeNumberDrawItem;
		this.negativeNumbersListBox.SelectedIndexChanged += this.OnNegativeNumberSelected;
		this.negativeNumbersLabel.Location = new Point(131, 136);
		this.negativeNumbersLabel.Name = StringPool.Lookup(-187772366);
		this.negativeNumbersLabel.Size = new Size(86, 19);
		this.negativeNumbersLabel.TabIndex = 8;
		this.negativeNumbersLabel.Text = this.grid.ccox(StringPool.Lookup(-187763674));
		this.negativeNumbersLabel.Visible = false;
		this.symbolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		this.symbolComboBox.Location = new Point(223, 100);
		this.symbolComboBox.Name = StringPool.Lookup(-187772404);
		this.symbolComboBox.Size = new Size(154, 21);
		this.symbolComboBox.TabIndex = 7;
		this.symbolComboBox.Visible = false;
		this.symbolComboBox.SelectedIndexChanged += this.OnSymbolChanged;
		this.symbolLabel.Location = new Point(131, 100);
		this.symbolLabel.Name = StringPool.Lookup(-187772388);
		this.symbolLabel.Size = new Size(46, 19);
		this.symbolLabel.TabIndex = 6;
		this.symbolLabel.Text = this.grid.ccox(StringPool.Lookup(-187762905));
		this.symbolLabel.Visible = false;
		this.decimalPlacesUpDown.Location = new Point(223, 72);
		this.decimalPlacesUpDown.Maximum = new decimal(new int[]
		{
			30,
			0,
			0,
			0
		});
		this.decimalPlacesUpDown.Name = StringPool.Lookup(-187772180);
		this.decimalPlacesUpDown.Size = new Size(86, 21);
		this.decimalPlacesUpDown.TabIndex = 5;
		this.decimalPlacesUpDown.Visible = false;
		this.decimalPlacesUpDown.ValueChanged += this.OnDecimalPlacesChanged;
		this.decimalPlacesLabel.Location = new Point(131, 72);
		this.decimalPlacesLabel.Name = StringPool.Lookup(-187772219);
		this.decimalPlacesLabel.Size = new Size(80, 19);
		this.decimalPlacesLabel.TabIndex = 4;
		this.decimalPlacesLabel.Text = this.grid.ccox(StringPool.Lookup(-187763730));
		this.decimalPlacesLabel.Visible = false;
		this.sampleGroup.Controls.Add(this.sampleLabel);
		this.sampleGroup.Location = new Point(131, 7);
		this.sampleGroup.Name = StringPool.Lookup(-187772206);
		this.sampleGroup.Size = new Size(252, 52);
		this.sampleGroup.TabIndex = 3;
		this.sampleGroup.TabStop = false;
		this.sampleGroup.Text = this.grid.ccox(StringPool.Lookup(-187763556));
		this.sampleLabel.Location = new Point(17, 21);
		this.sampleLabel.Name = StringPool.Lookup(-187772254);
		this.sampleLabel.Size = new Size(217, 20);
		this.sampleLabel.TabIndex = 0;
		ListBox.ObjectCollection categoryItems = this.categoryListBox.Items;
		object[] splitItems = this.grid.ccox(StringPool.Lookup(-187764034)).Split(new char[]
		{
			','
		});
		categoryItems.AddRange(splitItems);
		this.categoryListBox.Location = new Point(6, 33);
		this.categoryListBox.Name = StringPool.Lookup(-187772238);
		this.categoryListBox.Size = new Size(100, 212);
		this.categoryListBox.TabIndex = 1;
		this.categoryListBox.SelectedIndexChanged += this.OnCategorySelected;
		this.categoryLabel.Location = new Point(6, 7);
		this.categoryLabel.Name = StringPool.Lookup(-187772276);
		this.categoryLabel.Size = new Size(71, 19);
		this.categoryLabel.TabIndex = 0;
		this.categoryLabel.Text = this.grid.ccox(StringPool.Lookup(-187763936));
		this.alignmentPage.Controls.Add(this.textControlGroup);
		this.alignmentPage.Controls.Add(this.textAlignmentGroup);
		this.alignmentPage.Location = new Point(4, 22);
		this.alignmentPage.Name = StringPool.Lookup(-187772269);
		this.alignmentPage.Size = new Size(382, 353);
		this.alignmentPage.TabIndex = 0;
		this.alignmentPage.Text = this.grid.ccox(StringPool.Lookup(-187763867));
		this.textControlGroup.Controls.Add(this.flagThreeCheckBox);
		this.textControlGroup.Controls.Add(this.flagTwoCheckBox);
		this.textControlGroup.Controls.Add(this.flagOneCheckBox);
		this.textControlGroup.Location = new Point(8, 136);
		this.textControlGroup.Name = StringPool.Lookup(-187771539);
		this.textControlGroup.Size = new Size(208, 104);
		this.textControlGroup.TabIndex = 3;
		this.textControlGroup.TabStop = false;
		this.textControlGroup.Text = this.grid.ccox(StringPool.Lookup(-187762728));
		this.flagThreeCheckBox.Location = new Point(16, 72);
		this.flagThreeCheckBox.Name = StringPool.Lookup(-187771523);
		this.flagThreeCheckBox.Size = new Size(104, 16);
		this.flagThreeCheckBox.TabIndex = 2;
		this.flagThreeCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763636));
		this.flagTwoCheckBox.Location = new Point(16, 48);
		this.flagTwoCheckBox.Name = StringPool.Lookup(-187771570);
		this.flagTwoCheckBox.Size = new Size(104, 16);
		this.flagTwoCheckBox.TabIndex = 1;
		this.flagTwoCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187762838));
		this.flagOneCheckBox.Location = new Point(16, 24);
		this.flagOneCheckBox.Name = StringPool.Lookup(-187771554);
		this.flagOneCheckBox.Size = new Size(104, 16);
		this.flagOneCheckBox.TabIndex = 0;
		this.flagOneCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763166));
		this.flagOneCheckBox.ThreeState = true;
		this.textAlignmentGroup.Controls.Add(this.verticalComboBox);
		this.textAlignmentGroup.Controls.Add(this.horizontalComboBox);
		this.textAlignmentGroup.Controls.Add(this.verticalLabel);
		this.textAlignmentGroup.Controls.Add(this.horizontalLabel);
		this.textAlignmentGroup.Location = new Point(8, 8);
		this.textAlignmentGroup.Name = StringPool.Lookup(-187771608);
		this.textAlignmentGroup.Size = new Size(208, 120);
		this.textAlignmentGroup.TabIndex = 1;
		this.textAlignmentGroup.TabStop = false;
		this.textAlignmentGroup.Text = this.grid.ccox(StringPool.Lookup(-187762883));
		this.verticalComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		ComboBox.ObjectCollection verticalItems = this.verticalComboBox.Items;
		splitItems = this.grid.ccox(StringPool.Lookup(-187762692)).Split(new char[]
		{
			','
		});
		verticalItems.AddRange(splitItems);
		this.verticalComboBox.Location = new Point(72, 56);
		this.verticalComboBox.Name = StringPool.Lookup(-187771592);
		this.verticalComboBox.Size = new Size(120, 21);
		this.verticalComboBox.TabIndex = 3;
		this.horizontalComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		ComboBox.ObjectCollection horizontalItems = this.horizontalComboBox.Items;
		splitItems = this.grid.ccox(StringPool.Lookup(-187762928)).Split(new char[]
		{
			','
		});
		horizontalItems.AddRange(splitItems);
		this.horizontalComboBox.Location = new Point(72, 24);
		this.horizontalComboBox.Name = StringPool.Lookup(-187771640);
		this.horizontalComboBox.Size = new Size(120, 21);
		this.horizontalComboBox.TabIndex = 2;
		this.verticalLabel.Location = new Point(8, 56);
		this.verticalLabel.Name = StringPool.Lookup(-187788079);
		this.verticalLabel.Size = new Size(64, 16);
		this.verticalLabel.TabIndex = 1;
		this.verticalLabel.Text = this.grid.ccox(StringPool.Lookup(-187763126));
		this.horizontalLabel.Location = new Point(8, 24);
		this.horizontalLabel.Name = StringPool.Lookup(-187788259);
		this.horizontalLabel.Size = new Size(64, 16);
		this.horizontalLabel.TabIndex = 0;
		this.horizontalLabel.Text = this.grid.ccox(StringPool.Lookup(-187764216));
		this.borderPage.Controls.Add(this.lineGroup);
		this.borderPage.Controls.Add(this.borderGroup);
		this.borderPage.Controls.Add(this.presetsGroup);
		this.borderPage.Location = new Point(4, 22);
		this.borderPage.Name = StringPool.Lookup(-187771624);
		this.borderPage.Size = new Size(382, 353);
		this.borderPage.TabIndex = 2;
		this.borderPage.Text = this.grid.ccox(StringPool.Lookup(-187763844));
		this.lineGroup.Controls.Add(this.lineColorSwatch);
		this.lineGroup.Controls.Add(this.lineColorLabel);
		this.lineGroup.Controls.Add(this.lineStyleListBox);
		this.lineGroup.Location = new Point(240, 8);
		this.lineGroup.Name = StringPool.Lookup(-187771415);
		this.lineGroup.Size = new Size(144, 256);
		this.lineGroup.TabIndex = 3;
		this.lineGroup.TabStop = false;
		this.lineGroup.Text = this.grid.ccox(StringPool.Lookup(-187763970));
		this.lineColorSwatch.BackColor = Color.Black;
		this.lineColorSwatch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.lineColorSwatch.Location = new Point(48, 208);
		this.lineColorSwatch.Name = StringPool.Lookup(-187771399);
		this.lineColorSwatch.Size = new Size(24, 18);
		this.lineColorSwatch.TabIndex = 15;
		this.lineColorSwatch.Click += this.OnLineColorClick;
		this.lineColorLabel.Location = new Point(8, 208);
		this.lineColorLabel.Name = StringPool.Lookup(-187771436);
		this.lineColorLabel.Size = new Size(40, 16);
		this.lineColorLabel.TabIndex = 14;
		this.lineColorLabel.Text = this.grid.ccox(StringPool.Lookup(-187763949));
		this.lineStyleListBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.lineStyleListBox.Items.AddRange(new object[]
		{
			StringPool.Lookup(-187721598),
			StringPool.Lookup(-187720485),
			StringPool.Lookup(-187711090),
			StringPool.Lookup(-187771430),
			StringPool.Lookup(-187771486),
			StringPool.Lookup(-187771478),
			StringPool.Lookup(-187769318),
			StringPool.Lookup(-187771470),
			StringPool.Lookup(-187769118),
			StringPool.Lookup(-187769110),
			StringPool.Lookup(-187769102),
			StringPool.Lookup(-187771462)
		});
		this.lineStyleListBox.Location = new Point(8, 24);
		this.lineStyleListBox.Name = StringPool.Lookup(-187771507);
		this.lineStyleListBox.Size = new Size(128, 147);
		this.lineStyleListBox.TabIndex = 0;
		this.lineStyleListBox.DrawItem += this.OnLineStyleDrawItem;
		this.borderGroup.Controls.Add(this.diagonalUpCheckBox);
		this.borderGroup.Controls.Add(this.diagonalDownCheckBox);
		this.borderGroup.Controls.Add(this.bottomBorderCheckBox);
		this.borderGroup.Controls.Add(this.topBorderCheckBox);
		this.borderGroup.Controls.Add(this.rightBorderCheckBox);
		this.borderGroup.Controls.Add(this.leftBorderCheckBox);
		this.borderGroup.Controls.Add(this.borderPreviewPanel);
		this.borderGroup.Location = new Point(8, 80);
		this.borderGroup.Name = StringPool.Lookup(-187771490);
		this.borderGroup.Size = new Size(224, 184);
		this.borderGroup.TabIndex = 2;
		this.borderGroup.TabStop = false;
		this.borderGroup.Text = this.grid.ccox(StringPool.Lookup(-187763844));
		this.diagonalUpCheckBox.Location = new Point(8, 144);
		this.diagonalUpCheckBox.Name = StringPool.Lookup(-187771794);
		this.diagonalUpCheckBox.Size = new Size(80, 16);
		this.diagonalUpCheckBox.TabIndex = 6;
		this.diagonalUpCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763807));
		this.diagonalUpCheckBox.CheckedChanged += this.OnDiagonalUpChanged;
		this.diagonalDownCheckBox.Location = new Point(8, 120);
		this.diagonalDownCheckBox.Name = StringPool.Lookup(-187771783);
		this.diagonalDownCheckBox.Size = new Size(96, 16);
		this.diagonalDownCheckBox.TabIndex = 5;
		this.diagonalDownCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763763));
		this.diagonalDownCheckBox.CheckedChanged += this.OnDiagonalDownChanged;
		this.bottomBorderCheckBox.Location = new Point(8, 96);
		this.bottomBorderCheckBox.Name = StringPool.Lookup(-187771832);
		this.bottomBorderCheckBox.Size = new Size(80, 16);
		this.bottomBorderCheckBox.TabIndex = 4;
		this.bottomBorderCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763894));
		this.bottomBorderCheckBox.CheckedChanged += this.OnBottomBorderChanged;
		this.topBorderCheckBox.Location = new Point(8, 72);
		this.topBorderCheckBox.Name = StringPool.Lookup(-187771813);
		this.topBorderCheckBox.Size = new Size(80, 16);
		this.topBorderCheckBox.TabIndex = 3;
		this.topBorderCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187762755));
		this.topBorderCheckBox.CheckedChanged += this.OnTopBorderChanged;
		this.rightBorderCheckBox.Location = new Point(8, 48);
		this.rightBorderCheckBox.Name = StringPool.Lookup(-187771862);
		this.rightBorderCheckBox.Size = new Size(80, 16);
		this.rightBorderCheckBox.TabIndex = 2;
		this.rightBorderCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763583));
		this.rightBorderCheckBox.CheckedChanged += this.OnRightBorderChanged;
		this.leftBorderCheckBox.Location = new Point(8, 24);
		this.leftBorderCheckBox.Name = StringPool.Lookup(-187771899);
		this.leftBorderCheckBox.Size = new Size(80, 16);
		this.leftBorderCheckBox.TabIndex = 1;
		this.leftBorderCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187763998));
		this.leftBorderCheckBox.CheckedChanged += this.OnLeftBorderChanged;
		this.borderPreviewPanel.BackColor = SystemColors.ControlLightLight;
		this.borderPreviewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.borderPreviewPanel.Location = new Point(104, 24);
		this.borderPreviewPanel.Name = StringPool.Lookup(-187769422);
		this.borderPreviewPanel.Size = new Size(112, 144);
		this.borderPreviewPanel.TabIndex = 0;
		this.borderPreviewPanel.Paint += this.OnBorderPreviewPaint;
		this.presetsGroup.Controls.Add(this.outlineButton);
		this.presetsGroup.Controls.Add(this.noneButton);
		this.presetsGroup.Location = new Point(8, 8);
		this.presetsGroup.Name = StringPool.Lookup(-187771884);
		this.presetsGroup.Size = new Size(224, 64);
		this.presetsGroup.TabIndex = 1;
		this.presetsGroup.TabStop = false;
		this.presetsGroup.Text = this.grid.ccox(StringPool.Lookup(-187763463));
		this.outlineButton.Location = new Point(88, 24);
		this.outlineButton.Name = StringPool.Lookup(-187771676);
		this.outlineButton.Size = new Size(56, 24);
		this.outlineButton.TabIndex = 1;
		this.outlineButton.Text = this.grid.ccox(StringPool.Lookup(-187763488));
		this.outlineButton.Click += this.OnOutlineClick;
		this.noneButton.Location = new Point(16, 24);
		this.noneButton.Name = StringPool.Lookup(-187771657);
		this.noneButton.Size = new Size(56, 24);
		this.noneButton.TabIndex = 0;
		this.noneButton.Text = this.grid.ccox(StringPool.Lookup(-187763650));
		this.noneButton.Click += this.OnNoneClick;
		this.fontPage.Controls.Add(this.backgroundSwatch);
		this.fontPage.Controls.Add(this.backgroundLabel);
		this.fontPage.Controls.Add(this.previewGroup);
		this.fontPage.Controls.Add(this.fontColorSwatch);
		this.fontPage.Controls.Add(this.fontColorLabel);
		this.fontPage.Controls.Add(this.strikeoutCheckBox);
		this.fontPage.Controls.Add(this.underlineCheckBox);
		this.fontPage.Controls.Add(this.fontSizeListBox);
		this.fontPage.Controls.Add(this.fontStyleListBox);
		this.fontPage.Controls.Add(this.fontFamilyListBox);
		this.fontPage.Controls.Add(this.fontSizeTextBox);
		this.fontPage.Controls.Add(this.fontStyleTextBox);
		this.fontPage.Controls.Add(this.fontSizeLabel);
		this.fontPage.Controls.Add(this.fontStyleLabel);
		this.fontPage.Controls.Add(this.fontLabel);
		this.fontPage.Controls.Add(this.fontFamilyTextBox);
		this.fontPage.Location = new Point(4, 22);
		this.fontPage.Name = StringPool.Lookup(-187771707);
		this.fontPage.Size = new Size(382, 353);
		this.fontPage.TabIndex = 1;
		this.fontPage.Text = this.grid.ccox(StringPool.Lookup(-187763781));
		this.backgroundSwatch.BackColor = SystemColors.ActiveCaptionText;
		this.backgroundSwatch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.backgroundSwatch.Location = new Point(72, 256);
		this.backgroundSwatch.Name = StringPool.Lookup(-187771704);
		this.backgroundSwatch.Size = new Size(24, 18);
		this.backgroundSwatch.TabIndex = 16;
		this.backgroundSwatch.Click += this.OnBackgroundColorClick;
		this.backgroundLabel.Location = new Point(8, 256);
		this.backgroundLabel.Name = StringPool.Lookup(-187771739);
		this.backgroundLabel.Size = new Size(64, 16);
		this.backgroundLabel.TabIndex = 15;
		this.backgroundLabel.Text = this.grid.ccox(StringPool.Lookup(-187763912));
		this.previewGroup.Controls.Add(this.previewLabel);
		this.previewGroup.Location = new Point(176, 176);
		this.previewGroup.Name = StringPool.Lookup(-187769237);
		this.previewGroup.Size = new Size(208, 104);
		this.previewGroup.TabIndex = 14;
		this.previewGroup.TabStop = false;
		this.previewGroup.Text = this.grid.ccox(StringPool.Lookup(-187763498));
		this.previewLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		this.previewLabel.BackColor = SystemColors.ActiveCaptionText;
		this.previewLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.previewLabel.Location = new Point(8, 53);
		this.previewLabel.Name = StringPool.Lookup(-187769221);
		this.previewLabel.Size = new Size(192, 43);
		this.previewLabel.TabIndex = 0;
		this.previewLabel.Text = StringPool.Lookup(-187771736);
		this.previewLabel.TextAlign = ContentAlignment.MiddleCenter;
		this.fontColorSwatch.BackColor = SystemColors.ControlText;
		this.fontColorSwatch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.fontColorSwatch.Location = new Point(72, 232);
		this.fontColorSwatch.Name = StringPool.Lookup(-187769255);
		this.fontColorSwatch.Size = new Size(24, 18);
		this.fontColorSwatch.TabIndex = 13;
		this.fontColorSwatch.Click += this.OnFontColorClick;
		this.fontColorLabel.Location = new Point(8, 232);
		this.fontColorLabel.Name = StringPool.Lookup(-187769302);
		this.fontColorLabel.Size = new Size(64, 16);
		this.fontColorLabel.TabIndex = 12;
		this.fontColorLabel.Text = this.grid.ccox(StringPool.Lookup(-187763817));
		this.strikeoutCheckBox.Location = new Point(16, 200);
		this.strikeoutCheckBox.Name = StringPool.Lookup(-187769287);
		this.strikeoutCheckBox.Size = new Size(104, 24);
		this.strikeoutCheckBox.TabIndex = 10;
		this.strikeoutCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187762880));
		this.strikeoutCheckBox.ThreeState = true;
		this.strikeoutCheckBox.Click += this.OnStrikeoutClick;
		this.underlineCheckBox.Location = new Point(16, 176);
		this.underlineCheckBox.Name = StringPool.Lookup(-187769335);
		this.underlineCheckBox.Size = new Size(104, 24);
		this.underlineCheckBox.TabIndex = 9;
		this.underlineCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187762790));
		this.underlineCheckBox.ThreeState = true;
		this.underlineCheckBox.Click += this.OnUnderlineClick;
		this.fontSizeListBox.Items.AddRange(new object[]
		{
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
			StringPool.Lookup(-187772570)
		});
		this.fontSizeListBox.Location = new Point(312, 48);
		this.fontSizeListBox.Name = StringPool.Lookup(-187772567);
		this.fontSizeListBox.Size = new Size(72, 108);
		this.fontSizeListBox.TabIndex = 8;
		this.fontSizeListBox.SelectedIndexChanged += this.OnFontSizeSelected;
		this.fontStyleListBox.Items.AddRange(new object[]
		{
			StringPool.Lookup(-187813012),
			StringPool.Lookup(-187813049),
			StringPool.Lookup(-187813006),
			StringPool.Lookup(-187772552)
		});
		this.fontStyleListBox.Location = new Point(208, 48);
		this.fontStyleListBox.Name = StringPool.Lookup(-187772598);
		this.fontStyleListBox.Size = new Size(88, 108);
		this.fontStyleListBox.TabIndex = 7;
		this.fontStyleListBox.SelectedIndexChanged += this.OnFontStyleSelected;
		this.fontFamilyListBox.Location = new Point(16, 48);
		this.fontFamilyListBox.Name = StringPool.Lookup(-187772636);
		this.fontFamilyListBox.Size = new Size(176, 108);
		this.fontFamilyListBox.TabIndex = 6;
		this.fontFamilyListBox.SelectedIndexChanged += this.OnFontFamilySelected;
		this.fontSizeTextBox.Location = new Point(304, 24);
		this.fontSizeTextBox.MaxLength = 8;
		this.fontSizeTextBox.Name = StringPool.Lookup(-187772624);
		this.fontSizeTextBox.Size = new Size(80, 21);
		this.fontSizeTextBox.TabIndex = 5;
		this.fontSizeTextBox.TextChanged += this.OnFontSizeTextChanged;
		this.fontStyleTextBox.Location = new Point(200, 24);
		this.fontStyleTextBox.Name = StringPool.Lookup(-187772670);
		this.fontStyleTextBox.Size = new Size(96, 21);
		this.fontStyleTextBox.TabIndex = 4;
		this.fontSizeLabel.Location = new Point(312, 8);
		this.fontSizeLabel.Name = StringPool.Lookup(-187772641);
		this.fontSizeLabel.Size = new Size(64, 16);
		this.fontSizeLabel.TabIndex = 3;
		this.fontSizeLabel.Text = this.grid.ccox(StringPool.Lookup(-187764114));
		this.fontStyleLabel.Location = new Point(200, 8);
		this.fontStyleLabel.Name = StringPool.Lookup(-187772446);
		this.fontStyleLabel.Size = new Size(72, 16);
		this.fontStyleLabel.TabIndex = 2;
		this.fontStyleLabel.Text = this.grid.ccox(StringPool.Lookup(-187764154));
		this.fontLabel.Location = new Point(8, 8);
		this.fontLabel.Name = StringPool.Lookup(-187775482);
		this.fontLabel.Size = new Size(40, 16);
		this.fontLabel.TabIndex = 1;
		this.fontLabel.Text = this.grid.ccox(StringPool.Lookup(-187763781)) + StringPool.Lookup(-187745934);
		this.fontFamilyTextBox.Location = new Point(8, 24);
		this.fontFamilyTextBox.Name = StringPool.Lookup(-187772431);
		this.fontFamilyTextBox.Size = new Size(184, 21);
		this.fontFamilyTextBox.TabIndex = 0;
		this.protectionPage.Controls.Add(this.extraOptionCheckBox);
		this.protectionPage.Controls.Add(this.optionCheckBox);
		this.protectionPage.Location = new Point(4, 22);
		this.protectionPage.Name = StringPool.Lookup(-187771717);
		this.protectionPage.Size = new Size(382, 353);
		this.protectionPage.TabIndex = 4;
		this.protectionPage.Text = this.grid.ccox(StringPool.Lookup(-187763537));
		this.extraOptionCheckBox.Location = new Point(16, 32);
		this.extraOptionCheckBox.Name = StringPool.Lookup(-187771756);
		this.extraOptionCheckBox.Size = new Size(104, 24);
		this.extraOptionCheckBox.TabIndex = 12;
		this.extraOptionCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187764174));
		this.optionCheckBox.Location = new Point(16, 8);
		this.optionCheckBox.Name = StringPool.Lookup(-187771036);
		this.optionCheckBox.Size = new Size(104, 24);
		this.optionCheckBox.TabIndex = 11;
		this.optionCheckBox.Text = this.grid.ccox(StringPool.Lookup(-187764064));
		this.optionCheckBox.CheckedChanged += this.OnOptionChanged;
		base.AutoScaleBaseSize = new Size(5, 14);
		base.ClientSize = new Size(471, 434);
		base.Controls.Add(this.tabControl);
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.okButton);
		base.Font = new Font(StringPool.Lookup(-187707122), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		base.Name = StringPool.Lookup(-187771020);
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterParent;
		this.Text = this.grid.ccox(StringPool.Lookup(-187764135));
		this.tabControl.ResumeLayout(false);
		this.numberPage.ResumeLayout(false);
		this.numberPage.PerformLayout();
		((ISupportInitialize)this.decimalPlacesUpDown).EndInit();
		this.sampleGroup.ResumeLayout(false);
		this.alignmentPage.ResumeLayout(false);
		this.textControlGroup.ResumeLayout(false);
		this.textAlignmentGroup.ResumeLayout(false);
		this.borderPage.ResumeLayout(false);
		this.lineGroup.ResumeLayout(false);
		this.borderGroup.ResumeLayout(false);
		this.presetsGroup.ResumeLayout(false);
		this.fontPage.ResumeLayout(false);
		this.fontPage.PerformLayout();
		this.previewGroup.ResumeLayout(false);
		this.protectionPage.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Returns horizontalComboBox's selected index, -1 when nothing is selected.
	/// </summary>
	public int GetCategoryIndex()
	{
		return this.horizontalComboBox.SelectedIndex;
	}

	public void SetCategoryIndex(int index)
	{
		this.horizontalComboBox.SelectedIndex = index;
	}

	/// <summary>
	/// Returns verticalComboBox's selected index, -1 when nothing is selected.
	/// </summary>
	public int GetNegativeIndex()
	{
		return this.verticalComboBox.SelectedIndex;
	}

	public void SetNegativeIndex(int index)
	{
		this.verticalComboBox.SelectedIndex = index;
	}

	/// <summary>
	/// Checked is also true when a three-state box is indeterminate, so a mixed state reads as
	/// true. IsFlagOneSet reads the same box.
	/// </summary>
	public bool IsFlagOneChecked()
	{
		return this.flagOneCheckBox.Checked;
	}

	public void SetFlagOneChecked(bool value)
	{
		this.flagOneCheckBox.Checked = value;
	}

	public bool IsFlagTwoChecked()
	{
		return this.flagTwoCheckBox.Checked;
	}

	public void SetFlagTwoChecked(bool value)
	{
		this.flagTwoCheckBox.Checked = value;
	}

	public bool IsFlagThreeChecked()
	{
		return this.flagThreeCheckBox.Checked;
	}

	public void SetFlagThreeChecked(bool value)
	{
		this.flagThreeCheckBox.Checked = value;
	}

	/// <summary>
	/// A null name clears both the list selection and the field. FontFamily's constructor throws
	/// for a name that is not installed. FindString matches by prefix and returns -1 when nothing
	/// matches, which clears the list selection.
	/// </summary>
	public void SelectFontFamily(string familyName)
	{
		if (familyName == null)
		{
			this.fontFamilyListBox.ClearSelected();
			this.selectedFontFamily = null;
			return;
		}
		this.selectedFontFamily = new FontFamily(familyName);
		// Setting SelectedIndex raises OnFontFamilySelected. Once updatesEnabled is true, that
		// handler's UpdatePreview replaces selectedFontFamily with FontFamily.Families at the
		// matched index.
		this.fontFamilyListBox.SelectedIndex = this.fontFamilyListBox.FindString(familyName);
	}

	/// <summary>
	/// -1 clears the size list and marks the size as unset. Any other size is selected, and
	/// inserted into the list first if it is missing.
	/// </summary>
	public void SelectFontSize(float size)
	{
		if (size == -1f)
		{
			this.fontSizeListBox.ClearSelected();
			this.selectedFontSize = -1f;
			return;
		}
		this.selectedFontSize = size;
		this.SelectFontSizeItem(size);
	}

	/// <summary>
	/// -1 clears the style list. Any other index selects it, which raises OnFontStyleSelected, and
	/// that handler stores the same index again.
	/// </summary>
	public void SelectFontStyleIndex(int index)
	{
		this.selectedStyleIndex = index;
		if (index == -1)
		{
			this.fontStyleListBox.ClearSelected();
			return;
		}
		this.fontStyleListBox.SelectedIndex = index;
	}

	/// <summary>
	/// -1 shows indeterminate, 1 checked, and any other value unchecked. Setting the state from
	/// code raises no Click, so strikeoutState is stored here directly.
	/// </summary>
	public void SetStrikeoutState(int state)
	{
		this.strikeoutState = state;
		if (state == -1)
		{
			this.strikeoutCheckBox.CheckState = CheckState.Indeterminate;
			return;
		}
		if (state == 1)
		{
			this.strikeoutCheckBox.Checked = true;
			return;
		}
		this.strikeoutCheckBox.Checked = false;
	}

	/// <summary>
	/// Same encoding as SetStrikeoutState, for the underline box and underlineState.
	/// </summary>
	public void SetUnderlineState(int state)
	{
		this.underlineState = state;
		if (state == -1)
		{
			this.underlineCheckBox.CheckState = CheckState.Indeterminate;
			return;
		}
		if (state == 1)
		{
			this.underlineCheckBox.Checked = true;
			return;
		}
		this.underlineCheckBox.Checked = false;
	}

	/// <summary>
	/// Returns a new Font that the caller owns, or null when the family or size is unset. The style
	/// is whatever UpdatePreview last computed, including its fallback.
	/// </summary>
	public Font BuildSelectedFont()
	{
		if (this.selectedFontFamily != null && this.selectedFontSize != -1f)
		{
			return new Font(this.selectedFontFamily, this.selectedFontSize, this.selectedFontStyle);
		}
		return null;
	}

	/// <summary>
	/// Selects the list item whose text matches size.ToString() exactly. If none matches, inserts
	/// the size after the last smaller item. For items 8, 10 and 12 and size 11, the last smaller
	/// item is 10 at index 1, so 11 goes in at index 2. A size below every item ends with
	/// insertIndex -1 + 1 = 0. Every item must parse as a float.
	/// </summary>
	private void SelectFontSizeItem(float size)
	{
		int index = this.fontSizeListBox.FindStringExact(size.ToString());
		if (index != -1)
		{
			this.fontSizeListBox.SelectedIndex = index;
			return;
		}
		int insertIndex = -1;
		int count = this.fontSizeListBox.Items.Count;
		for (int i = 0; i < count; i++)
		{
			float itemSize = float.Parse((string)this.fontSizeListBox.Items[i]);
			if (size > itemSize)
			{
				insertIndex = i;
			}
		}
		insertIndex++;
		this.fontSizeListBox.Items.Insert(insertIndex, size.ToString());
		this.fontSizeListBox.SelectedIndex = insertIndex;
	}

	/// <summary>
	/// The cell value that the number tab renders in its sample label through
	/// ValueFormatter.FormatValue.
	/// </summary>
	public object GetTag()
	{
		return this.tag;
	}

	public void SetTag(object value)
	{
		this.tag = value;
	}

	public string GetTextValue()
	{
		return this.textValue;
	}

	public void SetTextValue(string value)
	{
		this.textValue = value;
	}

	public int GetSelectedKind()
	{
		return this.selectedKind;
	}

	public void SetSelectedKind(int kind)
	{
		this.selectedKind = kind;
	}

	public Color GetFontColor()
	{
		return this.fontColor;
	}

	/// <summary>
	/// Also paints the swatch, because UpdatePreview reads fontColor back from the swatch.
	/// </summary>
	public void SetFontColor(Color color)
	{
		this.fontColor = color;
		this.fontColorSwatch.BackColor = this.fontColor;
	}

	public Color GetBackgroundColor()
	{
		return this.backgroundColor;
	}

	/// <summary>
	/// An Empty color is kept in the field and shown as white in the swatch.
	/// </summary>
	public void SetBackgroundColor(Color color)
	{
		this.backgroundColor = color;
		if (this.backgroundColor.IsEmpty)
		{
			this.backgroundSwatch.BackColor = Color.White;
			return;
		}
		this.backgroundSwatch.BackColor = this.backgroundColor;
	}

	public bool IsOptionChecked()
	{
		return this.optionCheckBox.Checked;
	}

	public void SetOptionChecked(bool value)
	{
		this.optionCheckBox.Checked = value;
	}

	public bool IsFlagOneSet()
	{
		return this.flagOneCheckBox.Checked;
	}

	public void SetFlagOneSet(bool value)
	{
		this.flagOneCheckBox.Checked = value;
	}

	public bool IsFlagThreeSet()
	{
		return this.flagThreeCheckBox.Checked;
	}

	public void SetFlagThreeSet(bool value)
	{
		this.flagThreeCheckBox.Checked = value;
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		base.Close();
	}

	/// <summary>
	/// Maps the selected category's text to a format string, stores it in textValue and closes with
	/// OK. A category matching none of the branches, including no selection, leaves textValue
	/// unchanged. The number and currency branches index negativeFormats by the current
	/// negative-number selection.
	/// </summary>
	private void OnOkClick(object sender, EventArgs e)
	{
		string category = (string)this.categoryListBox.SelectedItem;
		if (category == StringPool.Lookup(-187747833))
		{
			this.SetTextValue(StringPool.Lookup(-187747833));
		}
		else if (category == StringPool.Lookup(-187771071))
		{
			this.SetTextValue((string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex]);
		}
		else if (category == StringPool.Lookup(-187771052))
		{
			this.SetTextValue((string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex]);
		}
		else if (category == StringPool.Lookup(-187771099))
		{
			this.SetTextValue(this.accountingFormat);
		}
		else if (category == StringPool.Lookup(-187771084))
		{
			// ShowDateSample selects item 0 when nothing is selected, so the index used on the
			// next line is valid. The time branch below relies on ShowTimeSample in the same way.
			this.ShowDateSample();
			this.SetTextValue((string)this.dateFormats[this.dateListBox.SelectedIndex]);
		}
		else if (category == StringPool.Lookup(-187771079))
		{
			this.ShowTimeSample();
			this.SetTextValue((string)this.timeFormats[this.timeListBox.SelectedIndex]);
		}
		else if (category == StringPool.Lookup(-187771134))
		{
			this.SetTextValue(this.percentFormat);
		}
		else if (category == StringPool.Lookup(-187771107))
		{
			this.SetTextValue(this.scientificFormat);
		}
		else if (category == StringPool.Lookup(-187770900))
		{
			this.SetTextValue(StringPool.Lookup(-187819433));
		}
		else if (category == StringPool.Lookup(-187770895))
		{
			this.SetTextValue(this.customFormatTextBox.Text);
		}
		base.DialogResult = DialogResult.OK;
		base.Close();
	}

	/// <summary>
	/// The preview is refreshed even when the dialog is cancelled. fontColorChanged is set only on
	/// OK.
	/// </summary>
	private void OnFontColorClick(object sender, EventArgs e)
	{
		if (this.colorDialog.ShowDialog(this.fontColorSwatch).Equals(DialogResult.OK))
		{
			this.fontColorSwatch.BackColor = this.colorDialog.Color;
			this.fontColorChanged = true;
		}
		this.UpdatePreview();
	}

	private void OnFontSizeTextChanged(object sender, EventArgs e)
	{
		this.UpdatePreview();
	}

	/// <summary>
	/// With no selection the family text box is cleared and the preview is not refreshed.
	/// </summary>
	private void OnFontFamilySelected(object sender, EventArgs e)
	{
		if (this.fontFamilyListBox.SelectedIndex != -1)
		{
			this.fontFamilyTextBox.Text = this.fontFamilyListBox.Items[this.fontFamilyListBox.SelectedIndex].ToString();
			this.UpdatePreview();
			return;
		}
		this.fontFamilyTextBox.Text = string.Empty;
	}

	private void OnFontStyleSelected(object sender, EventArgs e)
	{
		this.selectedStyleIndex = this.fontStyleListBox.SelectedIndex;
		if (this.fontStyleListBox.SelectedIndex != -1)
		{
			this.fontStyleTextBox.Text = this.fontStyleListBox.Items[this.fontStyleListBox.SelectedIndex].ToString();
			this.UpdatePreview();
			return;
		}
		this.fontStyleTextBox.Text = string.Empty;
	}

	/// <summary>
	/// Writing the size text box raises OnFontSizeTextChanged, which refreshes the preview, so no
	/// direct call is needed here.
	/// </summary>
	private void OnFontSizeSelected(object sender, EventArgs e)
	{
		if (this.fontSizeListBox.SelectedIndex != -1)
		{
			this.fontSizeTextBox.Text = this.fontSizeListBox.Items[this.fontSizeListBox.SelectedIndex].ToString();
		}
		else
		{
			this.fontSizeTextBox.Text = string.Empty;
		}
	}

	/// <summary>
	/// Click fires after the three-state box has moved to its next state, so CheckState already
	/// holds the new value that is stored here.
	/// </summary>
	private void OnUnderlineClick(object sender, EventArgs e)
	{
		if (this.underlineCheckBox.CheckState == CheckState.Checked)
		{
			this.underlineState = 1;
		}
		else if (this.underlineCheckBox.CheckState == CheckState.Unchecked)
		{
			this.underlineState = 0;
		}
		else
		{
			this.underlineState = -1;
		}
		this.UpdatePreview();
	}

	private void OnStrikeoutClick(object sender, EventArgs e)
	{
		if (this.strikeoutCheckBox.CheckState == CheckState.Checked)
		{
			this.strikeoutState = 1;
		}
		else if (this.strikeoutCheckBox.CheckState == CheckState.Unchecked)
		{
			this.strikeoutState = 0;
		}
		else
		{
			this.strikeoutState = -1;
		}
		this.UpdatePreview();
	}

	/// <summary>
	/// If white is picked while there is no background, backgroundColor stays Empty, so "no
	/// background" survives a white pick. backgroundColorChanged is still set.
	/// </summary>
	private void OnBackgroundColorClick(object sender, EventArgs e)
	{
		if (this.colorDialog.ShowDialog(this.fontColorSwatch).Equals(DialogResult.OK))
		{
			this.backgroundSwatch.BackColor = this.colorDialog.Color;
			this.backgroundColorChanged = true;
			if (this.backgroundSwatch.BackColor == Color.White)
			{
				if (this.backgroundColor.IsEmpty)
				{
					this.backgroundColor = Color.Empty;
					this.UpdatePreview();
					return;
				}
			}
			this.backgroundColor = this.backgroundSwatch.BackColor;
		}
		this.UpdatePreview();
	}

	private void OnBorderPreviewPaint(object sender, PaintEventArgs e)
	{
		Graphics graphics = e.Graphics;
		this.DrawBorderPreview(graphics);
	}

	/// <summary>
	/// Draws line-style item i as a 65-pixel line at y = 5 + i × ItemHeight in the current line
	/// color, so item 3 at height 13 is drawn at y 44. Item 0 is drawn as text. The dash and width
	/// cases mirror GetSelectedLineStyle.
	/// </summary>
	private void OnLineStyleDrawItem(object sender, DrawItemEventArgs e)
	{
		Graphics graphics = e.Graphics;
		this.lineStyleListBox.DrawMode = DrawMode.OwnerDrawFixed;
		e.DrawBackground();
		int index = e.Index;
		int itemHeight = this.lineStyleListBox.ItemHeight;
		Point start = new Point(10, 5 + index * itemHeight),
			end = new Point(75, 5 + index * itemHeight);
		Pen pen = new Pen(this.lineColorSwatch.BackColor, 1f);
		switch (index)
		{
		case 1:
			pen.DashStyle = DashStyle.Dot;
			break;
		case 2:
			pen.DashStyle = DashStyle.Dash;
			break;
		case 3:
			pen.DashStyle = DashStyle.DashDot;
			break;
		case 4:
			pen.DashStyle = DashStyle.DashDotDot;
			break;
		case 5:
			pen.DashStyle = DashStyle.Solid;
			break;
		case 6:
			pen.DashStyle = DashStyle.Dot;
			pen.Width = 2f;
			break;
		case 7:
			pen.DashStyle = DashStyle.Dash;
			pen.Width = 2f;
			break;
		case 8:
			pen.DashStyle = DashStyle.DashDot;
			pen.Width = 2f;
			break;
		case 9:
			pen.DashStyle = DashStyle.DashDotDot;
			pen.Width = 2f;
			break;
		case 10:
			pen.DashStyle = DashStyle.Solid;
			pen.Width = 2f;
			break;
		case 11:
			pen.DashStyle = DashStyle.Solid;
			pen.Width = 3f;
			break;
		}
		if (index == 0)
		{
			Brush brush = new SolidBrush(Color.Black);
			graphics.DrawString(StringPool.Lookup(-187770940), e.Font, brush, e.Bounds);
			brush.Dispose();
		}
		else
		{
			graphics.DrawLine(pen, start, end);
		}
		pen.Dispose();
		e.DrawFocusRectangle();
	}

	/// <summary>
	/// Repaints the list so its samples use the new color. Border slots that are already set keep
	/// their old color until their check box is toggled again.
	/// </summary>
	private void OnLineColorClick(object sender, EventArgs e)
	{
		if (this.colorDialog.ShowDialog(this.lineColorSwatch).Equals(DialogResult.OK))
		{
			this.lineColorSwatch.BackColor = this.colorDialog.Color;
			this.lineStyleListBox.Invalidate();
		}
	}

	private void OnLeftBorderChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(0, this.leftBorderCheckBox.Checked);
	}

	/// <summary>
	/// Copies the current line color and style into a slot when it is enabled, and clears the slot
	/// to None and Empty when it is disabled. The style is captured at the moment of checking, so
	/// later list changes do not alter slots that are already set.
	/// </summary>
	private void SetBorderLine(int index, bool enabled)
	{
		if (this.updatesEnabled)
		{
			if (enabled)
			{
				this.borderLines[index].Color = this.lineColorSwatch.BackColor;
				this.borderLines[index].Key = this.GetSelectedLineStyle();
			}
			else
			{
				this.borderLines[index].Color = Color.Empty;
				this.borderLines[index].Key = BorderStyle2.None;
			}
			this.borderPreviewPanel.Invalidate();
		}
	}

	/// <summary>
	/// Each box that changes raises its CheckedChanged handler, which clears its slot. Boxes that
	/// are already unchecked raise nothing.
	/// </summary>
	private void OnNoneClick(object sender, EventArgs e)
	{
		this.leftBorderCheckBox.Checked = false;
		this.rightBorderCheckBox.Checked = false;
		this.topBorderCheckBox.Checked = false;
		this.bottomBorderCheckBox.Checked = false;
		this.diagonalDownCheckBox.Checked = false;
		this.diagonalUpCheckBox.Checked = false;
	}

	/// <summary>
	/// Sets the four outer sides and clears both diagonals. Sides that were already checked raise
	/// no event, so they keep their earlier style and color.
	/// </summary>
	private void OnOutlineClick(object sender, EventArgs e)
	{
		this.leftBorderCheckBox.Checked = true;
		this.rightBorderCheckBox.Checked = true;
		this.topBorderCheckBox.Checked = true;
		this.bottomBorderCheckBox.Checked = true;
		this.diagonalDownCheckBox.Checked = false;
		this.diagonalUpCheckBox.Checked = false;
	}

	private void OnOptionChanged(object sender, EventArgs e)
	{
		this.optionChecked = this.optionCheckBox.Checked;
	}

	/// <summary>
	/// Switches on the category index, whose order comes from the comma-split string in
	/// InitializeComponent. Index -1 matches no case and leaves every optional control hidden.
	/// </summary>
	private void OnCategorySelected(object sender, EventArgs e)
	{
		this.HideNumberControls();
		switch (this.categoryListBox.SelectedIndex)
		{
		case 0:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763429));
			this.ShowGeneralSample();
			break;
		case 1:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763260));
			this.decimalPlacesLabel.Visible = true;
			this.decimalPlacesUpDown.Visible = true;
			this.thousandSeparatorCheckBox.Visible = true;
			this.negativeNumbersLabel.Visible = true;
			this.negativeNumbersListBox.Visible = true;
			this.BuildNumberFormats(false);
			break;
		case 2:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763331));
			this.decimalPlacesLabel.Visible = true;
			this.decimalPlacesUpDown.Visible = true;
			this.symbolComboBox.Visible = true;
			this.symbolLabel.Visible = true;
			this.negativeNumbersLabel.Visible = true;
			this.negativeNumbersListBox.Visible = true;
			this.BuildCurrencyFormats(null, false);
			break;
		case 3:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187764077));
			this.decimalPlacesLabel.Visible = true;
			this.decimalPlacesUpDown.Visible = true;
			this.symbolComboBox.Visible = true;
			this.symbolLabel.Visible = true;
			this.BuildAccountingFormat();
			break;
		case 4:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763397));
			this.typeLabel.Visible = true;
			this.dateListBox.Visible = true;
			this.localeComboBox.Visible = true;
			this.localeLabel.Visible = true;
			this.ShowDateSample();
			break;
		case 5:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763604));
			this.typeLabel.Visible = true;
			this.timeListBox.Visible = true;
			this.localeComboBox.Visible = true;
			this.localeLabel.Visible = true;
			this.ShowTimeSample();
			break;
		case 6:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763290));
			this.decimalPlacesLabel.Visible = true;
			this.decimalPlacesUpDown.Visible = true;
			this.BuildPercentFormat();
			break;
		case 7:
			this.descriptionLabel.Text = string.Empty;
			this.decimalPlacesLabel.Visible = true;
			this.decimalPlacesUpDown.Visible = true;
			this.BuildScientificFormat();
			break;
		case 8:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763316));
			Color color = Color.Empty;
			// This case renders the cell value with an empty format string.
			this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), string.Empty, ref color);
			break;
		case 9:
			this.descriptionLabel.Text = this.grid.ccox(StringPool.Lookup(-187763367));
			this.typeLabel.Visible = true;
			this.customFormatTextBox.Visible = true;
			this.customFormatListBox.Visible = true;
			// Selecting the list item raises OnCustomFormatSelected, which copies the list text
			// into the text box. The text box is set afterwards so it ends up holding textValue.
			// The list selection does not change when textValue is not among its items.
			this.customFormatListBox.SelectedItem = this.GetTextValue();
			this.customFormatTextBox.Text = this.GetTextValue();
			break;
		}
	}

	private void ShowGeneralSample()
	{
		if (this.GetTag() != null)
		{
			this.sampleLabel.Text = this.GetTag().ToString();
			return;
		}
		this.sampleLabel.Text = string.Empty;
	}

	/// <summary>
	/// Builds five negative-number variants from one base pattern: the thousands pattern when the
	/// box is checked, the plain one otherwise, plus decimals when the count is above zero. Each
	/// variant is rendered with -1234. When apply is true, the chosen variant is written to
	/// textValue at once.
	/// </summary>
	private void BuildNumberFormats(bool apply)
	{
		int selectedIndex = this.negativeNumbersListBox.SelectedIndex;
		if (selectedIndex < 0)
		{
			selectedIndex = 0;
		}
		string format;
		if (this.thousandSeparatorCheckBox.Checked)
		{
			format = StringPool.Lookup(-187824796);
		}
		else
		{
			format = StringPool.Lookup(-187721598);
		}
		int decimals = (int)this.decimalPlacesUpDown.Value;
		if (decimals > 0)
		{
			// With two decimal places, the decimal separator string and the first two characters
			// of decimalZeros are appended to the base pattern.
			format = format + StringPool.Lookup(-187749589) + CellFormatDialog.decimalZeros.Substring(0, decimals);
		}
		this.negativeFormats.Clear();
		this.negativeFormats.Add(format + StringPool.Lookup(-187770933) + format + StringPool.Lookup(-187770918));
		this.negativeFormats.Add(format + StringPool.Lookup(-187770963) + format + StringPool.Lookup(-187770918));
		this.negativeFormats.Add(format + StringPool.Lookup(-187770959) + format);
		this.negativeFormats.Add(format + StringPool.Lookup(-187824893));
		this.negativeFormats.Add(format + StringPool.Lookup(-187771004) + format + StringPool.Lookup(-187770985));
		double value = -1234;
		this.negativeNumbersListBox.Items.Clear();
		Color color = Color.Empty;
		for (int i = 0; i < this.negativeFormats.Count; i++)
		{
			string item = ValueFormatter.FormatDouble(value, (string)this.negativeFormats[i], ref color);
			// When the formatter reports a color, a marker is appended to the item.
			// OnNegativeNumberDrawItem draws such items in red and strips the marker before
			// drawing.
			if (!color.IsEmpty)
			{
				item += StringPool.Lookup(-187769479);
			}
			this.negativeNumbersListBox.Items.Add(item);
			// The color is reset for each item so a color from one format does not mark the next.
			color = Color.Empty;
		}
		// Restores the previous selection, or index 0 when there was none, since Items.Clear
		// dropped it. The list always has five items here.
		this.negativeNumbersListBox.SelectedIndex = selectedIndex;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex], ref color);
		if (apply)
		{
			this.SetTextValue((string)this.negativeFormats[selectedIndex]);
		}
	}

	/// <summary>
	/// Builds currency variants in the same way as BuildNumberFormats, but around a currency
	/// prefix. Without a spec, the prefix comes from the selected symbol. With a spec from
	/// ParseFormatSpec, the prefix parsed from an existing format is placed before or after the
	/// number according to LiteralFirst. A symbol must be selected, because its index is looked up
	/// in currencySymbols.
	/// </summary>
	private void BuildCurrencyFormats(FormatSpec spec, bool apply)
	{
		int selectedIndex = this.negativeNumbersListBox.SelectedIndex;
		if (selectedIndex < 0)
		{
			selectedIndex = 0;
		}
		string text = StringPool.Lookup(-187824796);
		int decimals = (int)this.decimalPlacesUpDown.Value;
		if (decimals > 0)
		{
			text = text + StringPool.Lookup(-187749589) + CellFormatDialog.decimalZeros.Substring(0, decimals);
		}
		string symbol = (string)this.currencySymbols[this.symbolComboBox.SelectedIndex];
		string baseFormat = text;
		string prefix = null;
		if (spec != null)
		{
			prefix = spec.Prefix;
			if (spec.LiteralFirst)
			{
				text = prefix + (spec.HasThousands ? StringPool.Lookup(-187770985) : string.Empty) + text;
			}
			else
			{
				text = text + (spec.HasThousands ? StringPool.Lookup(-187770985) : string.Empty) + prefix;
			}
		}
		else
		{
			// A one-character symbol gets a short prefix form, with one symbol mapped to a fixed
			// prefix. Longer symbols are wrapped in the same two delimiters that ParseFormatSpec
			// scans for.
			if (symbol.Length == 1)
			{
				if (symbol == StringPool.Lookup(-187772483))
				{
					prefix = StringPool.Lookup(-187770978);
				}
				else
				{
					prefix = StringPool.Lookup(-187800408) + symbol;
				}
			}
			else
			{
				prefix = StringPool.Lookup(-187771296) + symbol + StringPool.Lookup(-187794014);
			}
			text = prefix + text;
		}
		this.negativeFormats.Clear();
		this.negativeFormats.Add(text + StringPool.Lookup(-187770933) + text + StringPool.Lookup(-187770918));
		this.negativeFormats.Add(text + StringPool.Lookup(-187770963) + text + StringPool.Lookup(-187770918));
		this.negativeFormats.Add(text + StringPool.Lookup(-187770959) + text);
		// The first three variants are shared. The last two take one form when there is no spec or
		// SuppressWhole is set, and otherwise repeat the prefix with the slash string and the bare
		// base pattern.
		if (spec != null)
		{
			if (spec.SuppressWhole)
			{
				this.negativeFormats.Add(text + StringPool.Lookup(-187771285) + text);
				this.negativeFormats.Add(text + StringPool.Lookup(-187771267) + text);
			}
			else
			{
				this.negativeFormats.Add(text + StringPool.Lookup(-187745842) + prefix + StringPool.Lookup(-187771326) + baseFormat);
				this.negativeFormats.Add(text + StringPool.Lookup(-187770959) + prefix + StringPool.Lookup(-187771326) + baseFormat);
			}
		}
		else
		{
			this.negativeFormats.Add(text + StringPool.Lookup(-187771285) + text);
			this.negativeFormats.Add(text + StringPool.Lookup(-187771267) + text);
		}
		double value = -1234;
		this.negativeNumbersListBox.Items.Clear();
		Color color = Color.Empty;
		for (int i = 0; i < this.negativeFormats.Count; i++)
		{
			string item = ValueFormatter.FormatDouble(value, (string)this.negativeFormats[i], ref color);
			if (!color.IsEmpty)
			{
				item += StringPool.Lookup(-187771307);
			}
			this.negativeNumbersListBox.Items.Add(item);
			color = Color.Empty;
		}
		this.negativeNumbersListBox.SelectedIndex = selectedIndex;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex], ref color);
		if (apply)
		{
			this.SetTextValue((string)this.negativeFormats[selectedIndex]);
		}
	}

	/// <summary>
	/// Builds one accounting string, stores it in accountingFormat and renders the sample. Symbol
	/// index 0, or no selection, builds it without a symbol. textValue is not changed; OnOkClick
	/// copies the stored string.
	/// </summary>
	private void BuildAccountingFormat()
	{
		string text = StringPool.Lookup(-187824796);
		int decimals = (int)this.decimalPlacesUpDown.Value;
		if (decimals > 0)
		{
			text = text + StringPool.Lookup(-187749589) + CellFormatDialog.decimalZeros.Substring(0, decimals);
		}
		if (this.symbolComboBox.SelectedIndex > 0)
		{
			text = StringPool.Lookup(-187824893) + (string)this.currencySymbols[this.symbolComboBox.SelectedIndex] + StringPool.Lookup(-187771304) + text;
			this.accountingFormat = text + StringPool.Lookup(-187771357) + text + StringPool.Lookup(-187771340) + (string)this.currencySymbols[this.symbolComboBox.SelectedIndex] + StringPool.Lookup(-187771330);
		}
		else
		{
			this.accountingFormat = text + StringPool.Lookup(-187771357) + text + StringPool.Lookup(-187771340) + text + StringPool.Lookup(-187771330);
		}
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), this.accountingFormat, ref color);
	}

	/// <summary>
	/// Decimal pattern plus a fixed suffix, stored in percentFormat. BuildScientificFormat below
	/// does the same with its own suffix.
	/// </summary>
	private void BuildPercentFormat()
	{
		string text = StringPool.Lookup(-187721598);
		int decimals = (int)this.decimalPlacesUpDown.Value;
		if (decimals > 0)
		{
			text = text + StringPool.Lookup(-187749589) + CellFormatDialog.decimalZeros.Substring(0, decimals);
		}
		text += StringPool.Lookup(-187807336);
		this.percentFormat = text;
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), this.percentFormat, ref color);
	}

	private void BuildScientificFormat()
	{
		string text = StringPool.Lookup(-187721598);
		int decimals = (int)this.decimalPlacesUpDown.Value;
		if (decimals > 0)
		{
			text = text + StringPool.Lookup(-187749589) + CellFormatDialog.decimalZeros.Substring(0, decimals);
		}
		text += StringPool.Lookup(-187771382);
		this.scientificFormat = text;
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), this.scientificFormat, ref color);
	}

	/// <summary>
	/// Selecting index 0 raises OnDateSelected, which calls this method again; that nested call
	/// finds a selection and renders it, and then this call renders the same sample again.
	/// </summary>
	private void ShowDateSample()
	{
		if (this.dateListBox.SelectedIndex < 0)
		{
			this.dateListBox.SelectedIndex = 0;
		}
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.dateFormats[this.dateListBox.SelectedIndex], ref color);
	}

	private void ShowTimeSample()
	{
		if (this.timeListBox.SelectedIndex < 0)
		{
			this.timeListBox.SelectedIndex = 0;
		}
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.timeFormats[this.timeListBox.SelectedIndex], ref color);
	}

	/// <summary>
	/// customFormatListBox must hold at least one item, or selecting index 0 throws. The list
	/// selection overwrites the custom text box.
	/// </summary>
	private void ShowCustomSample()
	{
		if (this.customFormatListBox.SelectedIndex < 0)
		{
			this.customFormatListBox.SelectedIndex = 0;
		}
		this.customFormatTextBox.Text = (string)this.customFormatListBox.SelectedItem;
		Color color = Color.Empty;
		this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), this.customFormatTextBox.Text, ref color);
	}

	/// <summary>
	/// Rebuilds only the category whose text matches the current selection. Number and currency
	/// pass apply as true and update textValue at once; the other three only refresh their stored
	/// strings.
	/// </summary>
	private void OnDecimalPlacesChanged(object sender, EventArgs e)
	{
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771071))
		{
			this.BuildNumberFormats(true);
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771052))
		{
			this.BuildCurrencyFormats(null, true);
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771099))
		{
			this.BuildAccountingFormat();
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771134))
		{
			this.BuildPercentFormat();
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771107))
		{
			this.BuildScientificFormat();
		}
	}

	private void OnThousandSeparatorChanged(object sender, EventArgs e)
	{
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771071))
		{
			this.BuildNumberFormats(true);
		}
	}

	private void OnSymbolChanged(object sender, EventArgs e)
	{
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771052))
		{
			this.BuildCurrencyFormats(null, true);
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771099))
		{
			this.BuildAccountingFormat();
		}
	}

	private void OnNegativeNumberSelected(object sender, EventArgs e)
	{
		Color color = Color.Empty;
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771071))
		{
			this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex], ref color);
		}
		if ((string)this.categoryListBox.SelectedItem == StringPool.Lookup(-187771052))
		{
			this.sampleLabel.Text = ValueFormatter.FormatValue(this.GetTag(), (string)this.negativeFormats[this.negativeNumbersListBox.SelectedIndex], ref color);
		}
	}

	private void OnTimeSelected(object sender, EventArgs e)
	{
		this.ShowTimeSample();
	}

	private void OnDateSelected(object sender, EventArgs e)
	{
		this.ShowDateSample();
	}

	private void OnCustomFormatSelected(object sender, EventArgs e)
	{
		this.ShowCustomSample();
	}

	/// <summary>
	/// Exact string match against the generated date list first, then the time list, so a format
	/// found in both lists resolves to the date category. Selecting the category raises
	/// OnCategorySelected before the item index is set.
	/// </summary>
	internal bool SelectMatchingFormat()
	{
		for (int i = 0; i < this.dateFormats.Count; i++)
		{
			if (this.GetTextValue() == (string)this.dateFormats[i])
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771084);
				this.dateListBox.SelectedIndex = i;
				return true;
			}
		}
		for (int j = 0; j < this.timeFormats.Count; j++)
		{
			if (this.GetTextValue() == (string)this.timeFormats[j])
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771079);
				this.timeListBox.SelectedIndex = j;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts consecutive '0' characters that start two positions after the first occurrence of the
	/// marker. If the marker starts at index 1 and indexes 3, 4 and 5 hold '0' followed by any
	/// other character, the result is 3. Without the marker the result is 0.
	/// </summary>
	public static int CountLeadingZeros(string format)
	{
		int count = 0;
		int position = format.IndexOf(StringPool.Lookup(-187825552));
		if (position >= 0)
		{
			for (int i = position + 2; i < format.Length; i++)
			{
				if (format[i] != '0')
				{
					return count;
				}
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Extracts a literal currency part from a format string. It returns null when the string is
	/// shorter than 2, lacks the digit marker, or yields no symbol text.
	/// </summary>
	public static FormatSpec ParseFormatSpec(string format)
	{
		FormatSpec spec = new FormatSpec();
		bool literalFirst = true;
		bool hasSlash = false;
		bool suppressWhole = true;
		bool hasThousands = false;
		bool hasColorTag = false;
		int symbolPosition = 0;
		string text = null;
		string prefix = null;
		if (format.Length < 2)
		{
			return null;
		}
		int digitPosition = format.IndexOf(StringPool.Lookup(-187721598));
		if (digitPosition == -1)
		{
			return null;
		}
		// A leading backslash takes the next character as the symbol at position 0. A quoted or
		// bracketed part found below replaces that text.
		if (format[0] == '\\')
		{
			text = format[1].ToString();
			symbolPosition = 0;
			prefix = StringPool.Lookup(-187800408) + text;
		}
		int quotePosition = format.IndexOf(StringPool.Lookup(-187751795));
		if (quotePosition >= 0)
		{
			symbolPosition = quotePosition;
			text = string.Empty;
			// Collects characters up to the next '"'. Without a closing quote, the text runs to
			// the end of the string and the prefix is not rebuilt from it.
			for (int i = quotePosition + 1; i < format.Length; i++)
			{
				if (format[i] == '"')
				{
					prefix = StringPool.Lookup(-187751795) + text + StringPool.Lookup(-187751795);
					break;
				}
				text += format[i].ToString();
			}
		}
		else
		{
			int bracketPosition = format.IndexOf(StringPool.Lookup(-187771296));
			if (bracketPosition >= 0)
			{
				symbolPosition = bracketPosition;
				text = string.Empty;
				// Reading starts two characters past the bracket opener and stops at ']'.
				for (int i = bracketPosition + 2; i < format.Length; i++)
				{
					if (format[i] == ']')
					{
						prefix = StringPool.Lookup(-187771296) + text + StringPool.Lookup(-187794014);
						break;
					}
					text += format[i].ToString();
				}
			}
		}
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		// True when the symbol comes before the digit marker. A leading-backslash symbol at
		// position 0 with the digit marker at 3 gives true.
		literalFirst = (symbolPosition < digitPosition);
		int slashPosition = format.IndexOf(StringPool.Lookup(-187771326));
		hasSlash = (slashPosition > 0);
		// A slash at position 0 is ignored. When the symbol trails the number, SuppressWhole stays
		// true. Otherwise it is true only if the slash comes before the last occurrence of the
		// symbol text.
		if (hasSlash)
		{
			if (!literalFirst)
			{
				suppressWhole = true;
			}
			else
			{
				suppressWhole = (slashPosition < format.LastIndexOf(text));
			}
		}
		hasThousands = (format.IndexOf(StringPool.Lookup(-187770985)) > 0);
		hasColorTag = (format.IndexOf(StringPool.Lookup(-187769479)) > 0);
		spec.LiteralFirst = literalFirst;
		spec.HasSlash = hasSlash;
		spec.SuppressWhole = suppressWhole;
		spec.HasThousands = hasThousands;
		spec.HasColorTag = hasColorTag;
		spec.BaseText = text;
		spec.Prefix = prefix;
		return spec;
	}

	/// <summary>
	/// Chooses the category and controls that reproduce textValue. It tries, in order, general, the
	/// fixed string, the date and time lists, percent, scientific, currency and accounting through
	/// ParseFormatSpec, then number, and falls back to custom. Every test rebuilds the dialog's own
	/// string and compares it exactly.
	/// </summary>
	internal void SyncCategorySelection()
	{
		// With null or empty text and a known kind, only kinds 49 and 0 pick a category. Any other
		// kind leaves the selection as it is.
		if (string.IsNullOrEmpty(this.GetTextValue()) && this.GetSelectedKind() != -1)
		{
			if (this.GetSelectedKind() == 49)
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187770900);
				return;
			}
			if (this.GetSelectedKind() == 0)
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187747833);
				return;
			}
		}
		else
		{
			if (this.GetTextValue() == null)
			{
				this.categoryListBox.SelectedIndex = -1;
				return;
			}
			if (this.GetTextValue() == StringPool.Lookup(-187747833) || this.GetTextValue() == string.Empty)
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187747833);
				return;
			}
			if (this.GetTextValue() == StringPool.Lookup(-187819433))
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187770900);
				return;
			}
			if (this.SelectMatchingFormat())
			{
				return;
			}
			// Setting Value raises OnDecimalPlacesChanged for whatever category is selected at
			// that moment. A count above the maximum of 30 makes the assignment throw
			// ArgumentOutOfRangeException.
			this.decimalPlacesUpDown.Value = (decimal)CellFormatDialog.CountLeadingZeros(this.GetTextValue());
			this.BuildPercentFormat();
			if (this.GetTextValue() == this.percentFormat)
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771134);
				return;
			}
			this.BuildScientificFormat();
			if (this.GetTextValue() == this.scientificFormat)
			{
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771107);
				return;
			}
			FormatSpec spec = CellFormatDialog.ParseFormatSpec(this.GetTextValue());
			if (spec != null)
			{
				// An unseen symbol is appended to both parallel lists so they stay aligned before
				// its index is selected.
				if (!this.currencySymbols.Contains(spec.BaseText))
				{
					this.currencySymbols.Add(spec.BaseText);
					this.symbolComboBox.Items.Add(spec.BaseText);
				}
				this.symbolComboBox.SelectedIndex = this.currencySymbols.IndexOf(spec.BaseText);
				this.thousandSeparatorCheckBox.Checked = true;
				this.BuildAccountingFormat();
				if (this.accountingFormat == this.GetTextValue())
				{
					this.categoryListBox.SelectedItem = StringPool.Lookup(-187771099);
					this.thousandSeparatorCheckBox.Checked = true;
					return;
				}
				// Selecting the category first builds the plain currency list. The spec-based
				// rebuild then replaces it, so the parsed prefix is used when matching the
				// variants.
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771052);
				this.BuildCurrencyFormats(spec, false);
				int index = this.negativeFormats.IndexOf(this.GetTextValue());
				if (index >= 0)
				{
					this.negativeNumbersListBox.SelectedIndex = index;
					return;
				}
			}
			else
			{
				// Only a marker found after position 0 checks the thousands box, and this is set
				// before BuildNumberFormats chooses its base pattern.
				if (this.GetTextValue().IndexOf(StringPool.Lookup(-187725979)) > 0)
				{
					this.thousandSeparatorCheckBox.Checked = true;
				}
				else
				{
					this.thousandSeparatorCheckBox.Checked = false;
				}
				this.categoryListBox.SelectedItem = StringPool.Lookup(-187771071);
				this.BuildNumberFormats(false);
				int index = this.negativeFormats.IndexOf(this.GetTextValue());
				if (index >= 0)
				{
					this.negativeNumbersListBox.SelectedIndex = index;
					return;
				}
			}
			// Reached when no generated variant matched. The list item is selected only if the
			// text is already one of the custom formats.
			this.categoryListBox.SelectedItem = StringPool.Lookup(-187770895);
			this.customFormatListBox.SelectedItem = this.GetTextValue();
			this.customFormatTextBox.Text = this.GetTextValue();
		}
	}

	/// <summary>
	/// Items carrying the color marker are drawn in red and all others in black. The marker is
	/// removed from the drawn text.
	/// </summary>
	private void OnNegativeNumberDrawItem(object sender, DrawItemEventArgs e)
	{
		this.negativeNumbersListBox.DrawMode = DrawMode.OwnerDrawFixed;
		e.DrawBackground();
		Brush brush = Brushes.Black;
		if (this.negativeNumbersListBox.Items[e.Index].ToString().IndexOf(StringPool.Lookup(-187769479)) >= 0)
		{
			brush = Brushes.Red;
		}
		e.Graphics.DrawString(this.negativeNumbersListBox.Items[e.Index].ToString().Replace(StringPool.Lookup(-187769479), string.Empty), e.Font, brush, e.Bounds, StringFormat.GenericDefault);
		e.DrawFocusRectangle();
	}

	private void OnRightBorderChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(1, this.rightBorderCheckBox.Checked);
	}

	private void OnTopBorderChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(2, this.topBorderCheckBox.Checked);
	}

	private void OnBottomBorderChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(3, this.bottomBorderCheckBox.Checked);
	}

	private void OnDiagonalDownChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(4, this.diagonalDownCheckBox.Checked);
	}

	private void OnDiagonalUpChanged(object sender, EventArgs e)
	{
		this.SetBorderLine(5, this.diagonalUpCheckBox.Checked);
	}

	/// <summary>
	/// Copies the style's six border slots, then checks the matching boxes while updatesEnabled is
	/// false, so SetBorderLine does not replace the loaded values with the current line selection.
	/// Boxes are only ever checked here, never unchecked.
	/// </summary>
	public void LoadFromStyle(Style style)
	{
		for (int i = 0; i < 6; i++)
		{
			this.borderLines[i].Key = style.GetBorderLine((BorderType)i);
			this.borderLines[i].Color = style.GetBorderColor((BorderType)i);
		}
		this.updatesEnabled = false;
		if (this.borderLines[0].Key != BorderStyle2.None)
		{
			this.leftBorderCheckBox.Checked = true;
		}
		if (this.borderLines[1].Key != BorderStyle2.None)
		{
			this.rightBorderCheckBox.Checked = true;
		}
		if (this.borderLines[2].Key != BorderStyle2.None)
		{
			this.topBorderCheckBox.Checked = true;
		}
		if (this.borderLines[3].Key != BorderStyle2.None)
		{
			this.bottomBorderCheckBox.Checked = true;
		}
		if (this.borderLines[4].Key != BorderStyle2.None)
		{
			this.diagonalDownCheckBox.Checked = true;
		}
		if (this.borderLines[5].Key != BorderStyle2.None)
		{
			this.diagonalUpCheckBox.Checked = true;
		}
		this.updatesEnabled = true;
	}

	/// <summary>
	/// Writes all six slots, including None and Empty for unset sides, so sides left unchecked are
	/// cleared on the style.
	/// </summary>
	public void SaveToStyle(Style style)
	{
		for (int i = 0; i < 6; i++)
		{
			style.SetBorderLineStyle((BorderType)i, this.borderLines[i].Key);
			style.SetBorderColor((BorderType)i, this.borderLines[i].Color);
		}
	}

	private void OnLocaleLabelClick(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Rebuilding both lists clears their items and therefore their selections. The Show*Sample
	/// methods fall back to index 0 afterwards.
	/// </summary>
	private void OnLocaleChanged(object sender, EventArgs e)
	{
		this.LoadTimeFormats((string)this.localeComboBox.SelectedItem);
		this.LoadDateFormats((string)this.localeComboBox.SelectedItem);
	}

	/// <summary>
	/// Returns the dialog's own array, so changes the caller makes are seen by the preview and by
	/// SaveToStyle.
	/// </summary>
	internal StyledItem[] GetBorderStyles()
	{
		return this.borderLines;
	}

	/// <summary>
	/// Result of ParseFormatSpec. BaseText is the bare symbol text, and Prefix is that text rebuilt
	/// with its delimiters; BuildCurrencyFormats places Prefix and SyncCategorySelection registers
	/// BaseText. LiteralFirst and SuppressWhole default to true.
	/// </summary>
	internal sealed class FormatSpec
	{
		public string BaseText;

		public string Prefix;

		public bool LiteralFirst = true;

		public bool HasSlash;

		public bool SuppressWhole = true;

		public bool HasThousands;

		public bool HasColorTag;
	}
}
