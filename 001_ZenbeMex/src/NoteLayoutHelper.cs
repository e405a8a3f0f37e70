/// <summary>
/// Finds note objects (GU5) tied to lines of a page layout and resets them together with column
/// layouts. It covers lines nested in table cells, columns and header/footer regions. FindNote is
/// the shared search: FindFirstNote and FindCellNote pick its start line, note list and start
/// index, and GetNextLine moves the walk forward across column ends. The primary list is the page's
/// h() and the secondary list is its C(). Other entry points clear a page's lists, remove or
/// reprocess the notes of a header/footer region, and choose the note for a header/footer line. All
/// state lives in the objects passed in.
/// </summary>
internal static class NoteLayoutHelper
        {
                /// <summary>
                /// Climbs outward through each enclosing cell. For each cell it resets the note
                /// found for the current line, if there is one, and calls c() on the cell's j(). It
                /// then moves to the line that GUZiFB3() returns. Once the parent is no longer a
                /// cell, the column-level reset runs only when GUZiFg() reports a Column, and force
                /// makes that reset happen even when no note is found.
                /// </summary>
                internal static void ResetFrom(fU5 start, bool force)
                {
                        fU5 line = start;
                        GU5 note;
                        while (line.t().GUZiFu() == jUQ.Cell)
                        {
                                note = FindCellNote(line);
                                if (note != null)
                                {
                                        note.X();
                                }
                                // The loop condition has just confirmed the parent is a cell, so
                                // this cast matches.
                                vU5 cell = (vU5)(object)line.t();
                                cell.j().c();
                                // Moves one nesting level outward, so nested cells are handled
                                // innermost first.
                                line = cell.GUZiFB3();
                        }
                        jUQ parentKind = line.GUZiFg().GUZiFu();
                        if (parentKind != jUQ.Column)
                        {
                                return;
                        }
                        ResetColumnNotes(line, force);
                }

                /// <summary>
                /// Does nothing when L() is false or dU5iFO() is true. The layout reset, without
                /// g(), runs only when the two lists under column.h() give a positive m() total: 0
                /// + 2 triggers it, while 0 + 0 does not.
                /// </summary>
                internal static void ResetColumn(VU5 column)
                {
                        if (!((GUZ)column).L())
                        {
                                return;
                        }
                        if (column.dU5iFO())
                        {
                                return;
                        }
                        if (column.h().h().m() + column.h().C().m() > 0)
                        {
                                ResetLayout(column, false);
                        }
                }

                /// <summary>
                /// Looks up both kinds of note before the layout reset. It then resets the primary
                /// note and passes the secondary note to g() on the column's second list.
                /// </summary>
                private static void ResetColumnNotes(fU5 line, bool force)
                {
                        VU5 column = (object)line.t() as VU5;
                        if (column == null)
                        {
                                return;
                        }
                        GU5 primaryNote = FindFirstNote(line, true);
                        GU5 secondaryNote = FindFirstNote(line, false);
                        if (force || primaryNote != null || secondaryNote != null)
                        {
                                ResetLayout(column, true);
                                if (primaryNote != null)
                                {
                                        primaryNote.X();
                                }
                                // Runs even when secondaryNote is null, as long as force or the
                                // primary note entered this block.
                                column.h().C().g(secondaryNote);
                        }
                }

                /// <summary>
                /// Only the first entry of the primary list gets X(). The secondary list is cleared
                /// only when non-empty, and the page layout's u() always runs.
                /// </summary>
                internal static void ClearAll(IUQ page)
                {
                        if (page.h().b() > 0)
                        {
                                page.h().Y(0).X();
                        }
                        if (page.C().b() > 0)
                        {
                                page.C().c();
                        }
                        page.q().u();
                }

                /// <summary>
                /// Skipped when the column's N().h3() is set or layout.b() is false. u() runs only
                /// when layout.N().M() holds, preceded by g() when keepState is true.
                /// </summary>
                private static void ResetLayout(VU5 column, bool keepState)
                {
                        OU0 layout = column.h().q();
                        if (((SUZ)column).N().h3() || !layout.b())
                        {
                                return;
                        }
                        if (layout.N().M())
                        {
                                if (keepState)
                                {
                                        layout.g();
                                }
                                layout.u();
                        }
                }

                /// <summary>
                /// A note already held by the line through n() wins when its i() matches the
                /// requested kind. Otherwise the page list for that kind is searched. A line
                /// directly in a column starts from index O() and page.s().d3(); a header/footer
                /// line starts from index T() and that region's n(). Any other parent kind, such as
                /// a cell, gives null.
                /// </summary>
                private static GU5 FindFirstNote(fU5 line, bool primary)
                {
                        cUJ notes;
                        IUQ page = line.Z();
                        if (line.n() != null && line.n().i() == primary)
                        {
                                return line.n();
                        }
                        notes = primary ? page.h() : page.C();
                        GU5 result = null;
                        int index;
                        jUQ parentKind = line.t().GUZiFu();
                        switch (parentKind)
                        {
                                case jUQ.Column:
                                        index = notes.O();
                                        result = FindNote(page.s().d3(), line, index, notes);
                                        break;
                                case jUQ.HeaderFooter:
                                        yUJ headerFooter = (yUJ)(object)line.t();
                                        index = notes.T(headerFooter);
                                        result = FindNote(((dU5)headerFooter).n(), line, index, notes);
                                        break;
                        }
                        return result;
                }

                /// <summary>
                /// Cells keep their own note list F(). The search starts at its first entry and at
                /// the cell's first line, and an empty list returns null without walking.
                /// </summary>
                private static GU5 FindCellNote(fU5 line)
                {
                        vU5 cell = (vU5)(object)line.t();
                        if (cell.F().b() == 0)
                        {
                                return null;
                        }
                        return FindNote(((dU5)cell).n(), line, 0, cell.F());
                }

                /// <summary>
                /// Walks lines from first toward target. A cursor into notes always points at the
                /// first note whose anchor line n3() has not yet been passed, and the note under
                /// the cursor when target is reached is returned. Example: anchors [A, A, C] from
                /// index 0, lines A, B, C, target B. At A the cursor skips to index 2 (anchor C),
                /// then B is reached and index 2 is returned.
                /// </summary>
                private static GU5 FindNote(fU5 first, fU5 target, int index, cUJ notes)
                {
                        // An out-of-range index, including any index into an empty list, returns
                        // null before walking.
                        if (index < 0 || notes.b() <= index)
                        {
                                return null;
                        }
                        fU5 current = first;
                        int position = index;
                        GU5 note = notes.Y(position);
                        fU5 noteLine = note.n3();
                        IUQ page = first.Z();
                        // Lines are compared by reference, not by value.
                        while ((object)current != (object)target)
                        {
                                if ((object)current == (object)noteLine)
                                {
                                        position++;
                                        // Skips every further note anchored to the line just
                                        // passed and stops at the first note with a different
                                        // anchor.
                                        for (; position < notes.b(); position++)
                                        {
                                                note = notes.Y(position);
                                                fU5 nextLine = note.n3();
                                                if ((object)nextLine != (object)noteLine)
                                                {
                                                        noteLine = nextLine;
                                                        break;
                                                }
                                        }
                                        // All remaining notes shared the passed anchor, so no note
                                        // lies ahead of target.
                                        if (position >= notes.b())
                                        {
                                                note = null;
                                                break;
                                        }
                                        // The next anchor lies in a different story (SUZiFn) from
                                        // target, so the search ends with null.
                                        if ((object)noteLine.SUZiFn() != (object)target.SUZiFn())
                                        {
                                                note = null;
                                                break;
                                        }
                                }
                                current = GetNextLine(current);
                                // Running past the last line, or onto a line of another page,
                                // gives null, so target must be reachable from first on the same
                                // page.
                                if (current == null || (object)current.Z() != (object)page)
                                {
                                        note = null;
                                        break;
                                }
                        }
                        return note;
                }

                /// <summary>
                /// Prefers the next sibling O(). At the end of a column it continues with d3() of
                /// the column returned by l(true), and a parent that is not a column ends the walk
                /// with null.
                /// </summary>
                private static fU5 GetNextLine(fU5 line)
                {
                        fU5 next = line.O();
                        if (next != null)
                        {
                                return next;
                        }
                        VU5 column = (object)line.t() as VU5;
                        if (column == null)
                        {
                                return null;
                        }
                        return column.l(true).d3();
                }

                /// <summary>
                /// Calls V() on each secondary note whose v3() has this region as its nearest
                /// header/footer ancestor, whose w() is false and whose GU5iFh() is not 25604. The
                /// first note with a() true returns from the method, so later notes are never
                /// examined.
                /// </summary>
                internal static void RemoveNotes(yUJ headerFooter)
                {
                        foreach (GU5 note in headerFooter.p().C())
                        {
                                if (note.a())
                                {
                                        return;
                                }
                                if (note.GU5iFh() != 25604 && !note.w() && (object)note.v3().GUZiFa(jUQ.HeaderFooter) == (object)headerFooter)
                                {
                                        note.V();
                                }
                        }
                }

                /// <summary>
                /// The secondary list is processed first and the primary list second. Only the
                /// primary pass's result is returned, because the secondary pass always yields
                /// false.
                /// </summary>
                internal static bool MoveNotes(yUJ source, yUJ target)
                {
                        bool primary = false;
                        ProcessNotes(source, target, primary);
                        primary = true;
                        return ProcessNotes(source, target, primary);
                }

                /// <summary>
                /// Walks the notes of source's page in list order, stopping at the first note with
                /// a() true. It takes notes anchored in target's story, starting from the first one
                /// that passes a test chosen by which side reports M().
                /// </summary>
                private static bool ProcessNotes(yUJ source, yUJ target, bool primary)
                {
                        if (target == null)
                        {
                                return false;
                        }
                        IUQ page;
                        bool matched;
                        System.Collections.Generic.List<GU5> movedNotes;
                        OU0 layout;
                        bool sameStory, result;
                        rUJ targetStory = (rUJ)(object)target.SUZiFn();
                        page = source.p();
                        cUJ notes = primary ? page.h() : page.C();
                        layout = page.q();
                        movedNotes = null;
                        // The list of notes to remove later exists only on the primary pass when
                        // h3() is false. It is filled and emptied only under those same
                        // conditions.
                        if (primary && !((SUZ)page).N().h3())
                        {
                                movedNotes = new System.Collections.Generic.List<GU5>();
                        }
                        matched = false;
                        foreach (GU5 note in notes)
                        {
                                if (note.a())
                                {
                                        break;
                                }
                                sameStory = (object)targetStory == (object)note.n3().SUZiFn();
                                // matched is assigned only while it is false, so it stays true
                                // once set. Example: in-story notes n1, n2, n3, where only n2
                                // passes the test. n1 is skipped, and both n2 and n3 get GU5iFK().
                                if (!matched & sameStory)
                                {
                                        // The test is GU5iFL() when source reports M(), else
                                        // GU5iFr() when target does. Otherwise it is page h3(),
                                        // GU5iFr() or j3().S().
                                        if (source.M())
                                        {
                                                matched = note.GU5iFL();
                                        }
                                        else if (target.M())
                                        {
                                                matched = note.GU5iFr();
                                        }
                                        else
                                        {
                                                matched = ((SUZ)page).N().h3() || note.GU5iFr() || note.j3().S();
                                        }
                                }
                                if (matched & sameStory)
                                {
                                        if (primary)
                                        {
                                                // Notes with w() true and f() false go to layout.Q
                                                // before GU5iFK() is called.
                                                if (note.w() && !note.f())
                                                {
                                                        layout.Q(note, true);
                                                }
                                                if (!((SUZ)page).N().h3())
                                                {
                                                        movedNotes.Add(note);
                                                }
                                        }
                                        note.GU5iFK();
                                }
                        }
                        result = false;
                        if (primary)
                        {
                                // layout.M() runs once after the loop, and V() on the collected
                                // notes comes only after it.
                                layout.M();
                                if (((SUZ)page).N().h3())
                                {
                                        // A true result is possible only when h3() is set;
                                        // otherwise the method returns false even when notes were
                                        // processed.
                                        result = matched;
                                }
                                else
                                {
                                        foreach (GU5 movedNote in movedNotes)
                                        {
                                                movedNote.V();
                                        }
                                }
                        }
                        return result;
                }

                internal static GU5 FindHeaderFooterNote(fU5 line)
                {
                        if (line.t().GUZiFu() != jUQ.HeaderFooter)
                        {
                                return null;
                        }
                        GU5 result, candidate;
                        yUJ headerFooter = (yUJ)(object)line.t();
                        int index;
                        // When h3() is false, a Row line with L() true and no own note is replaced
                        // by its next sibling. If that sibling is null, the method returns null.
                        fU5 startLine = !((SUZ)headerFooter).N().h3() && line.GUZiFu() == jUQ.Row && line.L() && line.n() == null ? line.O() : line;
                        if (startLine == null)
                        {
                                return null;
                        }
                        cUJ notes = headerFooter.p().h();
                        result = FindFirstNote(startLine, true);
                        // With h3() set, the list is scanned backward from its end down to the
                        // found note. The last note after it that has the region's story, w() true
                        // and f() false replaces it.
                        if (result != null && ((SUZ)headerFooter).N().h3())
                        {
                                for (index = notes.b() - 1; index >= 0; index--)
                                {
                                        candidate = notes.Y(index);
                                        if ((object)candidate == (object)result)
                                        {
                                                break;
                                        }
                                        if ((object)candidate.v3().SUZiFn() == (object)headerFooter.SUZiFn() && candidate.w() && !candidate.f())
                                        {
                                                candidate.n3();
                                                result = candidate;
                                                break;
                                        }
                                }
                                // A chosen note with f() true is dropped, so this branch never
                                // returns one.
                                if (result.f())
                                {
                                        result = null;
                                }
                        }
                        return result;
                }
        }
