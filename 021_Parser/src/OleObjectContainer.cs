/*
 * Lists the embedded, non-linked OLE objects from all worksheets of a workbook as container items.
 * The objects dictionary keeps them under names made unique at load time. OpenItem copies the
 * chosen object's data into a new memory stream. Dispose only drops the workbook reference; items
 * and objects stay filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal sealed class OleObjectContainer : IDisposable, IContainerReader
{
    private Workbook workbook;

    private List<ContainerItem> items;

    private Dictionary<string, OleObject> objects;

    private ByteCounter root;

    public OleObjectContainer(Workbook workbook, ByteCounter root)
    {
        this.workbook = workbook;
        SetRoot(root);
        LoadItems();
    }

    public IEnumerable<ContainerItem> GetItems()
    {
        return items;
    }

    public ByteCounter GetRoot()
    {
        return root;
    }

    private void SetRoot(ByteCounter value)
    {
        root = value;
    }

    public void Dispose()
    {
        if (workbook != null)
        {
            workbook = null;
        }
    }

    public Stream OpenItem(ContainerItem item)
    {
        // An unknown name returns null. Each call returns a new stream positioned at 0, so callers
        // can read independently.
        if (objects.ContainsKey(item.Name))
        {
            MemoryStream stream = new MemoryStream();
            byte[] data = objects[item.Name].ObjectData;
            stream.Write(data, 0, data.Length);
            stream.Position = 0L;
            return stream;
        }
        return null;
    }

    private void LoadItems()
    {
        items = new List<ContainerItem>();
        objects = new Dictionary<string, OleObject>();
        foreach (Worksheet worksheet in workbook.Worksheets)
        {
            foreach (OleObject oleObject in worksheet.OleObjects)
            {
                // Linked objects have no embedded data here and are left out.
                if (oleObject.IsLink)
                {
                    continue;
                }
                string fileName = oleObject.ObjectSourceFullName;
                // Without a source path, the name is formatted from the object's name and file
                // format type. Otherwise only the file name part of the path is kept, after
                // separators are normalized.
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = string.Format(ResourceStrings.azv(844071251), oleObject.Name, oleObject.FileFormatType);
                }
                else
                {
                    fileName = DocumentUtilities.NormalizeSeparators(fileName);
                    fileName = Path.GetFileName(fileName);
                }
                int suffix = 0;
                string extension = Path.GetExtension(fileName);
                fileName = Path.GetFileNameWithoutExtension(fileName);
                string uniqueName;
                // The first candidate has no suffix. On a clash, a suffix built from 1, 2, ... is
                // inserted between the base name and the extension until the name is unused. For
                // example, a second "report.docx" gets the formatted suffix for 1.
                do
                {
                    uniqueName = fileName + ((suffix == 0) ? string.Empty : string.Format(ResourceStrings.azv(844078442), suffix)) + extension;
                    suffix++;
                }
                while (objects.ContainsKey(uniqueName));
                items.Add(new ContainerItem(this, uniqueName, 0L, null));
                objects[uniqueName] = oleObject;
            }
        }
    }
}
