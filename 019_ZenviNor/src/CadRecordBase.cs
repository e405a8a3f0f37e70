/*
 * Base for CAD document records: subclasses supply the entities and their count, while this class
 * keeps a reference pair, a version number and a file name. It also gives subclasses helpers that
 * build palette colors, set an entity's layer name and stamp object handles derived from the
 * version. SetLineTypes and ProcessStyles are hooks that do nothing by default.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal abstract class CadRecordBase : ICadDocument
{
    private ReferencePair _lineTypeManager;

    private int _version;
    private string _fileName;

    public abstract System.Collections.Generic.List<CadEntityBase> GetEntities(EntityContext reader);

    public abstract int GetEntityCount();

    public ReferencePair GetLayerStyle()
    {
        return _lineTypeManager;
    }

    public void SetLayerStyle(ReferencePair lineTypeManager)
    {
        this._lineTypeManager = lineTypeManager;
    }

    public int GetVersion()
    {
        return this._version;
    }

    public void SetVersion(int version)
    {
        this._version = version;
    }

    public string GetFileName()
    {
        return this._fileName;
    }

    public void SetFileName(string fileName)
    {
        this._fileName = fileName;
    }

    /// <summary>
    /// No-op by default; only subclasses that need the line type dictionary override it.
    /// </summary>
    public virtual void SetLineTypes(CadLineTypesDictionary lineTypeManager)
    {
    }

    /// <summary>
    /// By default it returns the same list it receives, so callers can use the return value whether
    /// or not a subclass overrides this.
    /// </summary>
    public virtual CadStylesList ProcessStyles(CadStylesList styleManager)
    {
        return styleManager;
    }

    /// <summary>
    /// Get a palette color from a color.
    /// </summary>
    protected PaletteColor2 ToRgbColor(Color color)
    {
        ObjectTable cadColor = new ObjectTable(ArgbColor3.Black.ToArgb());

        // Black and white both map to the index-7 palette entry instead of an RGB value; any other
        // color keeps its red, green and blue, and its alpha is not passed on.
        if (color == Color.Black || color == Color.White)
        {
            return PaletteColor2.FromIndex7(cadColor);
        }

        return new PaletteColor2(color.R, color.G, color.B, cadColor);
    }

    protected PaletteColor2 ToRgbColor(ArgbColor3 color)
    {
        ObjectTable cadColor = new ObjectTable(ArgbColor3.Black.ToArgb());

        if (color == ArgbColor3.Black || color == ArgbColor3.White)
        {
            return PaletteColor2.FromIndex7(cadColor);
        }

        return new PaletteColor2(color.Red2(), color.Green2(), color.Blue2(), cadColor);
    }

    /// <summary>
    /// Allow subclasses to set the layer actually used for an entity.
    /// </summary>
    /// <param name="entity">The entity being read</param>
    /// <param name="layer">The layer for this entity</param>
    protected void ApplyLayer(CadEntityBase entity, ReferencePair layer)
    {
        String layerNameProp = GetFileName();
        // A null or empty file name falls back to a resource string for the layer name.
        if (string.IsNullOrEmpty(layerNameProp))
        {
            layerNameProp = ResourceStrings2.GetString(-923332216);
        }

        entity.LayerName = layerNameProp;
    }

    /// <summary>
    /// Allow subclasses to set the handle for each exported class.
    /// </summary>
    /// <param name="cadObject">The object that receives the handle</param>
    /// <param name="increment">The offset added to the version number</param>
    protected void ApplyHandleOffset(CadObjectBase cadObject, int increment)
    {
        if (cadObject is CadDimensionStyleTable)
        {
            CadDimensionStyleTable cadDimStyle = (CadDimensionStyleTable)cadObject;
            // The handle is the stored version plus the increment, formatted with a resource
            // format string; for example, version 40 with increment 3 gives 43. Dimension style
            // tables store it in their own dimstyle handle, and every other object stores it in
            // its object handle.
            int handle = GetVersion() + increment;
            cadDimStyle.HandleDimstyle = handle.ToString(ResourceStrings2.GetString(-923323155));
        }
        else
        {
            int handle = GetVersion() + increment;
            cadObject.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923323155));
        }
    }
}
