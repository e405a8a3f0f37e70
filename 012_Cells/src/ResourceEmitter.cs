/// <summary>
/// Writes a chart item's binary payloads into the report build and records each one in Index, with
/// Lookup returning the id Index assigns. The constructor builds a DocumentModel2 link, keeps it
/// only when its amio is set, and then registers it at once. WriteImages handles up to three
/// optional payloads, each through one Lookup registration, one bbcs(false, ...) entry and one
/// BinaryPartWriter part stored with bbcs. WriteBinary stores a single resource and returns its id,
/// or null when it has no bytes. Build-wide state, including the image counter, comes from
/// Project.Context.
/// </summary>
internal sealed class ResourceEmitter
{
    internal ChartItem Document;

    internal string BaseName;

    internal DocumentModel2 Link;

    internal ReportBuilder Project;

    internal string Prefix;

    internal NameTable2 Index = new NameTable2();

    internal ResourceEmitter(ReportBuilder project, ChartItem document)
    {
        Project = project;
        Document = document;
        // Index is already built by its field initializer, so the link can register names during
        // construction.
        Link = new DocumentModel2(this);
        if (Link.amio == null)
        {
            Link = null;
        }
        else
        {
            Link.amin = Lookup(GetResources().bbcj.athj(), StringPool.Lookup(-187917529) + Link.amio, null);
        }
    }

    internal BuildContext GetResources()
    {
        return Project.Context;
    }

    internal void WriteImages(string name)
    {
        ContentBase content = null;
        if (Document.bwon != null && Document.bwon.aekg != null)
        {
            // The shared counter numbers each image file; it is read before the increment, so a
            // counter of 3 names this file with 3 and leaves 4 for the next one.
            int number = GetResources().bbbr;
            string fileName = StringPool.Lookup(-187917520) + number.ToString() + StringPool.Lookup(-187721571);
            Lookup(GetResources().bbcj.atgp(), StringPool.Lookup(-187917556) + fileName, null);
            GetResources().bbcs(false, StringPool.Lookup(-187917540) + fileName, StringPool.Lookup(-187917329));
            GetResources().bbbr++;
            content = new BinaryPartWriter(Document.bwon.aekg);
            GetResources().bbcs(StringPool.Lookup(-187920520) + fileName, content);
        }

        // Each optional payload below uses the caller's name, so two calls with the same name
        // register the same targets again.
        if (Document.bwlx != null)
        {
            Lookup(StringPool.Lookup(-187917387), StringPool.Lookup(-187747897) + name + StringPool.Lookup(-187721571), null);
            GetResources().bbcs(false, StringPool.Lookup(-187917699) + name + StringPool.Lookup(-187721571), StringPool.Lookup(-187917750));
            content = new BinaryPartWriter(Document.bwlx);
            GetResources().bbcs(StringPool.Lookup(-187917765) + name + StringPool.Lookup(-187721571), content);
        }

        if (Document.bwly != null)
        {
            Lookup(StringPool.Lookup(-187917807), StringPool.Lookup(-187706755) + name + StringPool.Lookup(-187721571), null);
            GetResources().bbcs(false, StringPool.Lookup(-187917660) + name + StringPool.Lookup(-187721571), StringPool.Lookup(-187917636));
            content = new BinaryPartWriter(Document.bwly);
            GetResources().bbcs(StringPool.Lookup(-187916952) + name + StringPool.Lookup(-187721571), content);
        }
    }

    internal string WriteBinary(BinaryResource resource)
    {
        byte[] array = resource.bchr();
        // Null or empty bytes write nothing and return null instead of an id.
        if (array == null || array.Length == 0)
        {
            return null;
        }

        // bbcs stores the bytes under bcht and returns the content, whose abvh value becomes part
        // of the registered target.
        ContentBase content = GetResources().bbcs(array, resource.bcht());
        return Lookup(GetResources().bbcj.atgw(), StringPool.Lookup(-187706269) + content.abvh(), null);
    }

    internal string Lookup(string kind, string target, string extra)
    {
        // burd files the kind, target and extra value in Index, and adqd of the returned entry is
        // the id that callers use.
        return Index.burd(kind, target, extra).adqd;
    }
}
