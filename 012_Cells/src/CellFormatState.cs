/*
 * Holds a cell's format values as plain fields, loads them from a CellFormatDialog and writes
 * borders into a Style. Alignment enums convert to and from small integer codes: horizontal 0
 * General, 1 Left, 2 the centred variants, 3 Right; vertical 0 top, 1 centred, 2 bottom. LoadFrom
 * fills every field and records whether the dialog supplied a color and a custom format.
 * ApplyDefaults, called after it, takes those two values from a Style only where the dialog did
 * not supply them. ApplyBorders writes the six borders that LoadBorders stored, so LoadFrom or
 * LoadBorders must run first.
 */
using System.Drawing;
using Aspose.Cells.GridDesktop;

internal sealed class CellFormatState
{
	GridDesktop _gridCore;		

	#region Inner fields from Style
	public int IndentLevel;
	public bool WrapText;
	public HorizontalAlignmentType HorizontalAlignment;
	public VerticalAlignmentType VerticalAlignment;
	public Color BackColor;	
	public Color ForeColor;
    public bool Locked;
    public string CustomFormat;
	/// <summary>
	/// One entry per BorderType value 0 to 5, in that order; ApplyBorders reads each entry's Key as
	/// the line style and its Color as the border color.
	/// </summary>
	private StyledItem[] _borders =new StyledItem[6];		
	/// <summary>
	/// While false, ApplyDefaults overwrites ForeColor with the Style's color.
	/// </summary>
	private bool _colorAttrSet=false;
	/// <summary>
	/// While false, ApplyDefaults overwrites CustomFormat with the Style's Custom value.
	/// </summary>
	private bool _formatAttrSet=false;
	
	#endregion
        
	/// <summary>
	/// Defaults are no indent, no wrap, General horizontal and Centred vertical alignment, and
	/// empty colors; Locked stays false and CustomFormat null until LoadFrom runs.
	/// </summary>
	public CellFormatState(GridDesktop gds_)
	{			
		_gridCore=gds_;	
		IndentLevel=0;		
		WrapText=false;
		HorizontalAlignment=HorizontalAlignmentType.General;
		VerticalAlignment=VerticalAlignmentType.Centred;
		BackColor=Color.Empty;	
		ForeColor=Color.Empty;
	}

		#region common
        internal int HorizontalAlignmentCode()
        {            
            return GetHAlignInt(HorizontalAlignment);
        }
        internal void SetHorizontalAlignment(int horalign)
        {
            HorizontalAlignment = GetHAlign(horalign);
        }
        internal int VerticalAlignmentCode()
        {            
            return GetVAlignInt(VerticalAlignment);
        }
        internal void SetVerticalAlignment(int veralign)
        {
            VerticalAlignment = GetVAlign(veralign);
        }

        /// <summary>
        /// Top, Justified and Distributed all map to 0, and any unlisted value maps to 1, so a
        /// round trip through GetVAlign turns Justified into Top.
        /// </summary>
        private int GetVAlignInt(VerticalAlignmentType va_)
        {
            switch (va_)
            {
                case VerticalAlignmentType.Top:
                case VerticalAlignmentType.Justified:
                case VerticalAlignmentType.Distributed:
                    return 0;
                case VerticalAlignmentType.Centred:
                    return 1;
                case VerticalAlignmentType.Bottom:
                    return 2;
            }
            return 1;
        }
        /// <summary>
        /// Every centred-like value maps to 2, so Filled comes back from GetHAlign as Centred;
        /// unlisted values give 0.
        /// </summary>
        private int GetHAlignInt(HorizontalAlignmentType ha_)
        {
            switch (ha_)
            {
                case HorizontalAlignmentType.General:
                    return 0;
                case HorizontalAlignmentType.Left:
                    return 1;
                case HorizontalAlignmentType.Centred:
                case HorizontalAlignmentType.Filled:
                case HorizontalAlignmentType.Justified:
                case HorizontalAlignmentType.CentredAcross:
                case HorizontalAlignmentType.Distributed:
                   return 2;
                case HorizontalAlignmentType.Right:
                    return 3;
            }
            return 0;
        }
        /// <summary>
        /// Codes outside 0 to 2 fall back to Centred, the same result as code 1.
        /// </summary>
        private VerticalAlignmentType GetVAlign(int token_)
        {
            switch (token_)
            {
                case 0:
                    return VerticalAlignmentType.Top;
                case 1:
                    return VerticalAlignmentType.Centred;
                case 2:
                    return VerticalAlignmentType.Bottom;                
            }
            return VerticalAlignmentType.Centred;
        }

        /// <summary>
        /// Codes outside 0 to 3 fall back to General.
        /// </summary>
        private HorizontalAlignmentType GetHAlign(int token_)
        {
            switch (token_)
            {
                case 0:
                    return HorizontalAlignmentType.General;               
                case 1:
                    return HorizontalAlignmentType.Left;                   
                case 2:
                    return HorizontalAlignmentType.Centred;                   
                case 3:
                    return HorizontalAlignmentType.Right;
            }
            return HorizontalAlignmentType.General;
        }        		
		#endregion

		#region from format api:
        /// <summary>
        /// Copies the first six styles; if the dialog returns fewer than six, the loop throws.
        /// </summary>
        internal void LoadBorders(CellFormatDialog srcstyle)
        {
           StyledItem[] borders=srcstyle.GetBorderStyles();
            for(int i=0;i<6;i++)
            {
                _borders[i]=borders[i];
            }
        }
        public void ApplyBorders(Style st)
        {            
            for (int i = 0; i < 6; i++)
            {
                st.SetBorderLineStyle((BorderType)i, _borders[i].Key);
                st.SetBorderColor((BorderType)i, _borders[i].Color);
            }
        }
        internal void LoadFrom(CellFormatDialog style_)
        {
            // ForeColor takes the dialog's background color and BackColor takes its font color;
            // the color flag follows backgroundColorChanged.
            SetForeColorSet(style_.backgroundColorChanged);
            ForeColor = style_.GetBackgroundColor();
            BackColor = style_.GetFontColor();
            SetHorizontalAlignment(style_.GetCategoryIndex());
            SetVerticalAlignment(style_.GetNegativeIndex());
            WrapText = style_.IsFlagOneSet();
            Locked = style_.IsFlagTwoChecked();
            LoadBorders(style_);            
            // Any non-null text marks the custom format as set, so ApplyDefaults keeps it.
            SetCustomFormatSet(style_.GetTextValue()!=null);
            this.CustomFormat = style_.GetTextValue();
            IndentLevel = style_.GetSelectedKind();
        }
        internal void SetForeColorSet(bool b_)
        {
            _colorAttrSet = b_;
        }
        internal void SetCustomFormatSet(bool b_)
        {
            _formatAttrSet = b_;
        }
        internal void ApplyDefaults(Style style_)
        {
            if (!_colorAttrSet)
                ForeColor = style_.Color; 
            if (!_formatAttrSet)
                CustomFormat = style_.Custom;
        }
		#endregion
}
