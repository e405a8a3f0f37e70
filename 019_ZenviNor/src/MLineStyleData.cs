/*
 * Registers a multiline style in the document's object table and reads or writes its elements as a
 * count byte followed by an offset double and a color for each element. After the base extra data
 * is read, each element takes its line type name from the next handle entry that resolves to a
 * line type.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.MLineStyleObject;

internal sealed class MLineStyleData : DecoratedStateHandler
{
    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add((CadBaseObject)MLineStyle);
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);

        IEnumerator<CadMLineStyleElement> elements = MLineStyle.MLineStyleElements.GetEnumerator();
        IEnumerator<HandleEntry> handles = Entries.GetEnumerator();

        while (elements.MoveNext())
        {
            LineTypeRecord lineType = null;
            // Entries are consumed in order across all elements, skipping any code other than 5
            // and any handle that is not a line type. With codes 5 (line type), 3, 5 (other
            // object), 5 (line type), the second element takes the fourth entry.
            while (handles.MoveNext())
            {
                if (handles.Current.GetCode() == 5)
                {
                    lineType = entities.FindByHandle(handles.Current.GetHandle()) as LineTypeRecord;
                    if (lineType != null)
                    {
                        break;
                    }
                }
            }

            // When the entries run out, the remaining elements keep their line types.
            if (lineType == null)
            {
                return;
            }

            elements.Current.ElementLinetype = lineType.GetLineType().Name;
        }
    }

    protected override void ReadElements()
    {
        short iNumEntries = ReadByteValue();
        short fieldCount = 0;

        while (fieldCount < iNumEntries)
        {
            CadMLineStyleElement mspobj = new CadMLineStyleElement();
            mspobj.ElementOffset = ReadDoubleField();

            mspobj.ElementColor = ReadColorIndex();

            MLineStyle.MLineStyleElements.Add(mspobj);

            ++fieldCount;
        }

        MLineStyle.ElementsNumber = (short)MLineStyle.MLineStyleElements.Count;
    }

    protected override void WriteElements()
    {
        reader.WriteByte((byte)MLineStyle.MLineStyleElements.Count);

        foreach (CadMLineStyleElement item in MLineStyle.MLineStyleElements)
        {
            reader.WriteDouble(item.ElementOffset);

            reader.WriteColor(item.ElementColor);
        }
    }
}
