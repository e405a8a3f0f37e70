/*
 * Writes person lists into a package. One list is written for the package's own table, under an
 * empty part name, and one for each part whose table is not empty. Each list goes into a new part
 * whose path is built from the owning part's folder and file name. The new part is added through
 * package.caao(), which is why the qualifying parts are gathered into a separate list before
 * writing. Iterating package.caao() directly while parts are added to it would mean changing what
 * is being enumerated.
 */
using System.Collections;

internal sealed class PackageWriter2
{
    public static void WriteArchive(jtl package, bool flag)
    {
        WritePersonList(package, package.caap(), string.Empty, flag);
        ArrayList parts = new ArrayList();
        foreach (fzq part in (IEnumerable)package.caao())
        {
            if (part.bdge().Count() > 0)
            {
                parts.Add(part);
            }
        }

        foreach (fzq part in parts)
        {
            WritePersonList(package, part.bdge(), part.bdga(), flag);
        }
    }

    private static void WritePersonList(jtl package, KeyedEntryTable persons, string partName, bool flag)
    {
        // LastIndexOf gives −1 when there is no slash, so folder becomes empty and fileName is the
        // whole name. For "a/b/c.x" the folder is "a/b/" and the file name is "c.x".
        int index = partName.LastIndexOf('/');
        string folder = partName.Substring(0, index + 1);
        string fileName = partName.Substring(index + 1);
        var path = new System.Text.StringBuilder();

        // The prefix is added only when the folder does not already start with it, so it never
        // appears twice.
        path.Append(
            folder.StartsWith(StringPool.Lookup(-187744852)) ? string.Empty : StringPool.Lookup(-187744852));
        path.Append(folder);
        path.Append(StringPool.Lookup(-187695493));
        path.Append(fileName);
        path.Append(StringPool.Lookup(-187695607));
        fzq personPart = new fzq(path.ToString(), StringPool.Lookup(-187701355));

        TextElementWriter writer;
        writer = new TextElementWriter((System.IO.Stream)personPart.bdgd(), flag);
        writer.BeginElement(StringPool.Lookup(-187698823));
        writer.WriteElement(StringPool.Lookup(-187696177), StringPool.Lookup(-187698859));
        // Each person gets a start element with name, display name and location. A read-only
        // person gets one extra element.
        foreach (ConnectionInfo person in (IEnumerable)persons)
        {
            writer.WriteStart(StringPool.Lookup(-187698920));
            writer.WriteElement(StringPool.Lookup(-187696273), person.GetName());
            writer.WriteElement(StringPool.Lookup(-187698699), person.GetDisplayName());
            writer.WriteElement(StringPool.Lookup(-187695179), person.GetLocation());
            if (person.IsReadOnly())
            {
                writer.WriteElement(StringPool.Lookup(-187695147), StringPool.Lookup(-187695196));
            }

            writer.NewLine();
        }

        // Open elements are closed before the part is registered with the package.
        writer.CloseAll();
        package.caao().ajoa(personPart);
    }
}
