/*
 * Builds a list of records from an array of 3D stops and registers a matching pattern entry in a
 * style container. SetParent chooses the name, either a default, the caption of an existing
 * ChannelState whose items equal the source list with alternating signs, or a newly added entry.
 * GetChildren then emits one shape, one vertex per stop and a closing SeqEndRecord, and labels
 * every record with that name. Records are produced only when the source or context supplies a
 * colour with non-zero alpha. HasDepth chooses between the flat and the 3D record types.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Builds the dash pattern records of an outline style.
/// </summary>
[TagAttribute]
internal sealed class GradientFillBuilder : AbstractRecordHandler
{
    /// <summary>
    /// The dash array.
    /// </summary>
    private PointD3[] stops;
    /// <summary>
    /// The name of the identifier.
    /// </summary>
    private string name;
	
    /// <summary>
    /// Gets the dash array.
    /// </summary>
    /// <returns>The dash array.</returns>
    public PointD3[] GetStops()
    {
        return stops; 
    }
	
    /// <summary>
    /// Sets the dash array.
    /// </summary>
    /// <param name="value">The dash array.</param>
    public void SetStops(PointD3[] value)
    {
        // The array is stored as given. GetChildren, HasDepth and GetFlags all read it, so it must
        // be set before they run.
        stops = value;
    }

    /// <summary>
    /// Gets the name of the Id.
    /// </summary>
    public string? GetName()
    {
        return name; 
    }
	
    /// <summary>
    /// Sets the name of the Id.
    /// </summary>
    /// <param name="value">
    /// The name of the identifier.
    /// </param>
    public void SetName(string? value)
    {
        name = value;
    }

    /// <summary>
    /// Builds the child records.
    /// </summary>
    /// <returns>The child records.</returns>
    public override List<ITextStyleNode> GetChildren()
    {
        BoundedShape objectListStyle;
        var objectListStyles = new List<ITextStyleNode>();
        int i;
        ArgbColor? sArrayData = null;
        // The source's colour takes precedence over the context's. A colour with alpha 0 counts as
        // absent, and if neither is usable, the returned list is empty.
        if (GetParentContext().GetSource() != null && GetParentContext().GetSource().cgkx().GetAlpha() != 0)
        {
            sArrayData = GetParentContext().GetSource().cgkx();
        }
        else if (GetParentContext().GetContext() != null && GetParentContext().GetContext().amji().GetAlpha() != 0)
        {
            sArrayData = GetParentContext().GetContext().amji();
        }
        if (sArrayData != null)
        {
            objectListStyle = CreateShape();
            objectListStyles.Add(objectListStyle);
            // Handles run consecutively: the shape gets 0, the stops 1..N, and the end record N+1.
            // For example, 3 stops give handles 0 to 4 and five records, matching GetFlags.
            AssignObjectHandle(objectListStyle, 0);
            ApplyName(objectListStyle, GetParentContext());
            objectListStyle.GetWeight().Value = 1;
            PaletteColor style = ConvertColor(sArrayData);
            objectListStyle.__nded5204924ab8aaa67a70da2(style.GetIndex());
            if (GetParentContext().GetSource() != null)
            {
                // The same cgkv value from the source goes into both celv and celr, and only when
                // a source exists.
                objectListStyle.celv.Value = GetParentContext().GetSource().cgkv();
                objectListStyle.celr.Value = GetParentContext().GetSource().cgkv();
            }
            for (i = 0; i < GetStops().Length; i++)
            {
                var dashed = GetStops()[i];
                var objectListColor = CreateVertex(dashed, style, i);
                objectListStyles.Add(objectListColor);
            }
            var objectList600OutlineStyle = new SeqEndRecord();
            AssignObjectHandle(objectList600OutlineStyle, GetStops().Length + 1);
            ApplyName(objectList600OutlineStyle, GetParentContext());
            objectListStyles.Add(objectList600OutlineStyle);
        }
        foreach (var objectListStyle2 in objectListStyles)
        {
            // Every record, including a shape already labelled in CreateShape, gets the name
            // current at this point.
            objectListStyle2.Label(GetName());
        }
        return objectListStyles;
    }

    private BoundedShape CreateShape()
    {
        BoundedShape? objectListStyle;
        // The 3D case uses PolylineShape2 with UniformStrokedStyle. The flat case uses
        // RecordHandlerRegistry, labelled only when the name is non-empty.
        if (HasDepth())
        {
            objectListStyle = new PolylineShape2();
            objectListStyle.SetMode(bxf.UniformStrokedStyle);
        }
        else
        {
            objectListStyle = new RecordHandlerRegistry();
            if (!string.IsNullOrEmpty(GetName()))
            {
                objectListStyle.Label(GetName());
            }
        }
        return objectListStyle;
    }

    private CmxObject2 CreateVertex(PointD3 dashed, PaletteColor style, int pos)
    {
        CmxObject2 objectListColor;
        var has270Version = HasDepth();
        // HasDepth rescans every stop on each call, so all vertices in one list share the same
        // type choice as the shape.
        if (!has270Version)
        {
            objectListColor = new VertexDefinition();
        }
        else
        {
            objectListColor = new LorriVanntity();
        }
        AssignObjectHandle(objectListColor, pos + 1);
        ApplyName(objectListColor, GetParentContext());
        objectListColor.__nded5204924ab8aaa67a70da2(style.GetIndex());
        objectListColor.GetCurveType().X = dashed.ayxc();
        objectListColor.position.Y = dashed.ayxe();
        if (has270Version)
        {
            // Z is written only for the 3D type; flat vertices carry X and Y only.
            objectListColor.position.Z = dashed.ayxg();
        }
        return objectListColor;
    }

    private bool HasDepth()
    {
        foreach (var dash in GetStops())
        {
            // Any stop with |ayxg| above 0.0001 switches the whole list to 3D. For example, values
            // of 0.00005 still count as flat.
            if (Math.Abs(dash.ayxg()) > 0.0001)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the number of records.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public override int GetFlags()
    {
        // N stops plus the shape and the closing record. For example, 4 stops give 6.
        return GetStops().Length + 2;
    }

    /// <summary>
    /// Finds or registers the dash style in the container styles.
    /// </summary>
    /// <param name="containerStyles">Style container.</param>
    public override void SetParent(PropertyDictionary2 containerStyles)
    {
        var list = GetParentContext().GetSource()?.cgkz();
        // A null or empty list, or one starting with 0, gets the default name, and nothing is
        // added to the container.
        if (list == null || list.Length == 0 || (list.Length != 0 && list[0] == 0))
        {
            SetName(EnumNameFormatter.GetDefaultName());
            return;
        }

        bool found = false;
        foreach (System.Collections.DictionaryEntry entry in containerStyles)
        {
            var listStyle = (ChannelState)entry.Value;
            // An entry matches only with the same item count and equal values, where even
            // positions are positive and odd positions negative. For example, the list {5,3} must
            // equal items 5 and -3.
            if (listStyle.GetItems().Count != list.Length)
            {
                continue;
            }
            found = true;
            for (int i = 0; i < list.Length; i++)
            {
                double x = (list[i]*(i%2 == 0 ? 1 : -1));
                if (listStyle.GetItems()[i].Value != x)
                {
                    found = false;
                    break;
                }
            }
            if (found)
            {
                // The first fully matching entry supplies its caption as the name, and the search
                // stops.
                SetName(listStyle.GetCaption());
                break;
            }
        }

        if (!found)
        {
            // The new key is the entry count before adding. For example, a container holding 2
            // entries gets the key "2".
            var containerStyle = containerStyles.Count.ToString();
            var listStyle = new ChannelState();
            listStyle.SetCaption(containerStyle);
            listStyle.SetMode((short) list.Length);
            listStyle.SetLevel(65);
            double total = 0;
            for (int i = 0; i < list.Length; i++)
            {
                var dash = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad049);
                dash.Value = list[i]*(i%2 == 0 ? 1 : -1);
                total += dash.Value;
                listStyle.GetItems().Add(dash);
            }
            // The ratio is the signed sum of the items. For example, {5,3} gives 5 + (-3) = 2.
            listStyle.SetRatio(total);
            containerStyles.AddEntry(containerStyle, listStyle);
            SetName(containerStyle);
        }
    }
}
