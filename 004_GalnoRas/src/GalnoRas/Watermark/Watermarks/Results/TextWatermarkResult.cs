/*
 * Text variant of the watermark result: it tracks the current text and alignment next to the
 * values last loaded or committed, and widens change detection to the text. Update commits a text
 * and alignment as both current and original, LoadFromMetaInfo sets the originals from stored
 * metadata, and IsChanged then reports a change if the bounds moved past the tolerance or the text
 * differs. CreateMetaInfo packs the current state into a TextWatermarkMetaInfo.
 */
using System;
using GalnoRas.Watermark.Internal.MetaInfo;


namespace GalnoRas.Watermark.Watermarks.Results
{
    /// <summary>
    /// Text watermark result information
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TextWatermarkResult : BaseWatermarkResult
    {
        private string text;
        private string originalText;
        private WatermarkAlignment originalImplementation;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextWatermarkResult"/> class.
        /// </summary>
        /// <param name="watermarkId">Watermark id.</param>
        public TextWatermarkResult(string watermarkId) : this()
        {
            // Runs after the internal constructor and replaces its generated GUID with the given
            // id; if that id is null or empty, CreateMetaInfo generates a new one later.
            this.SetWatermarkId(watermarkId);
        }

        /// <summary>
        /// Text starts as an empty string while the original text stays null, so IsTextChanged
        /// returns true ("" != null) until Update or LoadFromMetaInfo sets the original.
        /// </summary>
        internal TextWatermarkResult() : base(WatermarkType.Text)
        {
            this.SetWatermarkId(Guid.NewGuid().ToString());
            this.SetWatermarkImplementation(WatermarkAlignment.Text);
            this.Text = string.Empty;
        }

        /// <summary>
        /// Gets or sets the watermark text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                text = value;
            }
        }

        internal string GetOriginalText()
        {
            return this.originalText;
        }

        private void SetOriginalText(string value)
        {
            originalText = value;
        }

        internal WatermarkAlignment GetOriginalImplementation()
        {
            return this.originalImplementation;
        }

        private void SetOriginalImplementation(WatermarkAlignment value)
        {
            originalImplementation = value;
        }

        /// <summary>
        /// Setting current and original together leaves IsTextChanged false right after the call.
        /// </summary>
        internal void Update(string value, WatermarkAlignment implementation)
        {
            this.Text = value;
            this.SetOriginalText(value);
            this.SetWatermarkImplementation(implementation);
            this.SetOriginalImplementation(implementation);
        }

        /// <summary>
        /// Ordinal string comparison, so null and empty count as different.
        /// </summary>
        internal bool IsTextChanged()
        {
            return this.Text != this.GetOriginalText();
        }

        /// <summary>
        /// The text is compared only when the bounds are unchanged; the alignment is not compared
        /// at all.
        /// </summary>
        internal override bool IsChanged()
        {
            bool changed = base.IsChanged();
            if (!changed)
            {
                changed = this.IsTextChanged();
            }
            return changed;
        }

        internal void ApplyText(TextWatermarkMetaInfo wmi)
        {
            wmi.Text = this.Text;
        }

        /// <summary>
        /// Only the original text is taken from the metadata, so Text keeps its value; if wmi is
        /// not a TextWatermarkMetaInfo, only the base fields are loaded.
        /// </summary>
        internal override void LoadFromMetaInfo(WatermarkMetaInfo wmi)
        {
            base.LoadFromMetaInfo(wmi);
            TextWatermarkMetaInfo textInfo = wmi as TextWatermarkMetaInfo;
            if (textInfo != null)
            {
                this.SetOriginalText(textInfo.Text);
                this.SetWatermarkImplementation(textInfo.WatermarkImplementation);
                this.SetOriginalImplementation(textInfo.WatermarkImplementation);
            }
        }

        /// <summary>
        /// A missing id is filled with a new GUID on this object first, so repeated calls give the
        /// same GUID.
        /// </summary>
        internal override WatermarkMetaInfo CreateMetaInfo()
        {
            if (string.IsNullOrEmpty(this.WatermarkId))
            {
                this.SetWatermarkId(Guid.NewGuid().ToString());
            }

            return new TextWatermarkMetaInfo
            {
                TypeName = "TextWatermarkMetaInfo",
                WatermarkImplementation = this.GetWatermarkImplementation(),
                WatermarkType = this.WatermarkType,
                WatermarkPosition = this.WatermarkPosition,
                GUID = this.WatermarkId,
                PageNumber = this.PageNumber,
                X = this.Left,
                Y = this.Top,
                Width = this.Width,
                Height = this.Height,
                Rotation = this.GetRotation(),
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn,
                Text = this.Text
            };
        }
    }

}
