/*
 * Collects, in the constructor, what one cell needs for output. Kind comes from the builder's
 * definition or sheet state. Reference and Alias are looked up in builder.amiq by indices the cell
 * carries, and OutputPath holds the resolved hyperlink. A slot with a payload also gets a newly
 * registered binary part. Property rows and the shared BuildContext counter are written to along
 * the way.
 */
using System;
using System.IO;

internal sealed class Section2
{
    [TrackedAttribute] internal CellData Node;

    internal string Caption;

    internal bool IsLinked;
    internal NameInfo Link;

    internal ReferenceKind Kind;

    internal string Reference;

    internal string ScriptSource;

    internal string Alias;
    internal string Tag;

    internal string OutputPath;

    [TrackedAttribute] internal ChartItem ModuleRef;

    [TrackedAttribute] internal ReportBuilder Assembly;

    [TrackedAttribute] internal BuildContext Context;
    [TrackedAttribute] internal DocumentModel2 Builder;
    internal bool IsEntry;
    internal Section2[] Children;

    internal Section2(DocumentModel2 builder, CellData cell, bool linked)
    {
        Builder = builder;
        Context = builder.amis;
        Node = cell;

        // With a Definition present, the sheet state is never read and Assembly stays null. Kind
        // then depends only on whether the raw anchor is Fixed, and states other than Master and
        // Layout leave Kind at its default.
        if (builder.Definition != null)
        {
            ModuleRef = builder.Definition;

            if (cell.GetRawAnchor() == Anchor.Fixed)
            {
                Kind = ReferenceKind.Anchored;
            }
            else
            {
                Kind = ReferenceKind.Shape;
            }
        }
        else
        {
            Assembly = builder.amit;

            SheetState state = builder.amit.agof.opn();
            if (state == SheetState.Master)
            {
                Kind = ReferenceKind.Master;
                // A Master cell becomes Background through its hyperlink's azpl alone, or by being
                // position-locked, anchored Fixed and Locked in its action settings.
                if (cell.Hyperlink != null && cell.Hyperlink.azpl == StringPool.Lookup( -187916375))
                {
                    Kind = ReferenceKind.Background;
                }
                else if (cell.IsPositionLocked && cell.GetRawAnchor() == Anchor.Fixed && cell.GetActionSettings() == AccessFlag.Locked)
                {
                    Kind = ReferenceKind.Background;
                }
            }
            else if (state == SheetState.Layout)
            {
                Kind = ReferenceKind.Layout;
            }
        }

        if (cell.GetKind() == ShapeKind4.Annotation)
        {
            AnnotationField annotation = (AnnotationField) cell;
            if (annotation.btrq())
            {
                Alias = (string)builder.amiq[annotation.btrm()];
            }

            int index = annotation.btre();
            // An index below 1 means no reference. Reference is also skipped when the cell has a
            // Chart or amiq is null.
            if (index >= 1 && cell.Chart == null && builder.amiq != null)
            {
                Reference = (string)builder.amiq[index];
            }
        }
        else if (cell.GetKind() == ShapeKind4.Resource)
        {
            // The loop doesn't stop at a match, so if several emitters wrap this cell, the last
            // one's BaseName wins. The match is decided by identity, not equality.
            for (int i = 0; i < builder.amir.Count; i++)
            {
                ResourceEmitter emitter = (ResourceEmitter) builder.amir[i];
                if (ReferenceEquals(emitter.Document.bwox(), cell))
                {
                    Reference = emitter.BaseName;
                }
            }
        }
        else if (cell.GetKind() == ShapeKind4.Property)
        {
            PropertyRow row = (PropertyRow) cell;
            if (Context.bbcn != null)
            {
                // Only the file-name part of the mapped path is kept, and the row's bvjl is
                // overwritten with the interned target.
                String fileName = (String)Context.bbcn[row.bvjm];
                if (fileName != null)
                {
                    String target = StringPool.Lookup( -187916411) + Path.GetFileName(fileName) ;
                    row.bvjl = Builder.InternString(StringPool.Lookup( -187916387), target, null);
                }
            }

            int index = row.bvjo();
            // Unlike the Annotation and Proxy branches, a Chart on the cell does not block the
            // Reference here.
            if (index >= 1 && builder.amiq != null)
            {
                Reference = (string)builder.amiq[index];
            }
        }
        else if (cell.GetKind() == ShapeKind4.Slot)
        {
            SlotRecord slot = (SlotRecord) cell;
            if (Builder.IsPrimary)
            {
                int count = slot.ReadCount();
                if (count >= 1 && builder.amiq != null)
                {
                    Reference = (string)builder.amiq[count];
                }
            }

            if (slot.payload != null)
            {
                BinaryPartWriter writer = new BinaryPartWriter(slot.payload);
                // The shared counter rises before use, so numbers never repeat within a context.
                // For example, with bbci at 2, this part's name gets 3.
                Context.bbci++;
                String fileName = StringPool.Lookup( -187916761) + Context.bbci.ToString() + StringPool.Lookup( -187721571);
                String target = null;
                String partPath = null;
                if (Builder.IsPrimary)
                {
                    target = StringPool.Lookup( -187815485) + fileName;
                    partPath = StringPool.Lookup( -187695587) + fileName;
                }
                else
                {
                    target = fileName;
                    partPath = StringPool.Lookup( -187916974) + fileName;
                }
                // The writer is registered under partPath before ScriptSource is interned. A
                // further bbcs call then records the prefixed partPath.
                Context.bbcs(partPath, writer);
                ScriptSource = Builder.InternString(slot.primaryLabel, target, null);
                Context.bbcs(false, StringPool.Lookup( -187744852) + partPath, StringPool.Lookup( -187710491));
            }
        }
        else if (cell.GetKind() == ShapeKind4.Proxy)
        {
            ProxyModel proxy = (ProxyModel) cell;
            if (proxy.cbkp())
            {
                Alias = (string)builder.amiq[proxy.cbkq()];
            }

            int index = proxy.cbkm();
            if (index >= 1 && cell.Chart == null && builder.amiq != null)
            {
                Reference = (string)builder.amiq[index];
            }
        }

        OutputPath = ResolveLink(cell.GetFirstParagraph());

        // A linked section always gets a NameInfo. Otherwise IsLinked comes from the hyperlink's
        // azpp, and it stays false when there is no hyperlink.
        if (linked)
        {
            Link = new NameInfo(cell, true);
            IsLinked = true;
        }
        else if (cell.Hyperlink != null)
        {
            IsLinked = cell.Hyperlink.azpp;
        }
    }

    internal string[] GetPrefixes()
    {
        String[] prefixes = new string[2];
        // The tests run in order, so a group gets the first pair even if its kind matches a later
        // test. Each call returns a new two-element array.
        if (Node.IsGroup())
        {
            prefixes[0] = StringPool.Lookup( -187916747);
            prefixes[1] = StringPool.Lookup( -187916773);
            return prefixes;
        }
        else if (Node.GetKind() == ShapeKind4.Annotation || Node.GetKind() == ShapeKind4.Frame || Node.GetKind() == ShapeKind4.Slot)
        {
            prefixes[0] = StringPool.Lookup( -187916626);
            prefixes[1] = StringPool.Lookup( -187916641);
            return prefixes;
        }
        else if (PointConverter.bjwn(Node))
        {
            prefixes[0] = StringPool.Lookup( -187920089);
            prefixes[1] = StringPool.Lookup( -187920106);
            return prefixes;
        }
        prefixes[0] = StringPool.Lookup( -187919912);
        prefixes[1] = StringPool.Lookup( -187919985);
        return prefixes;
    }

    private string ResolveLink(CellLink link)
    {
        if (link == null)
        {
            return null;
        }
        String result = null;
        // Targets 0 and 1 are treated as paths. Any other target is interned as a pooled prefix
        // followed by the raw path.
        int target = link.ClassifyTarget(Context.bbar.apnn());

        if (target == 0 || target == 1)
        {
            String path = link.GetPath();
            String bookmark = null;

            int position = path.IndexOf('#');
            if (position != -1)
            {
                // A bookmark is split off only when '#' is followed by an apostrophe and '!'
                // appears anywhere in the path. For book.xlsx#'Sheet 1'!A1, path becomes book.xlsx
                // and bookmark becomes #'Sheet 1'!A1; the bookmark bypasses AddFileScheme and is
                // appended afterwards.
                if (position + 1 < path.Length && path[position + 1] == '\'' && path.LastIndexOf('!') != -1)
                {
                    bookmark = path.Substring(position);
                    path = path.Substring(0 , position);
                }
            }

            path = UriPathEncoder.AddFileScheme(path);
            if (bookmark != null)
            {
                path += bookmark;
            }

            position = path.IndexOf(':');
            // IndexOf returns -1 when there is no colon, so this test covers paths with no colon
            // or with one at index 0 or 1, as in C:\data. Of those, only paths with a colon or
            // with the pooled start get the prefix.
            if (target == 1 && position <= 1)
            {
                if (position != -1 || path.StartsWith(StringPool.Lookup( -187868055)))
                {
                    path = StringPool.Lookup( -187804509) + path;
                }
            }

            // Paths of 2104 characters or more lose everything from the first '?' on. For example,
            // a 2,200-character path with '?' at index 150 is cut to 150 characters.
            if (path.Length >= 2104)
            {
                int query = path.IndexOf('?');
                if (query != -1)
                {
                    path = path.Substring(0 , query);
                }
            }

            result = Builder.InternString(Context.bbcj.atgy(), path, StringPool.Lookup( -187695196));
        }
        else
        {
            result = Builder.InternString(Context.bbcj.atgy(), StringPool.Lookup( -187750772) + link.GetPath(), null);
        }
        return result;
    }
}
