/*
 * Turns a table node into one table element. Each row becomes a row element, and for every column
 * the grid entry keyed by that row and column becomes a cell whose paragraphs each hold one line
 * of the cell's text. The table element also carries two values read from this converter.
 */
using System;
using System.Collections.Generic;

internal sealed class ZUb : CUb {
    public ZUb(WUb writer, pUz context) : base(writer, context) { }
    protected override IEnumerable<cUj> CUbiFi(PUn node) {
        CUn table = node as CUn;
        // A node that is not a CUn, or a table with no rows, returns null rather than an empty
        // sequence.
        if (table == null || table.t().Count == 0) {
            return null;
        }
        IUj tableElement = new IUj();
        tableElement.O().B(vUj.B13, (object)this.g());
        tableElement.O().B(vUj.t12, (object)this.e());
        foreach (hUn row in table.t()) {
            TUj rowElement = new TUj(row.t());
            foreach (DUn column in table.n()) {
                qUn cell = table.B()[row.c(), column.c()];
                cUj cellElement = this.CreateCell(column, cell);
                rowElement.cUjiFb(cellElement);
            }
            tableElement.cUjiFb(rowElement);
        }
        return new cUj[] { tableElement };
    }
    private cUj CreateCell(DUn column, qUn cell) {
        IUx properties = new IUx();
        properties.B(vUj.x14, (object)column.t());
        BUj cellElement = new BUj(properties);
        IEnumerable<cUj> paragraphs = this.CreateParagraphs(cell, properties);
        cellElement.cUjiFg(paragraphs);
        return cellElement;
    }
    private IEnumerable<cUj> CreateParagraphs(qUn cell, IUx properties) {
        // A missing grid entry still produces a cell, but with no paragraphs.
        if (cell == null) {
            return Array.Empty<cUj>();
        }
        if (!string.IsNullOrWhiteSpace(cell.n())) {
            properties.B(vUj.p16, cell.n());
        }
        // Values below 1 are not stored, so a value of 0.5 leaves d17 unset.
        if (cell.B() >= 1f) {
            properties.B(vUj.d17, (object)cell.B());
        }
        List<MUj> paragraphs = new List<MUj>();
        foreach (string line in cell.t()) {
            MUj paragraph = new MUj(properties);
            VUj run = new VUj(line, WUj.Text, properties, 0, 0f);
            paragraph.cUjiFb(run);
            paragraphs.Add(paragraph);
        }
        return paragraphs;
    }
}
