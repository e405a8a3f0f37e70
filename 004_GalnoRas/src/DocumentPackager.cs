/*
 * Builds inspection packages for a document by running visitors over the shared DocumentContext,
 * and caches each package by inspection kind. The visitor set is created lazily. GetPackage runs
 * one visitor, or all four for InspectionKind.All, and copies each non-empty result into the
 * package. ApplyVisitors and AddComments change the document through the visitors and then call
 * Reset, which drops both the cached packages and the visitors. The next request therefore walks
 * the document again.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Document;

internal sealed class DocumentPackager
{
    private readonly DocumentContext context;
    /// <summary>
    /// Cache of built packages per kind. Reset clears it after every change to the document.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<InspectionKind, WordProcessingInspectionPackage> packages;

    /// <summary>
    /// Null until EnsureVisitors runs and again after Reset, so every rebuild starts with new
    /// visitors and empty collections.
    /// </summary>
    private System.Collections.Generic.Dictionary<InspectionKind, DocumentVisitorBase> visitors;

    public DocumentPackager(DocumentContext a)
    {
        context = a;
        packages = new System.Collections.Generic.Dictionary<InspectionKind, WordProcessingInspectionPackage>();
    }

    public WordProcessingInspectionPackage GetPackage(InspectionKind a)
    {
        // On a cache hit the stored package is returned without walking the document again.
        if (!packages.ContainsKey(a))
        {
            EnsureVisitors();

            WordProcessingInspectionPackage b = new WordProcessingInspectionPackage(this, new RevisionManager(context));
            switch (a)
            {
                case InspectionKind.All:
                    // For All, each visitor walks the document in turn and adds its results to the
                    // same package.
                    foreach (var l in visitors.Values)
                    {
                        context.Accept(l);
                        FillPackage(b, l);
                    }
                    break;
                case InspectionKind.Comments:
                case InspectionKind.Fields:
                case InspectionKind.HiddenText:
                case InspectionKind.Revisions:
                    var s = visitors[a];
                    context.Accept(s);
                    FillPackage(b, s);
                    break;
                // Any kind other than All and the four listed kinds throws.
                default:
                    throw new System.InvalidOperationException();
            }

            packages.Add(a, b);
        }
        return packages[a];
    }

    public void ApplyVisitors(InspectionKind a)
    {
        // Package entries exist only while their visitors have already walked the document,
        // because Reset clears both together. Calling GetPackage first therefore guarantees the
        // visitors have collected their results before RemoveCollected runs.
        GetPackage(a);
        switch (a)
        {
            case InspectionKind.All:
                foreach (var l in visitors.Values)
                {
                    l.RemoveCollected();
                }
                break;
            case InspectionKind.Comments:
            case InspectionKind.Fields:
            case InspectionKind.HiddenText:
            case InspectionKind.Revisions:
                visitors[a].RemoveCollected();
                break;
            default:
                throw new System.InvalidOperationException();
        }

        // The cached packages and collections describe the document as it was before removal, so
        // both are discarded.
        Reset();
    }

    public void AddComments(WordProcessingComment[] a)
    {
        // A null array does nothing and leaves the cache intact.
        if (a != null)
        {
            EnsureVisitors();

            var comments = (CommentMapper)visitors[InspectionKind.Comments];
            // A cached All or Comments package means the comment mapper has already walked the
            // document, so a second walk is skipped. Otherwise it walks first so ApplyComments has
            // collected state to work with.
            if (!packages.ContainsKey(InspectionKind.All) && !packages.ContainsKey(InspectionKind.Comments))
            {
                context.Accept(comments);
            }
            comments.ApplyComments(a);

            // Without this reset, GetPackage would keep returning packages built before the
            // comments were applied.
            Reset();
        }
    }

    private void EnsureVisitors()
    {
        if (this.visitors != null) return;

        this.visitors = new System.Collections.Generic.Dictionary<InspectionKind, DocumentVisitorBase>
        {
            { InspectionKind.Comments, new CommentMapper() },
            { InspectionKind.Fields, new FieldExtractor() },
            { InspectionKind.HiddenText, new HiddenRunCollector() },
            { InspectionKind.Revisions, new RevisionCollector() },
        };
    }

    /// <summary>
    /// Each block matches one visitor type and sets its package property only when that visitor
    /// collected at least one item. An empty result leaves the property unset.
    /// </summary>
    private static void FillPackage(WordProcessingInspectionPackage a, DocumentVisitorBase b)
    {
        {
            CommentMapper l;
            if (b is CommentMapper && (l = (CommentMapper)b).GetComments().Count > 0)
            {
                a.SetComments(l.GetComments().ToArray());
            }
        }
        {
            FieldExtractor l;
            if (b is FieldExtractor && (l = (FieldExtractor)b).GetWordProcessingFields().Count > 0)
            {
                a.SetFields(l.GetWordProcessingFields().ToArray());
            }
        }
        {
            HiddenRunCollector l;
            if (b is HiddenRunCollector && (l = (HiddenRunCollector)b).GetTexts().Count > 0)
            {
                a.SetHiddenText(l.GetTexts().ToArray());
            }
        }
        {
            RevisionCollector l;
            if (b is RevisionCollector && (l = (RevisionCollector)b).GetRevisions().Count > 0)
            {
                a.SetRevisions(l.GetRevisions().ToArray());
            }
        }
    }

    private void Reset()
    {
        this.packages.Clear();
        this.visitors = null;
    }
}
