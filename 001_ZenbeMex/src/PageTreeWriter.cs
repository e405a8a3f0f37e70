/*
 * Writes the page layout of a document store as an XML tree with one element per page, numbered
 * from 1. Each page element holds elements for its header, each column with its top and bottom
 * entities, and its footer, and each of these is walked depth-first. An entity of a recognised
 * kind gets an element with a bounds attribute in points. An entity of any other kind writes
 * nothing itself, but its children are still visited. The XML writer is created in WriteDocument
 * and kept in a field the private helpers use, so WriteDocument must run before any of them.
 */
using System;
using System.IO;
using System.Drawing;

internal sealed class PageTreeWriter
{   
    private readonly DocumentStore store;
    private XmlDocumentWriter wt;

    internal PageTreeWriter(DocumentStore store) 
    {
        this.store = store;
    }

    internal void WriteDocument(Stream stream)
    {
        // A null stream makes the call do nothing, and no writer is created.
        if(stream==null)
            return;
                    
        this.wt = new XmlDocumentWriter(stream, false);
        this.wt.WriteRootStart(StringTable.GetString(1246944179));
        int pageIndex = 1;
        // Pages are walked through their next links. The counter is passed before it is
        // incremented, so the first page gets index 1.
        for (BoxInfo p = store.GetLayout().GetFirstPage(); p != null; p = p.GetNextPage())
            this.WritePage(p, pageIndex++);
        
        this.wt.FinishDocument();
    }

    private void WriteBounds(LayoutEntity child)
    {
        // The bounds start as the entity's page position and size, may be adjusted for rows, and
        // are then converted to points before X, Y, width and height are formatted.
        Rectangle r = new Rectangle(child.GetPagePosition(), child.SizeOf());
        r = AdjustBounds(child, r);
        RectangleF rf = UnitConverter4.ToPointsRect(r);
        this.wt.WriteAttribute(StringTable.GetString(1247208258), 
            string.Format(StringTable.GetString(1247200557), rf.X, rf.Y, rf.Width, rf.Height));
    }

    private static Rectangle AdjustBounds(LayoutEntity p, Rectangle r)
    {
        // Only LayoutRow entities are adjusted; every other entity keeps its rectangle.
        LayoutRow body = p as LayoutRow;
        if (body == null)
            return r;

        Rectangle b;
        BoxInfo firstRow = (BoxInfo)body.GetParentStory();
        // A row-based row keeps X, Y and width, and its height runs down to the Y of the parent
        // story's last entity. Any other row moves its top to the bottom of the story's first
        // entity, and its height grows by the gap from there to the row's Y, with a negative gap
        // counted as 0. Example: first-entity bottom 100, row Y 120 and height 30 give a top of
        // 100 and a height of 50.
        if (body.IsRowBased())
            b = new Rectangle(r.X, r.Y, r.Width, ((BoxInfo)body.GetParentStory()).GetLastEntity().Y() - r.Y);
        else
            b = new Rectangle(r.X, firstRow.GetFirstEntity().Bottom(), r.Width, body.Height() + Math.Max(0, body.Y() - firstRow.GetFirstEntity().Bottom()));

        return b;
    }

    private void WritePage(BoxInfo p, int pageIndex)
    {
        this.wt.WriteStartElement(GetElementName(p));
        wt.WriteAttribute(StringTable.GetString(1247038745), pageIndex.ToString());

        this.WriteEntity(p.GetHeaderEntity());
        // Each column is written before its top and bottom entities. Siblings reached through
        // NextEntity are cast to ColumnNode.
        for (ColumnNode r = p.GetFirstColumn(); r != null; r = (ColumnNode)r.NextEntity())
        {
            this.WriteEntity(r);
            this.WriteEntity(r.GetTopEntity());
            this.WriteEntity(r.GetBottomEntity());
        }
        this.WriteEntity(p.GetFooterEntity());

        this.wt.EndElement();
    }

    private void WriteEntity(LayoutEntity child)
    {
        // Null is accepted, so pages or columns without a header, footer, top or bottom entity
        // need no checks at the call sites.
        if(child == null)
            return;

        string entityType = GetElementName(child);
        if(entityType != null)
        {
            this.wt.WriteStartElement(entityType);
            this.WriteBounds(child);
            // The element is closed before the children are visited, so child elements come after
            // it as siblings rather than nested inside it.
            this.wt.EndElement();
        }
        
        CompositeNode5 compositeChild = child as CompositeNode5;
        if (compositeChild != null)
        {
            for (LayoutEntity n = compositeChild.FirstChild(); n != null; n = n.NextEntity())
                this.WriteEntity(n);
        }
    }

    private static string GetElementName(LayoutEntity le)
    {
        // Page and Row have fixed names. A HeaderFooter entity is cast to LayoutRow and named by
        // whether it is row-based. A Span is named only when it is a TextboxNode, and every other
        // kind gives null.
        switch(le.Kind())
        {
            case DocumentPartKinds.Page: 
                return StringTable.GetString(1247259847);
            case DocumentPartKinds.HeaderFooter: 
                return ((LayoutRow)le).IsRowBased() ? StringTable.GetString(1246944153) : StringTable.GetString(1246944174);
            case DocumentPartKinds.Row: 
                return StringTable.GetString(1247160550);
            case DocumentPartKinds.Span: 
                return (le is TextboxNode) ? StringTable.GetString(1247279686) : null;
            default:
                return null;
        }
    }
}
