/// <summary>
/// Turns a layer style and a point list into at most one CAD 3D face and decides which line type
/// name that face carries. SetLineTypes finds or adds a line type in the shared dictionary matching
/// the style's dash pattern and keeps its name as the caption. GetEntities copies that caption onto
/// each entity it builds, so it needs SetLineTypes to run first; otherwise the name is null or
/// whatever caption was set before.
/// </summary>
internal sealed class Face3DBuilder : CadRecordBase, IMarkupSet, ICadDocument
{
    private Vector3D2[] entries;
    private string caption;

    public Vector3D2[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(Vector3D2[] value)
    {
        entries = value;
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        caption = value;
    }

    public override System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> GetEntities(EntityContext context)
    {
        System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> list = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>();
        ArgbColor3 color = null;
        // The color from cqhj() wins when present with a nonzero alpha, and cqhl() is the
        // fallback; with neither, no face is built and the list comes back empty.
        if (GetLayerStyle().cqhj() != null && GetLayerStyle().cqhj().cyis().Alpha() != 0)
        {
            color = GetLayerStyle().cqhj().cyis();
        }
        else if (GetLayerStyle().cqhl() != null && GetLayerStyle().cqhl().btzi().Alpha() != 0)
        {
            color = GetLayerStyle().cqhl().btzi();
        }
        if (color != null)
        {
            ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace cad3DFace = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DFace();
            list.Add(cad3DFace);
            ApplyHandleOffset(cad3DFace, 0);
            ApplyLayer(cad3DFace, GetLayerStyle());
            PaletteColor2 paletteColor = ToRgbColor(color);
            cad3DFace.ColorId = paletteColor.GetIndex();
            // Only the first four entries are read and at least four must exist; any extra entries
            // are ignored.
            cad3DFace.FirstCorner = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(GetEntries()[0].GetX(), GetEntries()[0].GetY(), GetEntries()[0].GetZ());
            cad3DFace.SecondCorner = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(GetEntries()[1].GetX(), GetEntries()[1].GetY(), GetEntries()[1].GetZ());
            cad3DFace.ThirdCorner = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(GetEntries()[2].GetX(), GetEntries()[2].GetY(), GetEntries()[2].GetZ());
            cad3DFace.FourthCorner = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint(GetEntries()[3].GetX(), GetEntries()[3].GetY(), GetEntries()[3].GetZ());
        }
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase item in list)
        {
            item.LineTypeName = GetCaption();
        }
        return list;
    }

    public override int GetEntityCount()
    {
        // Entries plus two, e.g. 4 entries give 6, independent of how many entities GetEntities
        // returns.
        return GetEntries().Length + 2;
    }

    public override void SetLineTypes(ZenviNor.FileFormats.Cad.CadLineTypesDictionary lineTypes)
    {
        float[] pattern = GetLayerStyle().cqhj()?.cyiu();
        // A missing or empty pattern, or one whose first element is zero, falls back to a fixed
        // resource name and leaves the dictionary untouched.
        if (pattern == null || pattern.Length == 0 || (pattern.Length != 0 && pattern[0] == 0f))
        {
            SetCaption(ResourceStrings2.GetString(-923316879));
            return;
        }
        ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject cadLineTypeTableObject;
        bool found = false;
        int i;
        foreach (System.Collections.DictionaryEntry item in lineTypes)
        {
            ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject existing = (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject)item.Value;
            // Only line types with the same number of elements can match.
            if (existing.DashDotLength.Count != pattern.Length)
            {
                continue;
            }
            found = true;
            for (int index = 0; index < pattern.Length; index++)
            {
                // Stored lengths alternate in sign, so odd positions are negated before the exact
                // comparison: the pattern {5, 2} matches a stored {5, -2}.
                if (pattern[index] != existing.DashDotLength[index] * (double)((index % 2 == 0) ? 1 : (-1)))
                {
                    found = false;
                    break;
                }
            }
            if (found)
            {
                SetCaption(existing.Name);
                break;
            }
        }
        if (!found)
        {
            // The new line type is named after the dictionary's current count, e.g. "3" when three
            // entries exist.
            string text = lineTypes.Count.ToString();
            cadLineTypeTableObject = new ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject();
            cadLineTypeTableObject.Name = text;
            cadLineTypeTableObject.NumberOfLinetypeElements = (short)pattern.Length;
            cadLineTypeTableObject.AlignmentCode = 65;
            double total = 0.0;
            for (i = 0; i < pattern.Length; i++)
            {
                // Even positions stay positive and odd positions turn negative, the same sign rule
                // used when matching.
                double length = pattern[i] * (double)((i % 2 == 0) ? 1 : (-1));
                total += System.Math.Abs(length);
                cadLineTypeTableObject.DashDotLength.Add(length);
            }
            // This is the sum of absolute lengths, so {5, 2} gives the full length 7.
            cadLineTypeTableObject.PatternLength = total;
            lineTypes.Add(text, cadLineTypeTableObject);
            SetCaption(text);
        }
    }
}
