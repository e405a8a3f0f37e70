using System;
using System.Diagnostics;

namespace ZenbeMex.Layout.Utils
{
    /// <summary>
    /// Converts line and character based paragraph spacing and indents into absolute values.
    /// </summary>
    internal sealed class StyleFontUpdater : DocumentVisitor
    {
        private const int RightIndent = 1150;
        private const int RightIndentChars = 1155;
        private const int LeftIndent = 1160;
        private const int LeftIndentChars = 1165;
        private const int FirstLineIndent = 1170;
        private const int FirstLineIndentChars = 1175;
        private const int SpaceBefore = 1200;
        private const int SpaceBeforeLines = 1205;
        private const int SpaceAfter = 1220;
        private const int SpaceAfterLines = 1225;
        private const int FontSize = 190;

        /// <summary>
        /// Line pitch used for line based spacing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int xmlPrefixReserved = Ru.E(12.0d);

        /// <summary>
        /// Character unit used for character based indents.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int kriterium = 100;

        /// <summary>
        /// The character based indent ids.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly int[] charIndentIds = new int[] { RightIndentChars, LeftIndentChars, FirstLineIndentChars };

        /// <summary>
        /// Called when visiting of a Document node started.
        /// </summary>
        /// <param name="document">Document being visited. Never null.</param>
        /// <returns>
        /// Action to be performed after this method completes.
        ///   Aborts visiting in case of a failure.
        /// </returns>
        public override VisitorAction VisitDocumentStart(Document document)
        {
            return (VisitorAction)TFP.XFP().cE(TFP.VFP(), "", new object[]{ this, document });
        }

        /// <summary>
        /// Called when visiting of a Body node started.
        /// </summary>
        /// <param name="body">Body being visited. Never null.</param>
        /// <returns>
        /// Action to be performed after this method completes.
        ///   Aborts visiting in case of a failure.
        /// </returns>
        public override VisitorAction VisitBodyStart(Body body)
        {
            SectionLayoutMode mode = body.ParentSection.m().mK();
            if (mode == SectionLayoutMode.Default)
            {
                this.xmlPrefixReserved = Ru.E(12.0d);
            }
            else
            {
                this.xmlPrefixReserved = body.ParentSection.m().h();
            }
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when visiting of a HeaderFooter node started.
        /// </summary>
        /// <param name="headerFooter">HeaderFooter being visited. Never null.</param>
        /// <returns>
        /// Action to be performed after this method completes.
        ///   Aborts visiting in case of a failure.
        /// </returns>
        public override VisitorAction VisitHeaderFooterStart(HeaderFooter headerFooter)
        {
            this.xmlPrefixReserved = Ru.E(12.0d);
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Called when visiting of a Paragraph node started.
        /// </summary>
        /// <param name="paragraph">Paragraph being visited. Never null.</param>
        /// <returns>
        /// Action to be performed after this method completes.
        ///   Aborts visiting in case of a failure.
        /// </returns>
        public override VisitorAction VisitParagraphStart(Paragraph paragraph)
        {
            UpdateDefault(paragraph, SpaceBeforeLines);
            UpdateDefault(paragraph, SpaceAfterLines);
            UpdateDefault(paragraph, RightIndentChars);
            bool leftUpdated = UpdateDefault(paragraph, LeftIndentChars);
            if (UpdateDefault(paragraph, FirstLineIndentChars) || leftUpdated)
            {
                CorrectIndent(paragraph.l(), (int)((yX)paragraph).yXiFc(FirstLineIndent));
            }
            return VisitorAction.Continue;
        }

        /// <summary>
        /// Sets special styles if they have not manual formation.
        /// </summary>
        /// <param name="style">Current style.</param>
        private void UpdateSpecialStyle(Style style)
        {
            foreach (int fontId in charIndentIds)
            {
                int indentId = GetIndentId(fontId);
                if (!style.i3().EgiFr(indentId))
                {
                    this.ApplyStyle(style, style.i3(), null, fontId);
                    if (fontId == FirstLineIndentChars && object.Equals(GetStyleValue(style, FirstLineIndent), style.i3()[FirstLineIndent]))
                    {
                        style.i3().EgiFM(FirstLineIndent);
                    }
                }
            }
        }

        private bool UpdateDefault(Paragraph paragraph, int fontId)
        {
            return this.ApplyStyle(paragraph, paragraph.l(), paragraph.GetChildNodes(NodeType.Any, false), fontId);
        }

        /// <summary>
        /// Returns indent id from font id.
        /// </summary>
        /// <param name="fontId">Font id.</param>
        /// <returns>Indent id.</returns>
        private static int GetIndentId(int fontId)
        {
            switch (fontId)
            {
                case SpaceBeforeLines:
                    return SpaceBefore;
                case SpaceAfterLines:
                    return SpaceAfter;
                case RightIndentChars:
                    return RightIndent;
                case LeftIndentChars:
                    return LeftIndent;
                case FirstLineIndentChars:
                    return FirstLineIndent;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Converts a unit based value into an absolute one.
        /// </summary>
        /// <param name="indentOwner">The indent owner.</param>
        /// <param name="parentOwner">The parent owner.</param>
        /// <param name="nodes">The nodes.</param>
        /// <param name="fontId">The font Id.</param>
        /// <returns>Returns true, if update is done.</returns>
        private bool ApplyStyle(PV indentOwner, SUb parentOwner, NodeCollection nodes, int fontId)
        {
            int indentId = GetIndentId(fontId);

            object indent = parentOwner[fontId];
            if (parentOwner.J3() == LineSpacingRule.Exactly)
            {
                if (fontId == SpaceBeforeLines && parentOwner.K() > 0) return false;
                if (fontId == SpaceAfterLines && parentOwner.I() > 0) return false;
            }

            if (indent == null) return false;

            int indentInt = (int)indent;
            if (indentInt == 0 && indentOwner as Paragraph != null)
            {
                // It is Paragraph level indent and equal to 0, then skip It.
                return false;
            }

            int phisicalFontSize = 0;
            switch (fontId)
            {
                case SpaceBeforeLines:
                case SpaceAfterLines:
                    phisicalFontSize = this.xmlPrefixReserved;
                    break;
                case RightIndentChars:
                case LeftIndentChars:
                    phisicalFontSize = this.kriterium;
                    break;
                case FirstLineIndentChars:
                    phisicalFontSize = (int)VUZ.r(indentOwner, FontSize) * 10;
                    if (nodes != null)
                    {
                        foreach (Node node in nodes)
                        {
                            EV run = node as EV;
                            if (run != null)
                            {
                                phisicalFontSize = (int)VUZ.r(run, FontSize) * 10;
                                break;
                            }
                        }
                    }
                    break;
            }

            int newIndent = (int)System.Math.Round(indentInt / 100d * phisicalFontSize);
            parentOwner.m(indentId, newIndent);
            return true;
        }

        /// <summary>
        /// Sets positive left indent.
        /// </summary>
        /// <param name="paragraphFormat">The paragraph format.</param>
        /// <param name="leftIndent">The first line indent.</param>
        private static void CorrectIndent(SUb paragraphFormat, int leftIndent)
        {
            if (leftIndent < 0)
            {
                int add = (int)((Hw)paragraphFormat).B(LeftIndentChars) != 0 ? paragraphFormat.N() : 0;
                paragraphFormat.m(LeftIndent, add + -leftIndent);
            }
        }

        /// <summary>
        /// Returns the font size value and handles errors.
        /// </summary>
        /// <param name="parent">Parent node.</param>
        /// <param name="fontId">Font id.</param>
        /// <returns>Font size value.</returns>
        private static object GetStyleValue(yX parent, int fontId)
        {
            object valueRes = null;
            try
            {
                valueRes = parent.yXiFv(fontId);
            }
            catch
            {
            }
            return valueRes;
        }
    }
}
