/*
 * Writes one style element per exported item, for shapes, runs, comments, footnotes, named styles,
 * paragraphs, sections and list levels, and writes switch elements for field codes. Most of these
 * go through StartStyle, which opens the element and writes a unique name, a type and a parent
 * style name. The caller then writes content through the injected properties, shape, paragraph and
 * section writers and closes the element with the same key. Parent names come from o, which picks
 * a style by node kind and revision data. i runs the pass by making each section current on the
 * exporter and visiting it with the exporter.
 */
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;

namespace ZenbeMex.English
{
    /// <summary>
    /// Writes the style and formatting elements of the exported document.
    /// </summary>
    internal sealed class E1a
    {
        [mhb]
        private readonly r2a exporter;
        private readonly k2a names;
        private readonly q2a trackedChanges;
        private readonly p2a propertiesWriter;
        private readonly T1a shapeWriter;
        private readonly c2a paragraphWriter;
        private readonly f2a sectionWriter;

        internal E1a(r2a exporter, k2a names, q2a trackedChanges, p2a propertiesWriter, T1a shapeWriter, c2a paragraphWriter, f2a sectionWriter)
        {
            this.exporter = exporter;
            this.names = names;
            this.trackedChanges = trackedChanges;
            this.propertiesWriter = propertiesWriter;
            this.shapeWriter = shapeWriter;
            this.paragraphWriter = paragraphWriter;
            this.sectionWriter = sectionWriter;
        }

        /// <summary>
        /// The regex is built once and shared by every instance. WriteFieldSwitches reads capture
        /// groups 1 through 22 of each match by number, so the group layout of the pattern and
        /// those methods must stay in step.
        /// </summary>
        private static readonly Regex FieldCodeRegex = new Regex(iEb.i(-612614398), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Entry point for document visiting. Document visiting startup.
        /// </summary>
        internal void i()
        {
            H1a writer = this.exporter.kb();
            // ia() is called both before and after the pass, and mb is given default(s2a) before
            // any section is visited.
            this.exporter.ia();
            this.exporter.mb(default(s2a));

            writer.vJ1RIb(iEb.i(-612603555));
            this.trackedChanges.e();
            // Each section is made current with jb before the exporter's current section, ib(),
            // accepts the exporter as visitor, so z and C read the section being visited.
            foreach (Section section in this.exporter.hb().Sections)
            {
                this.exporter.jb(section);
                this.exporter.ib().Accept(this.exporter);
            }
            // Closes the element opened before the loop, using the same key.
            writer.vJ1RIc(iEb.i(-612603555));
            this.exporter.ia();
        }
        
        #region Shape

        internal void j(ShapeBase shape, bool isInline)
        {
            // Inline shapes take their name from names.l() and the type key shared with runs,
            // comments and footnotes. Floating shapes take names.n() and the type key also used by
            // w.
            string name = isInline ? this.names.l() : this.names.n();
            string type = isInline ? iEb.i(-613125158) : iEb.i(-613413311);
            this.StartStyle(name, type, this.GetStyleName(shape));

            if (isInline)
            {
                // Inline shapes get only the properties from shape.B(). Floating shapes get shape
                // output and, for vertical text, a text-flow child element.
                this.propertiesWriter.e(shape, shape.B());
            }
            else
            {
                this.shapeWriter.e(shape);
                this.WriteTextFlow(shape);
            }

            // Closes the element StartStyle opened; each StartStyle caller in this class ends with
            // this same close key.
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        private void WriteTextFlow(Drawing.ShapeBase shape)
        {
            // Nothing is written when the flow is horizontal or unset.
            if (IsVerticalFlow(shape))
            {
                H1a writer = this.exporter.kb();
                writer.vJ1RIb(iEb.i(-612609925));
                writer.i(iEb.i(-612609139), iEb.i(-613387850));
                writer.vJ1RIc(iEb.i(-612609925));
            }
        }

        private static bool IsVerticalFlow(Drawing.ShapeBase shape)
        {
            // Key 136 holds the flow. A null value counts as not vertical, and any non-null value
            // must be a LayoutFlow or the cast throws.
            object flow = shape.kd().e(136);
            return flow != null && 
                ((LayoutFlow)flow == LayoutFlow.TopToBottom || (LayoutFlow)flow == LayoutFlow.TopToBottomIdeographic);
        }

        internal void m(Run run, fbb data)
        {
            H1a writer = this.exporter.kb();
            // m writes two style elements in a row. The first is opened through H with no parent
            // and holds only a nested element built from data.a; the second is an ordinary
            // run-type style.
            this.H(this.names.m(), iEb.i(-612407453));

            writer.vJ1RIb(iEb.i(-612612851));
            writer.i(iEb.i(-612614441), JYa.p(data.a));
            writer.i(iEb.i(-612612759), iEb.i(-613079065));
            writer.vJ1RIc(iEb.i(-612612851));

            // Closes the first style before the second one is opened.
            writer.vJ1RIc(iEb.i(-612614427));
            this.StartStyle(this.names.l(), iEb.i(-613125158), this.GetStyleName(run));
            // Only the first entry of data.n() supplies the run properties, so data.n() must have
            // at least one entry.
            this.propertiesWriter.e(run, data.n()[0].b);
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        #endregion

        #region Run and Style

        internal void n(Inline inline)
        {
            // A deleted run is dropped with no style element unless the exporter's gb() flag is
            // set or trackedChanges.w accepts it.
            if (this.IsHiddenDeletion(inline))
            {
                return;
            }

            string styleName = null;
            // A run exported as a hyperlink keeps styleName null, so its style gets no named
            // parent.
            if (!this.IsExportedAsHyperlink(inline))
            {
                styleName = this.GetStyleName(inline);
            }

            string name = this.names.l();

            this.StartStyle(name, iEb.i(-613125158), styleName);
            this.propertiesWriter.e(inline, inline.h());
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        /// <summary>
        /// Retrieves the style applied to the node.
        /// </summary>
        internal Style o(hP node)
        {
            // Resolution is by node kind, in this order. A Style is returned itself, and a
            // paragraph prefers its revision style. A footnote takes its parent paragraph's style,
            // and shapes and group shapes use their paragraph. Anything else must be an Inline or
            // the cast throws InvalidCastException.
            Style style = node as Style;
            if (style != null) 
                return style;

            Paragraph paragraph = node as Paragraph;
            if (paragraph != null)
                return GetParagraphStyle(this.exporter, paragraph);

            ZenbeMex.Notes.Footnote footnote = node as ZenbeMex.Notes.Footnote;
            if (footnote != null)
                return footnote.ParentParagraph.H();

            if (node is Shape || node is GroupShape)
                return GetShapeStyle(node);

            ZenbeMex.Inline inline = (ZenbeMex.Inline)node;

            // Look in Run properties first.
            Vab revision = (Vab)inline.h().e(10010);
            if (revision != null)
            {
                object styleIndex = revision.c().e(1000);
                if (styleIndex != null)
                {
                    Style revisionStyle = this.exporter.hb().Styles.Ha((int)styleIndex, 0);
                    if (revisionStyle != null && revisionStyle.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
                        return revisionStyle;
                }
            }

            // DefaultParagraphFont counts as no style in both lookups, so such a run returns null
            // and gets no parent style.
            Style runStyle = inline.Document.Styles.Ca(inline.h().Y(), false);
            if (runStyle != null && runStyle.StyleIdentifier != StyleIdentifier.DefaultParagraphFont)
                return runStyle;

            return null;
        }

        /// <summary>
        /// Retrieves the paragraph style, preferring the style recorded in the revision properties.
        /// </summary>
        private static Style GetParagraphStyle(r2a exporter, Paragraph paragraph)
        {
            // Unlike the inline path, once the revision records key 1000 the looked-up style is
            // returned as it is, even null or DefaultParagraphFont, with no fallback to
            // paragraph.H().
            Vab revision = (Vab)paragraph.K().e(10010);
            if (revision != null)
            {
                object styleIndex = revision.c().e(1000);
                if (styleIndex != null)
                {
                    Style style = exporter.hb().Styles.Ha((int)styleIndex, 0);
                    return style;
                }
            }

            return paragraph.H();
        }

        /// <summary>
        /// Retrieves style for shapes.
        /// <para>If shape is child of group shape then we are looking for paragraph of group shape. If not we look at shape ParentParagraph</para>
        /// </summary>
        private static Style GetShapeStyle(hP node)
        {
            Drawing.ShapeBase shape = (Drawing.ShapeBase)node;
            Paragraph paragraph = shape.ParentParagraph;

            // Only the immediate parent is checked: a shape inside a group takes the group's
            // paragraph, and deeper nesting is not walked further.
            GroupShape group = shape.ParentNode as GroupShape;
            if (group != null)
            {
                paragraph = group.ParentParagraph;
            }

            // Returns null when neither the shape nor its group has a parent paragraph.
            if (paragraph != null)
            {
                return paragraph.H();
            }
            return null;
        }
        
        /// <summary>
        /// True when the node is a deleted revision that isn't going to be exported.
        /// </summary>
        private bool IsHiddenDeletion(Inline inline)
        {
            // t applies the same deletion rule to comments but without the trackedChanges check.
            return inline.IsDeleteRevision && !this.exporter.gb() && !this.trackedChanges.w(inline);
        }

        private bool IsExportedAsHyperlink(ZenbeMex.Inline inline)
        {
            // Both must hold: the run's g() style is the Hyperlink style and the exporter's db()
            // flag is set.
            return inline.g().StyleIdentifier == StyleIdentifier.Hyperlink && this.exporter.db();
        }

        #endregion

        internal void t(Comment comment)
        {
            // A deleted comment is skipped unless gb() is set. The parent style comes from the
            // comment's paragraph, while the properties come from comment.f().
            if (comment.IsDeleteRevision && !this.exporter.gb())
                return;

            string name = this.names.l();

            this.StartStyle(name, iEb.i(-613125158), this.GetStyleName(comment.ParentParagraph));
            this.propertiesWriter.e(comment.ParentParagraph, comment.f());
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        internal void u(ZenbeMex.Notes.Footnote footnote)
        {
            // GetStyleName sends footnotes through o, which takes the parent paragraph's style.
            this.StartStyle(this.names.l(), iEb.i(-613125158), this.GetStyleName(footnote));
            this.propertiesWriter.e(footnote, footnote.f());
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }
        #region Style

        /// <summary>
        /// Exports a style. Table styles aren't exported.
        /// </summary>
        internal void v(Style style)
        {
            // Table styles produce no output, and neither do styles whose exported name VO.d
            // rejects.
            if (style.Type == StyleType.Table)
                return;

            string name = JYa.Xa(style);
            if (!VO.d(name))
                return;

            // For a Style node GetStyleName returns the base style's name, so the parent written
            // here is the base style, not the style itself.
            this.StartStyle(name, JYa.Wa(style.Type), this.GetStyleName(style));

            cwa paragraphFormat = style.Ha();
            // BodyText writes no outline value. Any other level writes the enum's integer value
            // plus one, so a level whose value is 0 is written as 1.
            if (paragraphFormat.Za() != OutlineLevel.BodyText)
                this.exporter.kb().n(iEb.i(-612614596), (int)paragraphFormat.Za() + 1);

            // Character styles get no paragraph formatting; other exported styles get it before
            // their run properties.
            if (style.Type != StyleType.Character)
                this.paragraphWriter.f(style, paragraphFormat);

            this.propertiesWriter.e(style, style.Ja());
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }
        
        public void w(Paragraph paragraph)
        {
            // w writes a floating-type style with a fixed parent name and one nested element. Most
            // of its values are fixed keys; four come from paragraphFormat through JYa converters.
            H1a writer = this.exporter.kb();
            cwa paragraphFormat = paragraph.K();
            string name = this.names.n();

            this.StartStyle(name, iEb.i(-613413311), iEb.i(-613039284));

            writer.vJ1RIb(iEb.i(-612604165));
            writer.i(iEb.i(-612614626), iEb.i(-612898600));
            writer.i(iEb.i(-612604305), iEb.i(-612898600));
            writer.i(iEb.i(-612614656), iEb.i(-612898600));
            writer.i(iEb.i(-612614540), iEb.i(-612898600));
            writer.i(iEb.i(-612614563), iEb.i(-612898600));
            writer.i(iEb.i(-612614592), iEb.i(-612898600));
            writer.i(iEb.i(-612604792), JYa.ya(paragraphFormat.bb()));
            writer.i(iEb.i(-612604739), JYa.wa(paragraphFormat.hb()));
            writer.i(iEb.i(-612614730), JYa.sa(paragraphFormat.db()));
            writer.i(iEb.i(-612614767), JYa.qa(paragraphFormat.ib()));
            writer.i(iEb.i(-612614664), iEb.i(-612978548));

            // This value is written only for WrapType.TopBottom; other wrap types leave it out.
            if (paragraphFormat.jb() == WrapType.TopBottom)
                writer.i(iEb.i(-612614683), iEb.i(-612898600));

            writer.i(iEb.i(-612614700), iEb.i(-612604275));
            writer.i(iEb.i(-612614853), iEb.i(-612978440));
            writer.i(iEb.i(-612614873), iEb.i(-612978440));

            writer.vJ1RIc(iEb.i(-612604165));
            // The nested element is closed before the style element, so the two stay properly
            // nested.
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        internal void x(Paragraph paragraph)
        {
            if (this.IsDeletedCommentParagraph(paragraph))
            {
                return;
            }

            // names.t() is called only for paragraphs that are exported, before the name is read
            // from names.k().
            this.names.t();
            string name = this.names.k();

            this.StartStyle(name, iEb.i(-612984075), this.GetStyleName(paragraph));

            // A break is forced only when names.u() equals 1 and the paragraph's section reports
            // u(). z then decides whether any break value is written at all.
            bool forceBreak = this.names.u() == 1 && ((Node)paragraph.ParentSection).u();
            this.z(paragraph, forceBreak, false);

            // Content order inside the element is: break value, fill, paragraph formatting, then
            // run properties from paragraph.P().
            this.WriteFill(paragraph.P());
            this.paragraphWriter.f(paragraph, paragraph.K());
            this.propertiesWriter.e(paragraph, paragraph.P());

            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }
        /// <summary>
        /// True if the paragraph is a deleted comment paragraph.
        /// </summary>
        private bool IsDeletedCommentParagraph(Paragraph paragraph)
        {
            // All four must hold: the exporter's Sa() is set, gb() is not, the paragraph's parent
            // is a Comment, and that comment is a deleted revision.
            return this.exporter.Sa() && !this.exporter.gb() && 
                paragraph.ParentNode is Comment && ((Comment)paragraph.ParentNode).IsDeleteRevision;
        }

        /// <summary>
        /// Exports section page break for the given paragraph.
        /// </summary>
        internal void z(Paragraph paragraph, bool forceBreak, bool isPartial)
        {
            // A paragraph starts a continuous section when it has no l(), its section starts
            // Continuous, and r2a.Ea returns false for the section and its previous sibling. A
            // null paragraph never counts.
            bool startsContinuousSection = paragraph != null && ((Node)paragraph).l() == null && paragraph.ParentSection.PageSetup.SectionStart == SectionStart.Continuous 
                && !r2a.Ea(paragraph.ParentSection, paragraph.ParentSection.PreviousSibling as Section);

            // && binds tighter than ||, so gb() alone causes an early return. Otherwise nothing is
            // written unless Xa() is set, a break is forced or a continuous section starts.
            if (!this.exporter.Xa() && !forceBreak && !startsContinuousSection || this.exporter.gb())
            {
                return;
            }

            string breakValue = B(this.exporter, this.exporter.ib());

            // The default value replaces null only when the call is not partial or the break is
            // forced. A partial, unforced call with no value from B passes null to the writer.
            if (breakValue == null && (!isPartial || forceBreak))
            {
                breakValue = iEb.i(-613039284);
            }

            this.exporter.kb().i(iEb.i(-612614912), breakValue);
            // Sb(false) follows every written break value; the early returns leave that flag as it
            // was.
            this.exporter.Sb(false);
        }

        /// <summary>
        /// Returns the section break value for the given section.
        /// </summary>
        internal static string B(r2a exporter, Section section)
        {
            // Example: the third section has index 2 and is formatted with 2. The first section
            // gives null when Qa() is set and the default value otherwise. A section missing from
            // the collection gives -1, which also takes the formatted path.
            int index = exporter.hb().Sections.IndexOf(section);

            if (index != 0)
                return string.Format(iEb.i(-612614801), index);

            if (exporter.Qa())
                return null;

            return iEb.i(-613039284);
        }

        internal void A(Paragraph paragraph, bool first, bool second)
        {
            // Both flags are set only while x runs and are then reset to false, not to their
            // earlier values.
            this.paragraphWriter.aa(first);
            this.paragraphWriter.Z(second);
            this.x(paragraph);
            this.paragraphWriter.aa(false);
            this.paragraphWriter.Z(false);
        }

        #endregion

        internal void C(Section section)
        {
            // Sections take their name from names.o(), use a type key of their own and get no
            // parent style.
            this.StartStyle(this.names.o(), iEb.i(-612983867), null);

            // Take into account when the section is in document body only.
            if (r2a.Fa(section))
            {
                // The break value comes from the exporter's current section, ib(), not from the
                // section argument.
                string breakValue = B(this.exporter, this.exporter.ib());
                this.exporter.kb().i(iEb.i(-612614912), breakValue);
            }

            this.sectionWriter.d(section);
            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        internal void D(ListLevel level, List list, string name)
        {
            // Nothing is written when propertiesWriter.m rejects the properties from level.oa().
            if (!this.propertiesWriter.m(null, level.oa()))
            {
                return;
            }

            Style listStyle = this.exporter.hb().Styles.Ca(list.o().p(), false);
            // A missing list style or NoList gives an empty parent name; otherwise the list
            // style's exported name becomes the parent.
            string styleName = IsNoListStyle(listStyle) ? string.Empty : JYa.Xa(listStyle);

            this.StartStyle(name, iEb.i(-613125158), styleName);
            // The only content comes from propertiesWriter.g(false); the level is not passed to
            // it.
            this.propertiesWriter.g(false);

            this.exporter.kb().vJ1RIc(iEb.i(-612614427));
        }

        private static bool IsNoListStyle(Style style)
        {
            return style == null || style.StyleIdentifier == StyleIdentifier.NoList;
        }

        private void StartStyle(string name, string type, string styleName)
        {
            H1a writer = this.exporter.kb();
            // Opens the style element but does not close it; each caller writes its content and
            // then closes with the same key.
            writer.vJ1RIb(iEb.i(-612614427));
            writer.k(this.GetUniqueName(name));
            writer.i(iEb.i(-612614829), type);
            // styleName may be null (no parent) or empty (D's no-list case); it is passed to TYa.U
            // unchanged.
            writer.i(iEb.i(-612614844), TYa.U(styleName));
        }

        private string GetUniqueName(string name)
        {
            string result = name;
            // When Qa() is set the name is returned as it is and not recorded, so duplicates are
            // not checked in that mode.
            if (this.exporter.Qa())
                return result;

            sf<string> usedNames = this.exporter.ic();
            int counter = 0;
            // The name itself is tried first, then formatted with counters 0, 1, 2 and so on until
            // usedNames.u no longer reports it. The counter restarts at 0 on each call.
            while (usedNames.u(result))
            {
                result =
                    string
                        .Format(iEb.i(-612900101), name, counter++);
            }
            // The chosen name is recorded so that later calls skip it.
            usedNames.p(usedNames.C(), result);
            return result;
        }

        internal void H(string name, string type)
        {
            // Opens a style element with no parent; the caller must close it, as m does.
            this.StartStyle(name, type, null);
        }

        internal void I(string type)
        {
            // Opens an element and writes only its type, without a name or a close; closing is
            // left to the caller.
            this.exporter.kb().vJ1RIb(iEb.i(-612615006));
            this.exporter.kb().i(iEb.i(-612614829), type);
        }

        private string GetStyleName(hP node)
        {
            Style style = this.o(node);

            if (style == null)
            {
                return null;
            }

            // For styles the name of the base style is returned.
            if (!(node is Style))
            {
                return JYa.Xa(style);
            }

            // The base style is found from style.ka(); a style without a base gets no parent name.
            Style baseStyle = style.Styles.Ca(style.ka(), false);

            if (baseStyle == null)
            {
                return null;
            }

            return JYa.Xa(baseStyle);
        }
        #region Field
        /// <summary>
        /// Exports the switches found in a field code.
        /// </summary>
        internal void J(string fieldCode)
        {
            // A field code that VO.d rejects writes nothing, not even the enclosing element.
            if (!VO.d(fieldCode))
            {
                return;
            }

            H1a writer = this.exporter.kb();

            writer.vJ1RIb(iEb.i(-612615028));
            writer.k(this.names.p());

            // When HasLegacyNormalColors is true, these two values are written once per field,
            // before any switch elements.
            if (this.HasLegacyNormalColors())
            {
                writer.i(iEb.i(-612614924), iEb.i(-612978440));
                writer.i(iEb.i(-612614957), iEb.i(-613376594));
            }

            // Each match adds its own switch elements inside the same enclosing element.
            foreach (Match match in FieldCodeRegex.Matches(fieldCode))
            {
                this.WriteFieldSwitches(match);
            }

            writer.vJ1RIc(iEb.i(-612615028));
        }

        private void WriteFieldSwitches(Match match)
        {
            // Elements follow this fixed call order, with groups 9 and 10 last. Group 1 and the
            // value from groups 21 and 22 come after them.
            this.WriteGroup2(match);
            this.WriteGroups3And4(match);
            this.WriteGroups5To8(match);
            this.WriteGroups11And12(match);
            this.WriteGroups13To16(match);
            this.WriteGroups17And18(match);
            this.WriteGroups19And20(match);
            this.WriteGroups9And10(match);

            if (VO.d(match.Groups[1].Value))
                this.exporter.kb().vJ1RIf(iEb.i(-612615108));

            // Groups 21 and 22 are joined before unquoting, and the result is written only when
            // VO.d accepts it.
            string value = Unquote(match.Groups[21].Value + match.Groups[22].Value);
            if (VO.d(value))
                this.exporter.kb().vJ1RIl(iEb.i(-612615135), value);
        }

        /// <summary>
        /// Returns unquoted value of a switch that may be:
        /// without quotes: value
        /// single quotes: 'value'
        /// </summary>
        private static string Unquote(string value)
        {
            // A value of at least two characters wrapped in single quotes loses the quotes and has
            // one sequence replaced. Backslashes are kept as they are in that case.
            if (value.Length >= 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
                return value.Substring(1, value.Length - 2).Replace(iEb.i(-612398034), iEb.i(-612994413));

            StringBuilder builder = new StringBuilder(value.Length);

            // Remove escaping backslashes.
            bool escaped = false;
            // Otherwise each backslash is dropped and makes the next character literal. For
            // example a\'b becomes a'b, two backslashes give one, and a trailing lone backslash
            // disappears.
            foreach (char ch in value)
            {
                if (!escaped && ch == '\\')
                    escaped = true;
                else
                {
                    builder.Append(ch);
                    escaped = false;
                }
            }

            return builder.ToString();
        }

        private bool HasLegacyNormalColors()
        {
            jbb normalFormatting = this.exporter.hb().Styles[StyleIdentifier.Normal].Ja();

            // True when any of the Normal style's ga(), ea() or ha() values equals 127.
            return normalFormatting.ga() == 127 || normalFormatting.ea() == 127 ||
                   normalFormatting.ha() == 127;
        }

        private void WriteGroup2(Match match)
        {
            if (VO.d(match.Groups[2].Value))
                this.exporter.kb().vJ1RIf(iEb.i(-612615149));
        }

        private void WriteGroups3And4(Match match)
        {
            this.WriteFieldElement(iEb.i(-612615166), VO.d(match.Groups[4].Value), VO.d(match.Groups[3].Value));
        }

        private void WriteGroups5To8(Match match)
        {
            GroupCollection groups = match.Groups;
            // Groups 6 or 8 set the value flag and 5 or 7 the switch flag; 5 or 6 also set the
            // extra flag.
            this.WriteFieldElement(iEb.i(-612615052), VO.d(groups[8].Value) || VO.d(groups[6].Value), VO.d(groups[7].Value) || VO.d(groups[5].Value), VO.d(groups[6].Value) || VO.d(groups[5].Value));
        }

        private void WriteGroups11And12(Match match)
        {
            this.WriteFieldElement(iEb.i(-612615079), VO.d(match.Groups[12].Value), VO.d(match.Groups[11].Value));
        }

        private void WriteGroups9And10(Match match)
        {
            this.WriteFieldElement(iEb.i(-612615096), VO.d(match.Groups[10].Value), VO.d(match.Groups[9].Value));
        }

        private void WriteGroups13To16(Match match)
        {
            GroupCollection groups = match.Groups;
            // Groups 14 or 16 set the value flag, and groups 13 or 15 set the switch flag.
            this.WriteFieldElement(iEb.i(-612615245), VO.d(groups[14].Value) || VO.d(groups[16].Value), VO.d(groups[13].Value) || VO.d(groups[15].Value));
        }

        private void WriteGroups17And18(Match match)
        {
            this.WriteFieldElement(iEb.i(-612615260), VO.d(match.Groups[18].Value), VO.d(match.Groups[17].Value));
        }

        private void WriteGroups19And20(Match match)
        {
            this.WriteFieldElement(iEb.i(-612615285), VO.d(match.Groups[20].Value), VO.d(match.Groups[19].Value));
        }

        private void WriteFieldElement(string elementName, bool hasValue, bool hasSwitch)
        {
            this.WriteFieldElement(elementName, hasValue, hasSwitch, false);
        }

        private void WriteFieldElement(string elementName, bool hasValue, bool hasSwitch, bool hasExtra)
        {
            // An element is written only when at least one flag holds. hasValue only decides
            // whether the element appears and adds no content of its own.
            if (!hasValue && !hasSwitch)
            {
                return;
            }

            H1a writer = this.exporter.kb();

            writer.vJ1RIb(elementName);

            if (hasSwitch)
            {
                writer.i(iEb.i(-612615170), iEb.i(-613136047));
            }

            if (hasExtra)
            {
                writer.i(iEb.i(-612615197), iEb.i(-612978440));
            }

            writer.vJ1RIc(elementName);
        }
        #endregion

        private void WriteFill(jbb formatting)
        {
            // Key 830 holds the fill. An unset fill writes nothing, and any other value must be an
            // M7.
            M7 fill = (M7)formatting[830];
            if (fill == null)
            {
                return;
            }

            this.exporter.kb().vJ1RIb(iEb.i(-612615210));

            this.exporter.kb().i(iEb.i(-612604305), JYa.U(fill.M71RIk()));
            this.exporter.kb().i(iEb.i(-612615369), TYa.na(fill.L71RIb().Pb()));
            // The last value is written only when Fs.C returns false for L71RIh() against 1d, and
            // it is derived from 1.0 minus that value.
            if (!Fs.C(fill.L71RIh(), 1d))
            {
                this.exporter.kb().i(iEb.i(-612615395), TYa.B(Ag.V(1.0d - fill.L71RIh())));
            }

            this.exporter.kb().vJ1RIi();
        }
    }
}
