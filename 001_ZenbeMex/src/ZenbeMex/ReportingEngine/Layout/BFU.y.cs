/*
 * Adapts a form field to the layout box contract. Most properties read straight from the FormField
 * that Field() returns. Size, Bounds and DescenderSpace are worked out from Kind. A text input
 * whose Text contains the string from cFq.O counts as a split run and gets its own height and
 * descender space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Fields;

namespace ZenbeMex.ReportingEngine.Layout
{
	internal sealed class FormFieldLayoutBox : VUQ
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FormFieldLayoutBox"/> class.
		/// </summary>
		/// <param name="layout">The layout.</param>
		internal FormFieldLayoutBox(iUY layout) : base(layout)
		{
		}

		internal override SizeF Size
		{
			get
			{
				switch (Kind)
				{
					// A check box is square: one integer read through tr().U3() gives both width
					// and height.
					case SUc.CheckBox:
						int size = ((NUJ)f()).tr().U3();
						return xu.dK(new Size(size, size));

					case SUc.TextInput:
					case SUc.DropDown:
						HUZ field = (HUZ)f().iUYiFg();
						pUJ font = ((LUJ)f()).B();
						// Split runs read their height through iUYiFl() and all other boxes
						// through iUYiFk().
						int height = IsSplitRun()
							? field.iUYiFl()
							: field.iUYiFk();
						return xu.dK(new Size(GetBoxWidth(font, field), height));

					default:
						// Only check boxes, text inputs and drop-downs have a size; any other kind
						// throws.
						throw new InvalidOperationException(cFq.O(-672366915));
				}
			}
		}

		internal override SUc KindCore
		{
			get
			{
				return Field().g();
			}
		}

		internal override bool Checked
		{
			get
			{
				return Field().Enabled;
			}
		}

		internal override string Preview
		{
			get
			{
				return Field().Result;
			}
		}

		internal override string ImageSourcePath
		{
			get
			{
				return string.Empty;
			}
		}

		internal override int MaxLength
		{
			get
			{
				return Field().MaxLength;
			}
		}

		internal override int DropDownIndex
		{
			get
			{
				return Field().DropDownSelectedIndex;
			}
		}

		internal override List<string> DropDownItems()
		{
			// A new list is built on each call, so callers can change it without touching the
			// field's own items.
			List<string> dropDownItems = new List<string>();
			for (int i = 0; i < Field().DropDownItems.Count; i++)
			{
				dropDownItems.Add(Field().DropDownItems[i]);
			}

			return dropDownItems;
		}

		internal override string InputName
		{
			get
			{
				return Field().Name;
			}
		}

		internal override string ImageLink
		{
			get
			{
				return null;
			}
		}

		internal override RectangleF Bounds
		{
			get
			{
				// Only text inputs change here: they keep the base position and height but take
				// ContentSize.Width as their width.
				if (Kind != SUc.TextInput)
				{
					return base.Bounds;
				}

				return new RectangleF(base.Bounds.X, base.Bounds.Y, ContentSize.Width, base.Bounds.Height);
			}
		}

		internal override float DescenderSpace
		{
			get
			{
				if (!IsSplitRun())
				{
					return base.DescenderSpace;
				}

				// For a split run this is the content height minus a().i(), not the base value.
				return ContentSize.Height - a().i();
			}
		}

		private static int GetBoxWidth(pUJ font, HUZ field)
		{
			NUJ textNode = font.A().a3();
			pUJ parent = font.r();
			NUJ run = textNode;
			// Walks forward with w3() until it returns null or reaches the font's r() node. The
			// width is the last node's S() minus the start node's iUYiFH().
			while (true)
			{
				NUJ nextSpan = run.w3();
				if (nextSpan == null || (object)nextSpan == (object)parent)
					break;

				run = nextSpan;
			}

			return ((iUY)run).S() - textNode.iUYiFH();
		}

		private FormField Field()
		{
			return ((LUJ)f()).n();
		}

		private bool IsSplitRun()
		{
			return Kind == SUc.TextInput
				   && Text.Contains(cFq.O(-672238706));
		}
	}
}
