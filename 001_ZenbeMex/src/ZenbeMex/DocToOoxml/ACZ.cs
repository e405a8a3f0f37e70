/*
 * Builds a table from one section read through the reader that context.YK() returns, and appends
 * it to a parent node, optionally with page or column breaks around it. d sets the order.
 * ConvertSEPX reads the section's style, v reads the remaining groups, and then the breaks and the
 * table are appended. Last, headers and footers are cloned in when the parent is a Body whose
 * section has none. Keys that cannot be converted raise a warning through context.e3.
 */
using ZenbeMex.Tables;

namespace ZenbeMex.DocToOoxml
{
    internal static class ACZ
    {
        internal static void d(OCZ context, CompositeNode parentNode)
        {
            XCZ section = new XCZ(context.TK());
            ConvertSEPX(context, section);

            // When ConvertSEPX set no properties, a fresh iCZ is set, so the later section.X()
            // calls have properties to read.
            if (section.X() == null)
            {
                section.F(new iCZ());
            }

            v(context, section);

            // The break before the table follows X().B. InsertText adds nothing to a parent with
            // no children.
            InsertBreak(parentNode, section.X().B);
            ZenbeMex.Paragraph breakParagraph;
            // When parentNode.u() is a Table, an extra paragraph, with the same D3(aw.c) call used
            // for break paragraphs, is appended ahead of the new table.
            if (parentNode.u() is Tables.Table)
            {
                breakParagraph = new ZenbeMex.Paragraph(context.eK());
                breakParagraph.P().D3(aw.c);
                parentNode.AppendChild(breakParagraph);
            }

            Tables.Table table = CreateTable(context, section);

            parentNode.AppendChild(table);

            // Insert a break at the end of the section if the next section starts on a new page or column.
            InsertBreak(parentNode, section.X().b);

            // This runs after the table is appended. It adds headers and footers only when
            // parentNode is a Body whose section has none.
            SectionProperties(context, parentNode, section.X());
        }

        internal static void v(OCZ context, XCZ section)
        {
            bCZ reader = context.YK();
            // Every matched branch ends in continue, so only an unmatched key reaches TUbiFb.
            while (reader.t(YFP.O(-745852908)))
            {
                string itemKey = reader.s();

                if (itemKey == YFP.O(-746486715))
                {
                    pCZ.d(context, section.j());
                    continue;
                }

                if (itemKey == YFP.O(-746083928))
                {
                    ParseSPropRMark(context, section.j());
                    continue;
                }

                if (itemKey == YFP.O(-746486660))
                {
                    rCZ.v(context, section);
                    continue;
                }

                // These two keys share ApplyRevisions, which reads the current key again to tell
                // them apart.
                if (MatchesAny(itemKey, -746083964, -746083994))
                {
                    ApplyRevisions(context, section);
                    continue;
                }

                // These keys are reported as data loss with the true flag and are not converted.
                if (MatchesAny(itemKey,
                    -746083907, -746083979, -746566545, -745676922, -745852867, -746486604,
                    -746091646, -746345345, -746084002, -746548091, -746486676, -746084019))
                {
                    context.e3(WarningType.DataLoss, true, YFP.O(-746084064));
                    continue;
                }

                reader.TUbiFb();
            }
        }

        private static bool MatchesAny(string itemKey, params int[] keyIds)
        {
            // Each id is resolved through YFP.O in order, and the loop stops at the first equal
            // string. An empty id list gives false.
            foreach (int keyId in keyIds)
            {
                if (itemKey == YFP.O(keyId))
                {
                    return true;
                }
            }

            return false;
        }

        private static void ParseSPropRMark(OCZ context, BC7 styles)
        {
            bCZ reader = context.YK();
            while (reader.t(YFP.O(-746083928)))
            {
                // Only the key that v sends to pCZ.d is handled, with the same styles object
                // section.j(). Any other key is skipped.
                if (reader.s() == YFP.O(-746486715))
                {
                    pCZ.d(context, styles);
                }
                else
                {
                    reader.TUbiFb();
                }
            }
        }

        private static void ApplyRevisions(OCZ context, XCZ section)
        {
            bCZ reader = context.YK();
            // The opening key and operand are captured first. The loop then ends on that same key,
            // and the warning can name both.
            string key = reader.s();
            string operand = reader.y();
            while (reader.t(key))
            {
                string itemKey = reader.s();
                if (itemKey == YFP.O(-746486660))
                {
                    // The flag is true only when the opening key was the second of the two keys
                    // that v routes here.
                    rCZ.d(context, section, key == YFP.O(-746083994));
                    continue;
                }

                if (itemKey == YFP.O(-746091646))
                {
                    context.e3(WarningType.DataLoss, true, string.Format(YFP.O(-745935001), operand, key));
                    continue;
                }

                reader.TUbiFb();
            }
        }

        private static void ConvertSEPX(OCZ context, XCZ section)
        {
            bCZ reader = context.YK();
            while (reader.I())
            {
                string itemKey = reader.s();

                if (itemKey == YFP.O(-746566193))
                {
                    // The style key selects an entry of context.TK(), which is cast to iCZ and
                    // becomes the section's properties.
                    string styleKey = reader.d();
                    section.F((iCZ)context.TK()[styleKey, YFP.O(-745852908), context.o(), true]);
                    continue;
                }

                // These keys are warned as major formatting loss with the false flag, unlike the
                // data-loss warnings in v.
                if (MatchesAny(itemKey,
                    -745893540, -745916104, -746085426, -746085442, -746085461,
                    -746558419, -746082568, -746082659, -746082704, -746082731,
                    -745882630, -746084078, -746084083, -746082599, -746082625))
                {
                    context.e3(WarningType.MajorFormattingLoss, false, YFP.O(-746084064));
                    continue;
                }

                // Any other key is handed to context.Y3 together with its key string.
                context.Y3(YFP.O(-746084064), reader.s());
            }
        }

        private static Table CreateTable(OCZ context, XCZ section)
        {
            qC7 tableProperties = QCZ.U(context.IK(), context.jK());
            section.u(tableProperties);

            Table table = new Table(context.eK());
            iCZ sectionProps = section.X();

            // One row, plus any repeats, is built for each eCZ the section enumerates.
            foreach (eCZ ctcRow in section)
            {
                CreateCell(section, ctcRow, table);
            }

            // A table without rows is returned as it is, with no direction, alignment, width,
            // auto-fit or grid set.
            if (table.Rows.Count == 0)
            {
                return table;
            }

            // Bidi is set only for the two recognised m() values. Any other value keeps the
            // table's default.
            if (sectionProps.m() == YFP.O(-746485204))
            {
                table.Bidi = true;
            }
            else
            {
                if (sectionProps.m() == YFP.O(-746487311))
                {
                    table.Bidi = false;
                }
            }

            table.Alignment = sectionProps.u();
            table.PreferredWidth = sectionProps.Y();

            bool allowAutoFit = section.O();
            // AllowAutoFit is written only when it differs from the current value.
            if (table.AllowAutoFit != allowAutoFit)
            {
                table.AllowAutoFit = allowAutoFit;
            }

            table.R().m(5107, CreateGridProperties(section));

            return table;
        }

        private static RCx CreateGridProperties(XCZ section)
        {
            sg grid = new sg(section.j().t());
            foreach (yCZ desc in section.j())
            {
                // A t() of int.MinValue takes section.U() instead. For example, t() values 720 and
                // int.MinValue with U() of 0 add 720, then 0.
                int descLeft = desc.t() == int.MinValue ? section.U() : desc.t();
                grid.O(descLeft);
            }

            return new RCx(grid);
        }

        private static void InsertBreak(CompositeNode parentNode, string name)
        {
            // Only two names produce a break: one gives a page break, the other a column break.
            // Any other name inserts nothing.
            if (name == YFP.O(-746005450))
            {
                InsertText(parentNode, ControlChar.PageBreak);
            }
            else
            {
                if (!(name == YFP.O(-746005018)))
                {
                    return;
                }

                InsertText(parentNode, ControlChar.ColumnBreak);
            }
        }

        private static void InsertText(CompositeNode parentNode, string text)
        {
            // If the parent node has no child nodes, we don't need a break.
            if (!parentNode.HasChildNodes)
            {
                return;
            }

            // The break character goes in its own run, inside a new paragraph appended at the end
            // of parentNode.
            ZenbeMex.Paragraph breakParagraph = new ZenbeMex.Paragraph(parentNode.Document);
            breakParagraph.P().D3(aw.c);
            Run breakRun = new Run(parentNode.Document, text);
            breakParagraph.AppendChild(breakRun);
            parentNode.AppendChild(breakParagraph);
        }

        private static void SectionProperties(OCZ context, CompositeNode parentNode, iCZ sepx)
        {
            Body body = parentNode as Body;
            if (!HasNoHeadersFooters(body))
            {
                return;
            }

            // A clone of each header and footer found through QCZ.U for sepx.B() is added to the
            // body's section.
            foreach (HeaderFooter headerFooter in QCZ.U(context.IK(), sepx.B()).m().HeadersFooters)
            {
                body.ParentSection.HeadersFooters.Add(headerFooter.Clone(true));
            }
        }

        private static bool HasNoHeadersFooters(Body body)
        {
            // This is false for a null body or a body with no parent section, so SectionProperties
            // does nothing when parentNode is not a Body.
            return body != null && body.ParentSection != null && body.ParentSection.HeadersFooters.Count == 0;
        }

        private static void CreateCell(XCZ section, eCZ ctcRow, Table table)
        {
            ZenbeMex.Tables.Cell originalCell = new ZenbeMex.Tables.Cell(table.Document);
            ZenbeMex.Tables.Row originalRow = null;
            // With an existing row, its first cell becomes the template. For an empty table, a
            // fresh cell is the template and originalRow stays null.
            if (table.FirstRow != null)
            {
                originalRow = table.LastRow;
                originalCell = originalRow.FirstCell;
            }

            ZenbeMex.Tables.Row row = new ZenbeMex.Tables.Row(table.Document, ctcRow.O());
            table.AppendChild(row);

            // Each call returns the cell it added, and that cell is the template for the next
            // index. So cells without their own object copy their left neighbour.
            for (int i = 0; i < ctcRow.g(); i++)
            {
                originalCell = CreateCellInner(section, table, ctcRow, i, originalCell, originalRow);
            }

            // When the first cell's e() is Previous and an earlier row exists, the new row takes
            // that row's N().j() through N().l.
            if (ctcRow[0].e() == ZenbeMex.Tables.CellMerge.Previous && originalRow != null)
            {
                table.LastRow.N().l(originalRow.N().j());
            }

            // With u() of 3, the finished row is cloned twice, giving three rows. A u() of 0 or 1
            // adds none.
            for (int i = 1; i < ctcRow.u(); i++)
            {
                table.AppendChild(table.LastRow.Clone(true));
            }
        }

        private static ZenbeMex.Tables.Cell CreateCellInner(
            XCZ section, Table table, eCZ ctcRow, int i,
            ZenbeMex.Tables.Cell originalCell, ZenbeMex.Tables.Row originalRow)
        {
            SCY rgtc = ctcRow[i];
            // A position without its own cell gets a copy. It copies the previous row's cell at
            // this index when IsRepeatedCell allows, and otherwise the running template cell.
            if (rgtc.K() == null)
            {
                if (IsRepeatedCell(rgtc, originalRow, i))
                {
                    rgtc.I((ZenbeMex.Tables.Cell)originalRow.Cells[i].Clone(false));
                    rgtc.K().O().N(ZenbeMex.Tables.PreferredWidth.B(originalRow.Cells[i].O().T()));
                }
                else
                {
                    rgtc.I((ZenbeMex.Tables.Cell)originalCell.Clone(false));
                }

                // A copied cell whose g() is Previous gets a width of 0.
                if (rgtc.g() == ZenbeMex.Tables.CellMerge.Previous)
                {
                    rgtc.K().O().N(ZenbeMex.Tables.PreferredWidth.B(0));
                }
            }
            else if (rgtc.g() != ZenbeMex.Tables.CellMerge.Previous)
            {
                int width = section.g(rgtc.b(), i);
                rgtc.K().O().N(ZenbeMex.Tables.PreferredWidth.B(width));
            }

            // Both merge values are copied onto the cell before it joins table.LastRow, the row
            // being built.
            rgtc.K().O().f(rgtc.g());
            rgtc.K().O().Q(rgtc.e());
            table.LastRow.Cells.Add(rgtc.K());

            return rgtc.K();
        }

        private static bool IsRepeatedCell(SCY rgtc, ZenbeMex.Tables.Row originalRow, int i)
        {
            switch (rgtc.e())
            {
                // This is true only for an e() of Previous when an earlier row has a cell at index
                // i.
                case ZenbeMex.Tables.CellMerge.Previous when originalRow != null && originalRow.Cells[i] != null:
                    return true;
                default:
                    return false;
            }
        }
    }
}
