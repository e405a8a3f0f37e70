/*
 * Groups CAD values into named sections held in one list. ReadEntities builds the sections from a
 * run of values read through an IPageContainer. The Find methods look sections up by name or by
 * owner handle, and the string value methods read or write the Cad1000 value of the section that
 * has one fixed name.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadEntityTable
{
    private List<CadObjectCollection> sections;

    public CadEntityTable()
    {
        this.sections = new List<CadObjectCollection>();
    }

    public List<CadObjectCollection> GetEntities()
    {
        return this.sections;
    }

    public void SetEntities(List<CadObjectCollection> a)
    {
        this.sections = a;
    }

    public string GetFirstStringValue()
    {
        foreach (CadObjectCollection dxfSection in this.GetEntities())
        {
            if (dxfSection.GetName() == StringTable.GetString(1522673089))
            {
                return CadObjectCollection.FindObjectByType(dxfSection, CadEntityAttribute.Cad1000).GetRawValue();
            }
        }

        return null;
    }

    public void SetStringValue(string a)
    {
        // Every section with the name is updated; a new section holding a code 1000 value is
        // appended only when none matched.
        bool found = false;

        foreach (CadObjectCollection section in this.GetEntities())
        {
            if (section.GetName() == StringTable.GetString(1522673089))
            {
                CadObjectCollection.FindObjectByType(section, CadEntityAttribute.Cad1000).SetRawValue(a);
                found = true;
            }
        }

        if (!found)
        {
            CadObjectCollection newSection = new CadObjectCollection();

            newSection.SetName(StringTable.GetString(1522673089));

            CadEntityValue value = new CadEntityValue(1000, a);

            newSection.GetObjects().Add(value);

            this.GetEntities().Add(newSection);
        }
    }

    public CadObjectCollection FindByName(string a)
    {
        foreach (CadObjectCollection section in this.sections)
        {
            // A section with a null name also answers to one fixed name, which is the name
            // FindDefault passes.
            if (string.Equals(section.GetName(), a) || (a == StringTable.GetString(1522678728) && section.GetName() == null))
            {
                return section;
            }
        }

        return null;
    }

    public CadObjectCollection FindDefault()
    {
        return this.FindByName(StringTable.GetString(1522678728));
    }

    internal CadObjectCollection FindByHandle(string handle)
    {
        foreach (CadObjectCollection section in this.sections)
        {
            if (string.Equals(section.owner.GetHandle().ToString(StringTable.GetString(1523047358)), handle))
            {
                return section;
            }
        }

        return null;
    }

    internal CadEntityValue ReadEntities(IPageContainer container, CadEntityValue value)
    {
        CadObjectCollection section = new CadObjectCollection();

        bool named = false;

        // Consumes values while their attribute lies between Cad1000 and Cad1071; the first value
        // outside that range is returned for the caller to handle.
        while (value.GetEntityAttribute() >= CadEntityAttribute.Cad1000 && value.GetEntityAttribute() <= CadEntityAttribute.Cad1071)
        {
            switch (value.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad1000:
                    section.GetObjects().Add(value);
                    break;
                case CadEntityAttribute.Cad1001:
                    // Values before the first Cad1001 form an unnamed section that is kept only if
                    // it is non-empty; each Cad1001 opens a section named by its string, and that
                    // section is added to the list at once.
                    if (!named && section.GetObjects().Count > 0)
                    {
                        this.sections.Add(section);
                    }

                    named = true;
                    section = new CadObjectCollection();

                    section.SetName(value.AsString());

                    this.sections.Add(section);

                    break;
                default:
                    section.GetObjects().Add(value);
                    break;
            }

            value = container.GetHeader();
        }

        // Example: Cad1000 x, Cad1001 A, Cad1000 y gives an unnamed section {x} and section A {y};
        // when no Cad1001 appears, the unnamed section is added here instead.
        if (!named && section.GetObjects().Count > 0)
        {
            this.sections.Add(section);
        }

        return value;
    }
}
