/*
 * Lists the images and forms drawn on a PDF page by walking its content operators once while
 * tracking the current transformation matrix. Removing an item from the list also deletes its
 * resource from the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Common;
using DraneZo;
using PdfOperator = DraneZo.Operator;
using Operators = DraneZo.Operators;

namespace GalnoRas.Watermark.Contents.Pdf
{
	[ComVisible(false)]
	public class PdfXObjectCollection : RemoveOnlyListBase<PdfXObject>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly PdfPage page;

		internal PdfXObjectCollection(PdfPage page)
		{
			this.page = page;
			LoadObjects();
		}

		internal void LoadObjects()
		{
			// Clearing first makes a repeated call rebuild the list rather than append duplicates.
			base.GetItems().Clear();
			// Tracking starts from the page rotation matrix, so the positions found include the
			// page rotation.
			Matrix val = this.page.GetAsposePage().RotationMatrix;
			Stack<Matrix> stack = new Stack<Matrix>();
			Stack<PdfOperator> stack2 = new Stack<PdfOperator>();
			foreach (PdfOperator current in this.page.GetAsposePage().Contents)
			{
				if (current is Operators.GSave)
				{
					stack.Push(val);
					continue;
				}
				if (current is Operators.GRestore)
				{
					// An unmatched restore is ignored rather than treated as an error.
					if (stack.Count > 0)
					{
						val = stack.Pop();
					}
					continue;
				}
				if (current is Operators.BDC || current is Operators.BMC)
				{
					stack2.Push(current);
					continue;
				}
				if (current is Operators.RENRILIO)
				{
					if (stack2.Count > 0)
					{
						stack2.Pop();
					}
					continue;
				}
				// Only the innermost marked-content tag is checked, so everything directly inside
				// an Artifact block is skipped, matrix changes included.
				if (stack2.Count != 0 && IsArtifactMarker(stack2.Peek()))
				{
					continue;
				}
				Operators.ConcatenateMatrix concatenateMatrix = current as Operators.ConcatenateMatrix;
				if (concatenateMatrix != null)
				{
					// Each matrix operator is multiplied in front of the current matrix, so the
					// most recent one is applied first to the drawn object.
					val = concatenateMatrix.Matrix.Multiply(val);
					continue;
				}
				Operators.Do @do = current as Operators.Do;
				if (@do != null)
				{
					// A name found among the images is taken as an image before forms are checked.
					if (PdfXFormUtilities.FindImage(this.page.GetAsposePage().Resources.Images, @do.Name) != null)
					{
						ImageOperatorResolver image = new ImageOperatorResolver(this.page.GetAsposePage().Resources.Images, this.page.GetAsposePage().Contents, @do);
						base.GetItems().Add(new PdfXImage(image, val, this.page));
					}
					else if (PdfXFormUtilities.FindForm(this.page.GetAsposePage().Resources.Forms, @do.Name) != null)
					{
						base.GetItems().Add(new PdfXForm(@do.Name, this.page.GetAsposePage().Resources.Forms, val, this.page));
					}
				}
			}
		}

		internal override void OnItemRemoving(PdfXObject item)
		{
			item.RemoveFromResources();
		}

		private static bool IsArtifactMarker(PdfOperator op)
		{
			Operators.BMC bMC = op as Operators.BMC;
			Operators.BDC bDC = op as Operators.BDC;
			if (bDC != null && string.Equals(bDC.Tag, "Artifact", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			return bMC != null && string.Equals(bMC.Tag, "Artifact", StringComparison.OrdinalIgnoreCase);
		}
	}
}
