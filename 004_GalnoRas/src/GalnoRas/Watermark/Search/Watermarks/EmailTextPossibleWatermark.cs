/*
 * Tracks one regex match inside an email text field and can cut exactly that span out. Subclasses
 * pick the field through ReadSourceText and WriteSourceText. Detach checks that the field still
 * matches what was recorded, removes the span, writes the field back and shifts same-type sibling
 * watermarks so their recorded positions stay valid for later removals.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Email;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents a possible watermark which is a text in an Email.
    /// </summary>
    [ComVisible(false)]
    public abstract class EmailTextPossibleWatermark : PossibleWatermark
    {
        #region Constructors

        /// <summary>
        /// textLength is the length of the whole source field when the match was made, not the
        /// match length. Detach compares the current field length against it.
        /// </summary>
        internal EmailTextPossibleWatermark(EmailContent content, Match match, int textLength)
        {
            this.content = content;
            this.initialTextLength = textLength;
            this.textIndex = match.Index;
            this.textLength = match.Length;
            this.text = match.Value;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override ContentPart Parent
        {
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with this PossibleWatermark.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                base.Text = value;
            }
        }

        #endregion

        #region Internal Methods

        internal abstract string ReadSourceText();
        internal abstract void WriteSourceText(string value);

        internal override void Detach()
        {
            var emailText = this.ReadSourceText();
            // Any edit since the match, or since the last sibling removal, changes the length or
            // the text at the span. The removal is then refused rather than cutting the wrong
            // characters.
            if (emailText == null || emailText.Length != this.initialTextLength || emailText.Substring(this.textIndex, this.textLength) != this.text)
            {
                throw new InvalidOperationException("The source text has been modified. Unable to remove the watermark.");
            }

            emailText = emailText.Remove(this.textIndex, this.textLength);
            this.WriteSourceText(emailText);

            // Only siblings of the same concrete type read the same field. Each one gets the new
            // field length, and only those after the removed span move left. For example, removing
            // 2 characters at index 3 from a 10-character body moves a sibling at index 7 to 5,
            // and every sibling then expects length 8.
            foreach (var e in this.GetWatermarkCollection())
            {
                if (!object.ReferenceEquals(e, this) && this.GetType().IsInstanceOfType(e))
                {
                    var pw = (EmailTextPossibleWatermark)e;
                    pw.initialTextLength = emailText.Length;
                    if (pw.textIndex > this.textIndex)
                    {
                        pw.textIndex -= this.textLength;
                    }
                }
            }
        }

        #endregion

        #region Private Fields

        private readonly EmailContent content;
        private readonly int textLength;
        private readonly string text;
        private int textIndex;
        private int initialTextLength;

        #endregion
    }
}
