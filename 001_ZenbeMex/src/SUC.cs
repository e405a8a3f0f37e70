/*
 * Restores custom XML parts from a package: Read picks the items whose b() equals package.y().L()
 * and passes each one's name to ReadPart. ReadPart keeps only items typed "Default", builds a
 * CustomXmlPart from the item's data, fills it from the connected data part and adds it to
 * package.d.CustomXmlParts.
 */
using System;
using ZenbeMex;
using ZenbeMex.Markup;

internal static class SUC
{
static internal void Read(JUC package, IWarningCallback warningCallback)
    {
        ii items = package.v3();

        foreach (Qi item in items.I())
        {
            if (item.b() == package.y().L())
            {
                // We need to restore this custom XML part.
                SUC.ReadPart(package, items.u(item), warningCallback);
            }
        }
    }

    static private void ReadPart(JUC package, string name, IWarningCallback warningCallback)
    {
        ii item = package.x(name);

        if (item.Y() == "Package")
            return;

        if (item.Y() != "Default")
            return;

        CustomXmlPart part = new CustomXmlPart();
        part.Data = yY.m(item.M());

        ii dataPart = package.J(item, package.y().J());
        // Without a connected part, a data-loss warning goes to the callback when one is given,
        // and the part gets a newly generated Id; it is still added to the collection.
        if (dataPart == null)
        {
            if (warningCallback != null)
                warningCallback.Warning(new WarningInfo(WarningType.DataLoss, WarningSource.Docx, string.Format(SWSUP.CannotResolveCustomXMLConnectedPartTemplate, name)));

            part.Id = yu.m(Array.Empty<object>()).ToString();
        }
        else
        {
            CCW.d(dataPart.M(), part, warningCallback);
        }

        package.d.CustomXmlParts.Add(part);
    }
}
