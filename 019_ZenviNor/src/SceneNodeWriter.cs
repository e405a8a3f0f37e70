/*
 * Registers package parts for an export and writes, into two XML emitters, elements linking a
 * target part and a source part. SetTargetNode must be called first. OpenEntry then adds the entry
 * for a path and a source part at a rewritten path, and passes that path to bfee on the target
 * node's archive. After that, the layout method and AddEntry add parts and write a short element
 * to the target's emitter and a fuller one to the source's. The target and source nodes are cast
 * back to CachedComponent, so both must be of that type.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Export session that registers package parts and writes the relationship entries
/// linking the source and target parts.
/// </summary>
internal sealed class SceneNodeWriter : ExportSession
{
    private CachedComponent sourceNode;
    private FileEntry targetNode;
    /// <summary>
    /// Names whose layout elements are already written; the list only grows during the session, so
    /// each name is written once.
    /// </summary>
    private List<string> writtenEntries = new List<string>();

    internal SceneNodeWriter(ResourceArchive archive) : base(archive)
    {
        SetActive(true);
    }

    internal static string ResolveLabel()
    {
        return ResourceStrings2.GetString(-923396552);
    }

    internal FileEntry GetSourceNode()
    {
        return sourceNode;
    }

    internal FileEntry GetTargetNode()
    {
        return targetNode;
    }

    internal void SetTargetNode(FileEntry entry)
    {
        targetNode = entry;
    }

    internal override void OpenEntry(string path)
    {
        FileEntry entry = new CachedComponent(path, ResourceStrings2.GetString(-923398296));
        GetStore().Items().fakg(entry);
        SetCurrentEntry(entry);
        // The source part's path comes from the entry path by a single string replacement, and the
        // next call repeats that replacement so bfee receives the same path.
        sourceNode = new CachedComponent(path.Replace(ResourceStrings2.GetString(-923396113), ResourceStrings2.GetString(-923396103)), ResourceStrings2.GetString(-923398918));
        GetStore().Items().fakg(sourceNode);
        GetTargetNode().GetArchive().bfee(ResourceStrings2.GetString(-923400461), path.Replace(ResourceStrings2.GetString(-923396113), ResourceStrings2.GetString(-923396103)), false);
    }

    internal override string __nd3b6fbbeff93b8e435f05469(TextLayout5 layout)
    {
        // A fresh Guid seeds the identifier, and GetNewIdentifier is called separately for each of
        // the two elements below.
        UniqueIdentifier identifier = new UniqueIdentifier(new Guid?(Guid.NewGuid()));
        XmlEmitter targetEmitter = ((CachedComponent)GetTargetNode()).GetCache();
        XmlEmitter sourceEmitter = ((CachedComponent)GetSourceNode()).GetCache();
        // The base call supplies the name, which is passed to bfee on every call, even when its
        // elements were already written.
        string name = base.__nd3b6fbbeff93b8e435f05469(layout);
        sourceNode.GetArchive().bfee(ResourceStrings2.GetString(-923396140), name, false);
        // A repeated name writes nothing more but the method still returns that name.
        if (!writtenEntries.Contains(name))
        {
            WriteLayoutRelationship(targetEmitter, name, layout, identifier.GetNewIdentifier(), true);
            WriteLayoutRelationship(sourceEmitter, name, layout, identifier.GetNewIdentifier(), false);
            writtenEntries.Add(name);
        }
        return name;
    }

    internal void AddEntry(string path, string target)
    {
        CachedComponent component = new CachedComponent(path, ResourceStrings2.GetString(-923398918));
        GetStore().Items().fakg(component);
        XmlEmitter emitter = component.GetCache();
        emitter.StartDocument(ResourceStrings2.GetString(-923396205));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923396199), ResourceStrings2.GetString(-923396234));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923396226), ResourceStrings2.GetString(-923332216));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923396277), ResolveLabel());
        emitter.EndDocument();
        // Requires OpenEntry to have run, since the source node is only assigned there.
        GetSourceNode().GetArchive().bfee(ResourceStrings2.GetString(-923395746), path, false);
        GetSourceNode().GetArchive().bfee(ResourceStrings2.GetString(-923396262), path, false);
        XmlEmitter targetEmitter = ((CachedComponent)GetTargetNode()).GetCache();
        XmlEmitter sourceEmitter = ((CachedComponent)GetSourceNode()).GetCache();
        // The target receives the short form of the element, and the source receives the long form
        // carrying the target string.
        WriteEntryRelationship(targetEmitter, path, target, true);
        WriteEntryRelationship(sourceEmitter, path, target, false);
    }

    private void WriteEntryRelationship(XmlEmitter emitter, string path, string target, bool isTarget)
    {
        // When there is no emitter, nothing is written and no error is raised.
        if (emitter == null)
        {
            return;
        }
        // The element name is a prefix chosen by side plus a shared suffix.
        emitter.WriteStartElement((isTarget ? ResourceStrings2.GetString(-923391756) : ResourceStrings2.GetString(-923304740)) + ResourceStrings2.GetString(-923391750));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391798), ResourceStrings2.GetString(-923391777));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391821), ResourceStrings2.GetString(-923398918));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391816), path);
        if (!isTarget)
        {
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391859), ResourceStrings2.GetString(-923391855));
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391890), target);
        }
        emitter.WriteEndElement();
    }

    private void WriteLayoutRelationship(XmlEmitter emitter, string name, TextLayout5 layout, string identifier, bool isTarget)
    {
        // Either null ends the call before any element is started, so no half-open element is left
        // behind.
        if (emitter == null || layout == null)
        {
            return;
        }
        emitter.WriteStartElement((isTarget ? ResourceStrings2.GetString(-923391756) : ResourceStrings2.GetString(-923304740)) + ResourceStrings2.GetString(-923391750));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391798), ResourceStrings2.GetString(-923391873));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391821), ResourceStrings2.GetString(-923398359));
        emitter.WriteAttribute(ResourceStrings2.GetString(-923391816), name);
        if (!isTarget)
        {
            string hostKey = ResourceStrings2.GetString(-923391932);
            // Only the source form carries the host value, written in decimal via ToString, along
            // with the identifier and the layout's two labels.
            int hostValue = layout.GetHost().__nf23395449412b0a15cf79896();
            emitter.WriteAttribute(hostKey, hostValue.ToString());
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391890), identifier);
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391927), ResourceStrings2.GetString(-923329917));
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391909), ResourceStrings2.GetString(-923391957));
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391944), ResourceStrings2.GetString(-923391980));
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391514), layout.ResolveLabel());
            emitter.WriteAttribute(ResourceStrings2.GetString(-923391500), layout.GetTertiaryName());
        }
        emitter.WriteEndElement();
    }
}
