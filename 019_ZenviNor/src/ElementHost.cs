/*
 * Keeps a TiffRasterImage, which the constructor sets, and runs callbacks against it.
 * ForEachElement reads the image's tags and passes each TriangleRecord to the action. The records
 * come from the entries of every tag whose GetEntries is not null. It then passes the same
 * collection back to SetTags. RunWithoutContext sets the inner image to null while its callback
 * runs, then puts the saved value back.
 */
using System;
using System.Collections.Generic;

internal abstract partial class ElementHost
{
    protected ElementHost(TiffRasterImage file)
    {
        if (file == null) throw new ArgumentNullException(nameof(file));
        Init(file);
    }

    protected TiffRasterImage GetContext()
    {
        return this.ctxz;
    }

    private void Init(TiffRasterImage file)
    {
        this.ctxz = file;
    }

    protected void ForEachElement(Action<TriangleRecord> action)
    {
        if (action == null) throw new ArgumentNullException(nameof(action));
        var elements = GetContext().GetTags();
        this.EnumerateComplexElements(elements, action);
        GetContext().SetTags(elements);
    }

    protected void RunWithoutContext(ProcessCallback innerCodeSection)
    {
        var orphanList = GetContext().GetInnerImage();
        GetContext().SetInnerImage(null);
        // The restore happens only when the callback returns; an exception leaves the inner image
        // null.
        innerCodeSection();
        GetContext().SetInnerImage(orphanList);
    }

    private void EnumerateComplexElements(IEnumerable<NamedRecord4> elements, Action<TriangleRecord> action)
    {
        foreach (var element in elements)
        {
            NamedRecord4 complexElement = null;
            if (element.GetEntries() != null)
            {
                complexElement = element;
            }

            if (complexElement == null)
            {
                continue;
            }

            foreach (var child in complexElement.GetEntries())
            {
                if (child is TriangleRecord)
                {
                    action((TriangleRecord)child);
                }
            }
        }
    }
}
