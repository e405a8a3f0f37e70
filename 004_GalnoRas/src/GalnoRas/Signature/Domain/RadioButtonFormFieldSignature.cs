/*
 * Models a radio button group as a form field signature, both for writing it into a document and
 * for reading existing groups back. CreateField splits the target rectangle into equal, evenly
 * spaced rows, adding one option plus a text label per item and marking the option that matches
 * Selected. On the read side, FindRadioButtons calls ReadFormFields to group option widgets by
 * full name into OptionFieldState snapshots. ReadField then folds each group through
 * RadioGroupAggregate into one signature carrying the item names, the active value, a page number
 * and the union of the option rectangles. The selection is held only as a string, so equality
 * relies on text matches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Options;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Forms;
using DraneZo.Text;

namespace GalnoRas.Signature.Domain
{
	/// <summary>
	/// Radio button signature.
	/// </summary>
	[ComVisible(false)]
	public sealed partial class RadioButtonFormFieldSignature : FormFieldSignature
	{
		private string selected;
        private List<string> items = new List<string>();

		/// <summary>
		/// A null items argument keeps the empty list created by the field initializer. A null
		/// selected leaves Selected null; any other object is stored through its ToString().
		/// </summary>
		public RadioButtonFormFieldSignature(string name, List<string> items, object selected) : base(name, FormFieldType.Radio)
		{
            if (items != null)
                this.Items = items;
			if (selected != null)
				this.Selected = selected.ToString();
		}

		/// <summary>
		/// Gets or sets selected value.
		/// </summary>
		public string Selected
		{
			get { return selected; }
			set { selected = value; }
		}

        /// <summary>
        /// Gets or sets list of items.
        /// </summary>
        public List<string> Items
        {
            get { return items; }
            set { items = value; }
        }

	    /// <summary>
	    /// Base equality is checked first, then the runtime type, the Value and the item lists. A
	    /// subclass instance or a plain FormFieldSignature is never equal to this one.
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        RadioButtonFormFieldSignature check;
            bool result = base.Equals(obj);

            if (result)
            {
                check = obj as RadioButtonFormFieldSignature;
                result = check != null;
                result = result && object.Equals(Value, check.Value);
                result = result && ListHelper.ListsEqual(this.Items, check.Items);
            }
	        return result;
	    }

	    /// <summary>
	    /// Only the base hash is used, so the Items and Selected values do not affect it. This
	    /// stays consistent with Equals, which always requires base.Equals to hold first.
	    /// </summary>
	    public override int GetHashCode()
	    {
	        return base.GetHashCode();
	    }

	    protected override object GetValue()
		{
			return Selected;
		}

		/// <summary>
		/// A null value is ignored and leaves the previous selection in place, so a selection
		/// cannot be cleared through this path.
		/// </summary>
		protected override void SetValue(object value)
		{
			if (value != null)
				this.Selected = value.ToString();
		}

		internal override Field CreateField(SignOptions signOptions, Page page, Rectangle rect, int fieldIndex)
		{
			var field = new RadioButtonField(page);
			field.Rect = rect;
			var name = GetNumberedName(page.Number, fieldIndex);
			field.Name = name;

            // Options are matched as 1-based positions: 0 is kept when no item matches, otherwise
            // i + 1 is stored.
            var selectedIndex = 0;

		    if (this.Items != null && this.Items.Count > 0)
		    {
                // One tenth of the height is shared among the Count - 1 gaps. For example, height
                // 100 with 3 items gives gap 5 and row height 30. A single item gets gap 0 and the
                // full height.
                var gap = this.Items.Count > 1 ? (int)((rect.Height / 10) / (this.Items.Count - 1)) : 0;
                var height = (int)((rect.Height - gap * (this.Items.Count - 1)) / this.Items.Count);

                TextBuilder textBuilder = new TextBuilder(page);

                for (int i = 0; i < this.Items.Count; i++)
                {
                    var item = this.Items[i];
                    // Rows are stacked downward from the top edge. With the 100/3 example the rows
                    // span URY-30..URY, URY-65..URY-35 and URY-100..URY-70.
                    var fieldRect = new Rectangle(rect.LLX, rect.URY - (height * (i + 1) + gap * i),
                        rect.URX, rect.URY - (height * i + gap * i), true);

                    field.AddOption(item, fieldRect);

                    TextFragment text = new TextFragment(item);
                    text.TextState.Font = FontRepository.FindFont("Arial");
                    // The label font is half the row height, so it scales with the number of
                    // items.
                    var fontSize = (float)fieldRect.Height / 2;
                    text.TextState.FontSize = fontSize;

                    var paragraph = new TextParagraph();
                    // The label starts to the right of the option, offset by the row height plus
                    // 10, and is raised a quarter of a row above the row's bottom.
                    paragraph.Position = new Position(fieldRect.LLX + fieldRect.Height + 10, fieldRect.LLY + fieldRect.Height / 4);
                    paragraph.FormattingOptions.WrapMode = TextFormattingOptions.WordWrapMode.ByWords;
                    paragraph.AppendLine(text);
                    textBuilder.AppendParagraph(paragraph);

                    // The comparison is exact and ordinal. If duplicate items equal Selected, the
                    // loop keeps going and the last match wins.
                    if (item == Selected)
                        selectedIndex = i + 1;
                }
            }

            field.Selected = selectedIndex;

			return field;
		}

        static internal List<FormFieldSignature> FindRadioButtons(FormFieldSearchOptions options, Document doc, List<int> pagesIndexes)
        {
            List<FormFieldSignature> signatureFields = new List<FormFieldSignature>();

            // Nothing is read unless radio fields are requested and the document has a form. In
            // that case the result is an empty list.
            if (options.IsFormFieldTypeSelected(FormFieldType.Radio) && doc != null && doc.Form != null)
            {
                foreach (var field in ReadFormFields(doc.Form, pagesIndexes))
                {
                    // Groups that ended up with no options are skipped, so ReadField always
                    // receives at least one option.
                    if (field.Value == null ||field.Value.Count == 0)
                        continue;

                    RadioButtonFormFieldSignature signField = ReadField(field, doc);
                    // The filter is applied to the selected text, which is an empty string when no
                    // option in the group is active.
                    if (options.CheckFilter(signField.Selected))
                    {
                        signatureFields.Add(signField);
                    }
                }
            }
            return signatureFields;
        }

        /// <summary>
        /// A null page list means every page is included. Options are grouped by FullName in the
        /// order the form enumerates them.
        /// </summary>
        private static Dictionary<string, List<OptionFieldState>> ReadFormFields(Form form, List<int> pagesIndexes)
        {
            Dictionary<string, List<OptionFieldState>> optionsDictionary = new Dictionary<string, List<OptionFieldState>>();

            foreach (var field in form.Fields)
            {
                if (pagesIndexes == null || pagesIndexes.Contains(field.PageIndex))
                {
                    RadioButtonOptionField option = field as RadioButtonOptionField;
                    if (option != null)
                    {
                        string name = option.FullName;
                        if (!optionsDictionary.ContainsKey(name))
                        {
                            optionsDictionary.Add(name, new List<OptionFieldState>());
                        }

                        OptionFieldState optionData = new OptionFieldState(option);
                        optionsDictionary[name].Add(optionData);
                    }
                }
            }

            return optionsDictionary;
        }

        /// <summary>
        /// A snapshot of one option widget. HasValue is true only when the option's name equals the
        /// field's active state.
        /// </summary>
        private sealed class OptionFieldState
        {
            private string value;
            private bool hasValue;
            private int pageIndex;
            private int annotationIndex;
            private Rectangle rect;

            public OptionFieldState(RadioButtonOptionField option)
            {
                this.Value = option.OptionName;
                this.HasValue = option.OptionName == option.ActiveState;
                this.PageIndex = option.PageIndex;
                this.AnnotationIndex = option.AnnotationIndex;
                this.Rectangle = option.Rect;
            }

            public string Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public bool HasValue
            {
                get { return hasValue; }
                set { hasValue = value; }
            }

            public int PageIndex
            {
                get { return pageIndex; }
                set { pageIndex = value; }
            }

            public int AnnotationIndex
            {
                get { return annotationIndex; }
                set { annotationIndex = value; }
            }

            public Rectangle Rectangle
            {
                get { return rect; }
                set { rect = value; }
            }
        }

        /// <summary>
        /// The signature's page number comes from the aggregate's last option. That index is also
        /// used to fetch the page, which is needed to convert the union rectangle to drawing
        /// coordinates.
        /// </summary>
        static private RadioButtonFormFieldSignature ReadField(KeyValuePair<string, List<OptionFieldState>> options, Document doc)
        {
            RadioGroupAggregate ar = new RadioGroupAggregate(options);
            RadioButtonFormFieldSignature field = new RadioButtonFormFieldSignature(ar.Name, ar.Items, ar.Value);

            field.SetPageNumber(ar.PageIndex);
            Page p = doc.Pages[ar.PageIndex];

            System.Drawing.Rectangle rect = SignatureStampHelper.ToDrawingRectangle(ar.Rectangle, p);
            field.ApplyBounds(rect);
            return field;
        }

        /// <summary>
        /// Merges a group's options into one value. The list is sorted in place, and each option
        /// name is added to Items with duplicates kept. Value stays "" when no option is active and
        /// takes the last active one if several are. PageIndex ends as the last option's index.
        /// </summary>
        private sealed class RadioGroupAggregate
        {
            private string name;
            private List<string> items = new List<string>();
            private string value = "";
            private Rectangle rectangle = null;
            private int pageIndex;
            public RadioGroupAggregate(KeyValuePair<string, List<OptionFieldState>> data)
            {
                this.Name = data.Key;

                data.Value.Sort(new RadioDataComparer());
                foreach (OptionFieldState item in data.Value)
                {
                    if (this.Rectangle == null)
                    {
                        // The first rectangle is copied so that the later min/max updates do not
                        // change the option's own rectangle.
                        this.Rectangle = new Rectangle(item.Rectangle.LLX, item.Rectangle.LLY, item.Rectangle.URX, item.Rectangle.URY, true);
                    }
                    else
                    {
                        if (item.Rectangle != null)
                        {
                            // This grows the rectangle into a union. For example, (0,0,10,10) and
                            // (0,20,10,30) give (0,0,10,30).
                            this.Rectangle.LLX = this.Rectangle.LLX < item.Rectangle.LLX ? this.Rectangle.LLX : item.Rectangle.LLX;
                            this.Rectangle.LLY = this.Rectangle.LLY < item.Rectangle.LLY ? this.Rectangle.LLY : item.Rectangle.LLY;
                            this.Rectangle.URX = this.Rectangle.URX > item.Rectangle.URX ? this.Rectangle.URX : item.Rectangle.URX;
                            this.Rectangle.URY = this.Rectangle.URY > item.Rectangle.URY ? this.Rectangle.URY : item.Rectangle.URY;
                        }
                    }

                    this.PageIndex = item.PageIndex;
                    if (item.HasValue)
                        this.Value = item.Value;
                    this.Items.Add(item.Value);
                }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public List<string> Items
            {
                get { return items; }
                set { items = value; }
            }

            public string Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public Rectangle Rectangle
            {
                get { return rectangle; }
                set { rectangle = value; }
            }

            public int PageIndex
            {
                get { return pageIndex; }
                set { pageIndex = value; }
            }
        }
    }
}
