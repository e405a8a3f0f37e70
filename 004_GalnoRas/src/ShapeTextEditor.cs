/// <summary>
/// Edits text, whose storage a subclass supplies, as a chain of FontNode child runs, then writes
/// the result back. The first ApplyToPosition prepares the node: it splits the stored text into
/// runs, tags the shape name and sets prepared. The Write methods insert runs after a given run.
/// Accept folds the runs back into one raw value plus font ranges, restores the shape name, clears
/// the children and resets prepared.
/// </summary>
internal abstract class ShapeTextEditor : ContainerNode
    {

        /// <summary>
        /// True from preparation until Accept; while it is set, the runs rather than the stored
        /// value hold the current text.
        /// </summary>
        private bool prepared;

        internal abstract Aspose.Cells.Worksheet GetWorksheet();

        protected abstract object GetRawValue();

        protected abstract void SetRawValue(object value);

        protected ShapeTextEditor(ShapeTextEditor source)
        {
            prepared = source.prepared;
        }

        /// <summary>
        /// Turns an offset into the whole text into a run plus an offset inside it. Example: with
        /// runs "ab" and "cde" and offset 3, 3 &gt;= 2 leaves offset 1 in "cde", and 1 &lt; 3
        /// stops. The offset must be below the total text length, because the loop does not stop at
        /// the last run.
        /// </summary>
        internal void ApplyToPosition(IValueHolder holder)
        {
            FontNode run = holder.Location();
            int offset = holder.Index();
            Prepare();
            if (run == null)
            {
                run = GetFirstRun();
            }
            while (offset >= run.GetText().Length)
            {
                offset -= run.GetText().Length;
                run = run.GetNext();
            }
            holder.Location(run);
            holder.Location(offset);
        }

        private void Prepare()
        {
            if (prepared)
            {
                return;
            }
            // Builds the initial runs from the stored text; useBaseFont picks the base font when
            // no character settings apply.
            AppendRuns(null, true);
            MarkShapeName();
            OnBeforeApply();
            prepared = true;
        }

        private void MarkShapeName()
        {
            Aspose.Cells.Drawing.Shape shape = GetShape();
            if (shape == null)
            {
                return;
            }
            string name = shape.Name;
            // The fixed 32-character suffix marks a name as already tagged, so repeated tagging
            // adds no second prefix.
            if (!name.EndsWith("3aacb447111b440a92ed1577f2eb0723"))
            {
                // Guid format N yields 32 hex digits, matching the 32 characters RestoreShapeName
                // strips from the front.
                shape.Name = System.Guid.NewGuid().ToString("N") + name + "3aacb447111b440a92ed1577f2eb0723";
            }
        }

        protected virtual void OnBeforeApply()
        {
        }

        /// <summary>
        /// Null and empty strings are ignored. Text is stored with SetText and read back by
        /// AppendRuns into runs after node; the node's font is applied first when it differs from
        /// the base font, and the base font is reapplied afterwards. Any other value becomes one
        /// run carrying the value.
        /// </summary>
        internal void WriteValue(object value, bool asText, FontNode node, ICellStyle style)
        {
            if (value == null || value.Equals(string.Empty))
            {
                return;
            }
            if (asText)
            {
                string text = value.ToString();
                if (!TextUtilities.HasText(text))
                {
                    return;
                }
                Aspose.Cells.Font baseFont = GetBaseFont();
                if (!FontHelper2.AreFontsEqual(node.GetFont(), baseFont))
                {
                    ApplyFont(node.GetFont(), style);
                }
                SetText(text);
                AppendRuns(node, false);
                ApplyFont(baseFont, style);
                return;
            }
            InsertAfter(new FontNode(node.GetFont(), value), node);
        }

        private void AppendRuns(FontNode after, bool useBaseFont)
        {
            int index;
            Aspose.Cells.FontSetting[] settings;
            Aspose.Cells.FontSetting setting;
            bool hasRuns = HasRuns();
            string text = GetTextValue();
            string part;
            // Each character setting becomes one run over its StartIndex and Length. A setting
            // outside the text makes Substring throw ArgumentOutOfRangeException.
            if (hasRuns)
            {
                settings = GetCharacterSettings();
                if (settings != null)
                {
                    for (index = 0; index < settings.Length; index++)
                    {
                        setting = settings[index];
                        part = text.Substring(setting.StartIndex, setting.Length);
                        InsertAfter(new FontNode(setting.Font, part), after);
                    }
                    return;
                }
            }
            // Without runs the font stays null; otherwise useBaseFont chooses between the base
            // font and a fresh CreateFont.
            Aspose.Cells.Font font = !hasRuns ? null : !useBaseFont ? CreateFont() : GetBaseFont();
            InsertAfter(new FontNode(font, text), after);
        }

        internal void WriteBoldRun(FontNode node, string text)
        {
            Aspose.Cells.Font font = null;
            if (HasRuns())
            {
                font = CreateFont();
                FontHelper2.CopyFontSettings(node.GetFont(), font);
                font.IsBold = true;
            }
            InsertAfter(new FontNode(font, text), node);
        }

        internal void WriteReference(string reference, string text, FontNode node, ICellStyle style)
        {
            // A valid range is qualified with the worksheet name, so A1:B2 on sheet Data becomes
            // Data!A1:B2. The reference is written as text, and the display text follows node as a
            // new run.
            if (CellReferenceValidator.IsValidRange(reference))
            {
                reference = GetWorksheet().Name + "!" + reference;
            }
            SetTextWithOptions(reference, style);
            InsertAfter(new FontNode(node.GetFont(), text), node);
        }

        /// <summary>
        /// Order matters here. The value is taken from the runs before they are cleared, and the
        /// shape name is restored while the node is still prepared. prepared is reset last, so the
        /// next ApplyToPosition splits the stored text again.
        /// </summary>
        internal sealed override void Accept(ICellStyle style)
        {
            FontNode single = FindSingleValueRun();
            ApplyValue(single);
            ApplyFonts(single, style);
            OnAfterApply();
            RestoreShapeName();
            Clear();
            prepared = false;
        }

        /// <summary>
        /// Returns the only run with a non-null, non-empty value. If there are none or several, the
        /// result is null, and ApplyValue then stores the joined text instead.
        /// </summary>
        private FontNode FindSingleValueRun()
        {
            FontNode found = null;
            for (FontNode run = GetFirstRun(); run != null; run = run.GetNext())
            {
                if (run.GetValue() != null && !run.GetValue().Equals(string.Empty))
                {
                    if (found != null)
                    {
                        return null;
                    }
                    found = run;
                }
            }
            return found;
        }

        private void ApplyValue(FontNode single)
        {
            if (single == null)
            {
                SetRawValue(CollectText());
                return;
            }
            SetRawValue(single.GetValue());
        }

        private void ApplyFonts(FontNode single, ICellStyle style)
        {
            if (!HasRuns())
            {
                return;
            }
            if (single != null)
            {
                ApplyFontIfChanged(single.GetFont(), style);
                return;
            }
            // Consecutive runs with text and equal fonts merge into one range. Example: "ab" F1,
            // "cd" F1 and "e" F2 flush F1 over 0..4 when F2 appears, then F2 over 4..5 after the
            // loop. If a single font covers everything, start stays 0 and that font is applied to
            // the whole value.
            int position = 0;
            int start = 0;
            Aspose.Cells.Font current = null;
            for (FontNode run = GetFirstRun(); run != null; run = run.GetNext())
            {
                if (TextUtilities.HasText(run.GetText()))
                {
                    if (current == null || !FontHelper2.AreFontsEqual(current, run.GetFont()))
                    {
                        if (current != null)
                        {
                            SetFontRange(current, start, position - start, style);
                        }
                        current = run.GetFont();
                        start = position;
                    }
                    position += run.GetText().Length;
                }
            }
            if (current != null && start != 0)
            {
                SetFontRange(current, start, position - start, style);
                return;
            }
            ApplyFontIfChanged(current, style);
        }

        private void ApplyFontIfChanged(Aspose.Cells.Font font, ICellStyle style)
        {
            if (font != null && !FontHelper2.AreFontsEqual(font, GetBaseFont()))
            {
                ApplyFont(font, style);
            }
        }

        protected virtual void OnAfterApply()
        {
        }

        private void RestoreShapeName()
        {
            Aspose.Cells.Drawing.Shape shape = GetShape();
            if (shape == null)
            {
                return;
            }
            string name = shape.Name;
            if (name.EndsWith("3aacb447111b440a92ed1577f2eb0723"))
            {
                // Drops the 32-character prefix and the 32-character suffix. A tagged name of 67
                // characters built from Box yields Substring(32, 3), which is Box.
                shape.Name = name.Substring(32, name.Length - 64);
            }
        }

        /// <summary>
        /// Only an unprepared editor is removed from its owner; a prepared one stays attached.
        /// </summary>
        internal sealed override void Reset()
        {
            if (!prepared)
            {
                RemoveFromOwner();
            }
        }

        internal string GetText()
        {
            if (prepared)
            {
                return CollectText();
            }
            return GetTextValue();
        }

        /// <summary>
        /// Joins only runs for which TextUtilities.HasText is true, and returns an empty string
        /// when none qualify.
        /// </summary>
        private string CollectText()
        {
            System.Text.StringBuilder builder = null;
            for (FontNode run = GetFirstRun(); run != null; run = run.GetNext())
            {
                if (TextUtilities.HasText(run.GetText()))
                {
                    if (builder == null)
                    {
                        builder = new System.Text.StringBuilder();
                    }
                    builder.Append(run.GetText());
                }
            }
            if (builder == null)
            {
                return string.Empty;
            }
            return builder.ToString();
        }

        /// <summary>
        /// The throwing defaults must be overridden for every path a subclass reaches.
        /// GetCharacterSettings, CreateFont and SetFontRange are only called when HasRuns is true.
        /// GetBaseFont, ApplyFont and SetText are also reached by WriteValue with asText.
        /// </summary>
        protected virtual Aspose.Cells.FontSetting[] GetCharacterSettings()
        {
            throw new System.NotSupportedException();
        }

        protected virtual Aspose.Cells.Font CreateFont()
        {
            throw new System.NotSupportedException();
        }

        protected virtual void SetFontRange(Aspose.Cells.Font font, int start, int length, ICellStyle style)
        {
            throw new System.NotSupportedException();
        }

        protected virtual void ApplyFont(Aspose.Cells.Font font, ICellStyle style)
        {
            throw new System.NotSupportedException();
        }

        [MarkerAttribute2(true)]
        protected virtual void SetText(string text)
        {
            throw new System.NotSupportedException();
        }

        protected virtual void SetTextWithOptions(string text, ICellStyle style)
        {
            throw new System.NotSupportedException();
        }

        [MarkerAttribute2(true)]
        internal virtual Aspose.Cells.TextAlignmentType GetTextAlignment()
        {
            throw new System.NotSupportedException();
        }

        internal FontNode GetFirstRun()
        {
            return (FontNode)GetFirstChild();
        }

        internal sealed override bool IsTracked
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The default of false makes AppendRuns and WriteBoldRun create runs without fonts, and
        /// makes ApplyFonts do nothing.
        /// </summary>
        protected virtual bool HasRuns()
        {
            return false;
        }

        protected virtual Aspose.Cells.Font GetBaseFont()
        {
            throw new System.NotSupportedException();
        }

        protected virtual string GetTextValue()
        {
            object value = GetRawValue();
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        protected virtual Aspose.Cells.Drawing.Shape GetShape()
        {
            return null;
        }
    }
