/*
 * Builds MText entities that share one template of style settings, which the constructor fills
 * with defaults. GenerateGridPoints lays out the insertion points, and BuildEntities makes one
 * entity per point, each with a fresh handle from the handle manager. CreateTextEntity copies
 * per-entity values from a CadDimensionStyle, applies fixed system variables and then copies the
 * template's style properties. AssignTextEntity can replace the template. AssignStyleTable must be
 * called before BuildEntities, which reads the table's name and its first name entry.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class MTextBuilder
{
    #region Private Fields

    /// <summary>
    /// Template whose style properties every new entity copies; it is recreated with defaults if it
    /// is null when an entity is created.
    /// </summary>
    private CadMText _textStyle;
    /// <summary>
    /// Null until AssignStyleTable is called; BuildEntities dereferences it.
    /// </summary>
    private TextTarget _styleTable;
    private readonly HandleSeedManager _handleManager;
    #endregion

    #region Constructors

    internal MTextBuilder(HandleSeedManager handleManager)
    {
        _handleManager = handleManager;
        // create default text style
        InitializeDefaults();
    }
    #endregion
    #region Public Methods Export

    internal CadMText GetTextEntity()
    {
        return _textStyle;
    }

    private void SetTextEntity(CadMText value)
    {
        _textStyle = value;
    }

    private TextTarget GetStyleTable()
    {
        return _styleTable;
    }

    private void SetStyleTable(TextTarget value)
    {
        _styleTable = value;
    }

    internal void AssignTextEntity(CadMText value)
    {
        SetTextEntity(value);
    }

    internal void AssignStyleTable(TextTarget value)
    {
        SetStyleTable(value);
    }

    /// <summary>
    /// Generates the insertion points of the text grid.
    /// </summary>
    internal IEnumerable<Cad3DPoint> GenerateGridPoints(int x, int y)
    {
        List<Cad3DPoint> pPosition = new List<Cad3DPoint>();
        int i, j;
        int lHeight = 90;
        int lWidth = 50;
        int xoff = -20;
        // y is raised by 20, so the rows start above the given height. For the call from
        // BuildEntities, y becomes 230 and iYLimit is 230 / 90 + 1 = 3, giving rows at y 230, 140
        // and 50.
        y = y - xoff;
        int iYLimit = (y / lHeight) + 1;
        for (i = 0; i < iYLimit; i++)
        {
            // Each pass adds lWidth and the loop adds 1, so columns are 51 apart. With x at 290
            // they fall at -20, 31, 82, 133, 184, 235 and 286: seven per row, 21 points in all.
            for (j = xoff; j < x; j++)
            {
                pPosition.Add(new Cad3DPoint(j, y));
                j += lWidth;
            }
            y -= lHeight;
        }
        return pPosition;
    }
    /// <summary>
    /// Creates a CAD entity MText.
    /// </summary>
    internal CadMText CreateTextEntity(CadDimensionStyle mText)
    {
        // This covers a template cleared through AssignTextEntity(null), since SetTextStyleTo
        // reads the template and needs it present.
        if (this.GetTextEntity() == null)
        {
            // creates default text style for new MText
            this.InitializeDefaults();
        }
        CadMText to = new CadMText();
        to.ObjectHandle = mText.GetName();
        to.InsertionPoint = mText.GetLocation();
        to.SoftOwner = mText.GetDescription();
        to.LayerName = mText.GetPrefix();
        to.Text = mText.GetSuffix();
        to.ColorId = mText.GetIndex();
        // The system variables and the template properties set disjoint fields, so the order of
        // these two calls does not change the result.
        SetMTextSystemVariables(to);
        SetTextStyleTo(to);
        return to;
    }

    /// <summary>
    /// Sets the MText style variables.
    /// </summary>
    private void SetTextStyleTo(CadMText to)
    {
        to.ExtrusionDirection = GetTextEntity().ExtrusionDirection;
        to.DirectionVector = GetTextEntity().DirectionVector;
        to.AttachmentPoint = GetTextEntity().AttachmentPoint;
        to.InitialTextHeight = GetTextEntity().InitialTextHeight;
        to.TextFormatCode = GetTextEntity().TextFormatCode;
        to.DrawingDirection = GetTextEntity().DrawingDirection;
        to.Extents = GetTextEntity().Extents;
        to.SpacingFactor = GetTextEntity().SpacingFactor;
        to.SpaceModeCode = GetTextEntity().SpaceModeCode;
        to.LineSpacingStyle = GetTextEntity().LineSpacingStyle;
        to.LineTypeName = GetTextEntity().LineTypeName;
        to.Material = GetTextEntity().Material;
        to.ReferenceRectangleWidth = GetTextEntity().ReferenceRectangleWidth;
        to.ReferenceRectangleHeight = GetTextEntity().ReferenceRectangleHeight;
        to.HorizontalWidth = GetTextEntity().HorizontalWidth;
        to.TextStyleName = GetTextEntity().TextStyleName;// assigning default text style
        to.BackgroundFillSetting = GetTextEntity().BackgroundFillSetting;
    }

    /// <summary>
    /// Creates the MText entities placed on the text grid.
    /// </summary>
    internal List<CadEntityBase> BuildEntities(string Text, string _currentlayer)
    {
        CadDimensionStyle mTextobj;

        List<CadEntityBase> entities = new List<CadEntityBase>();
        var textPoints = GenerateGridPoints(290, 210);
        // One style object is reused for every point, and only its name and location change per
        // pass. The style table must have at least one name.
        mTextobj = CadDimensionStyle.Create(GetStyleTable().GetName(), GetStyleTable().GetNames()[0]);
        mTextobj.SetDescription(Text);
        mTextobj.SetIndex(65);
        // The layer argument reaches LayerName through the prefix, and Text reaches SoftOwner
        // through the description.
        mTextobj.SetPrefix(_currentlayer);
        using (var enumerator = textPoints.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Cad3DPoint tPoint = enumerator.Current;
                // Name and location are set before CreateTextEntity reads them, so each entity
                // gets its own handle and point; the manager is asked for one handle per point.
                mTextobj.SetName(_handleManager.AllocateHandle());
                mTextobj.SetLocation(tPoint);
                entities.Add(CreateTextEntity(mTextobj));
            }
        }
        return entities;
    }


    /// <summary>
    /// These fixed values are written on every entity, whatever template is in use.
    /// </summary>
    private void SetMTextSystemVariables(CadMText mt)
    {
        mt.Entmode = 1;
        mt.Numreactors = 0;
        mt.XDirMissingFlag = true;
        mt.StorageFlag = false;
        mt.IsByLayer = false;
        mt.IsNoLinks = true;
        mt.LType = 0;
        mt.PlotStyleFlag = 0;
        mt.LineScale = 0;
        mt.LineWeight = -1;
        mt.Visible = 0;
        mt.IsNotAnnotative = true;
        mt.Version = 4;
        mt.DefaultFlag = true;
        mt.ColumnType = 0;
    }

    /// <summary>
    /// Sets the default TextStyle options.
    /// </summary>
    internal void InitializeDefaults()
    {
        // Replaces the whole template, discarding any set through AssignTextEntity; LineTypeName
        // and Material get the same resource string.
        _textStyle = new CadMText();
        _textStyle.ExtrusionDirection = new Cad3DPoint(0, 0, 1);

        _textStyle.DirectionVector = new Cad3DPoint(1, -1);

        _textStyle.InitialTextHeight = 10;
        _textStyle.AttachmentPoint = CadAttachmentPoint.TopLeft;
        _textStyle.TextFormatCode = 5;
        _textStyle.DrawingDirection = CadDrawingDirection.ByStyle;
        _textStyle.SpaceModeCode = 1;

        _textStyle.Extents = 12;
        _textStyle.LineSpacingStyle = CadLineSpacing.AtLeast;
        _textStyle.SpacingFactor = 1;
        _textStyle.LineTypeName = ResourceStrings2.GetString(-923316879);
        _textStyle.Material = ResourceStrings2.GetString(-923316879);
        _textStyle.ReferenceRectangleWidth = 110;
        _textStyle.ReferenceRectangleHeight = 0;
        _textStyle.HorizontalWidth = 105;
        _textStyle.TextStyleName = ResourceStrings2.GetString(-923316925);// assigning default text style
        _textStyle.BackgroundFillSetting = CadFillSetting.FillOff;
    }
    #endregion
}
