/*
 * Places signature images into a word-processing document on selected pages and records each one
 * as a signature object. PlaceSignatures walks every run and uses the layout collector to find the
 * pages where the run starts and ends. When a top-level run touches a page still in the list, it
 * inserts an image shape, either at the run or in the primary header or footer. Each placement
 * removes its page from the list. The walk stops once the list is empty or progress reporting
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal static class DocumentHelpers2
{
	internal delegate List<int> PageIndexResolver(int pageCount);

	internal delegate Stream StreamProvider();

	internal static void AppendToHeaderFooter(Paragraph paragraph, Section section, HeaderFooterType type)
	{
		HeaderFooter headerFooter = section.HeadersFooters[type];
		// A missing header or footer of this type is created and attached to the section first.
		// The paragraph is appended as a deep clone, so the original stays in place.
		if (headerFooter == null)
		{
			headerFooter = new HeaderFooter(section.Document, type);
			section.HeadersFooters.Add(headerFooter);
		}
		headerFooter.AppendChild<Node>(paragraph.Clone(true));
	}

	internal static bool IsTopLevelRun(ZenbeMex.Run run)
	{
		bool result = true;
		// Walks the ancestors up to the document node. A run anywhere inside a shape returns
		// false, while a null run or a parentless run counts as top-level.
		if (run != null && run.ParentNode != null)
		{
			for (CompositeNode compositeNode = run.ParentNode; compositeNode.NodeType != NodeType.Document; compositeNode = compositeNode.ParentNode)
			{
				if (compositeNode.NodeType == NodeType.Shape)
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}

	internal static int GetDefaultWidth()
	{
		return 100;
	}

	internal static int GetDefaultHeight()
	{
		return 100;
	}

	internal static void SetShapeImage(Shape shape, Stream stream)
	{
		using (Image image = Image.FromStream(stream))
		{
			shape.ImageData.SetImage(image);
		}
	}

	internal static void PlaceSignatures(SignedDocumentProcessor processor, Document document, DocumentBuilder builder, LayoutCollector collector, SignOptions options, PageIndexResolver pageResolver, StreamProvider streamProvider, double rotation, ShapePosition position)
	{
		List<int> list = options.GetPageNumbers(document.PageCount);
		foreach (ZenbeMex.Run item in document.GetChildNodes(NodeType.Run, true))
		{
			int startPageIndex = collector.GetStartPageIndex(item);
			int endPageIndex = collector.GetEndPageIndex(item);
			bool startListed = list.Contains(startPageIndex);
			bool endListed = list.Contains(endPageIndex);
			// Pages are treated as 1-based, since GetPageInfo receives pageNumber - 1. For
			// example, a run spanning pages 3 to 4 with only page 4 listed is anchored on page 4
			// through its parent node.
			int pageNumber = startPageIndex;
			bool atEnd = false;
			if (!startListed && endListed)
			{
				atEnd = true;
				pageNumber = endPageIndex;
			}
			if (startListed || atEnd)
			{
				// Runs inside shapes are skipped without consuming their page, so a later run on
				// that page can still take the signature.
				if (!IsTopLevelRun(item))
				{
					continue;
				}
				list.Remove(pageNumber);
				SizeF size = document.GetPageInfo(pageNumber - 1).SizeInPoints;
				// The renderer is fitted to the page size before the image-size Fit call below,
				// which gives the shape's bounds.
				options.GetOrCreateRenderer().Fit(size);
				Shape shape = new Shape(document, ShapeType.Image);
				// The same stream feeds the shape image and, later, the signature record.
				Stream imageStream = streamProvider();
				SetShapeImage(shape, imageStream);
				shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
				if (position == ShapePosition.Default)
				{
					shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
					shape.WrapType = WrapType.None;
				}
				else
				{
					shape.VerticalAlignment = ZenbeMex.Drawing.VerticalAlignment.Top;
					shape.WrapSide = WrapSide.Both;
				}
				shape.BehindText = false;
				shape.AspectRatioLocked = false;
				// A ZOrder of zero or less leaves the shape's own value unchanged.
				if (options.ZOrder > 0)
				{
					shape.ZOrder = options.ZOrder;
				}
				System.Drawing.RectangleF rectangleF = (System.Drawing.RectangleF)options.GetOrCreateRenderer().Fit(shape.ImageData.ImageSize.WidthPixels, shape.ImageData.ImageSize.HeightPixels);
				shape.Left = rectangleF.Left;
				shape.Top = rectangleF.Top;
				shape.Width = rectangleF.Width;
				shape.Height = rectangleF.Height;
				if (rotation != 0.0)
				{
					shape.Rotation = rotation;
				}
				// Header and footer placements set the wrap type after insertion. Otherwise the
				// builder moves to the run, or to its parent when anchored on the end page.
				switch (position)
				{
				case ShapePosition.Header:
					builder.MoveToHeaderFooter(HeaderFooterType.HeaderPrimary);
					builder.InsertNode(shape);
					shape.WrapType = WrapType.TopBottom;
					break;
				case ShapePosition.Footer:
					builder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
					builder.InsertNode(shape);
					shape.WrapType = WrapType.Through;
					break;
				default:
					if (atEnd)
					{
						builder.MoveTo(item.ParentNode);
					}
					else
					{
						builder.MoveTo(item);
					}
					builder.InsertNode(shape);
					break;
				}
				CreateSignature(TransparentSignatureRenderer.ToSystemRectangle(rectangleF), options, pageNumber, (int)rotation, imageStream);
				processor.LogSignatureAdded(options, pageNumber);
				if (!processor.RaiseProcessProgress())
				{
					return;
				}
			}
			// Checked after every run, so the walk ends as soon as each listed page has been
			// handled.
			if (list.Count == 0)
			{
				return;
			}
		}
	}

	/// <summary>
	/// Creates the signature record with the given page and bounds, zero sequence and priority, and
	/// the rotation value passed to SetScaleFactor. It then applies barcode options read from the
	/// stream.
	/// </summary>
	internal static BaseSignature CreateSignature(System.Drawing.Rectangle bounds, SignOptions options, int pageNumber, int rotation, Stream stream)
	{
		BaseSignature baseSignature = options.AddSignature(Array.Empty<object>());
		baseSignature.SetPageNumber(pageNumber);
		baseSignature.SetSequence(0);
		baseSignature.SetPriority(0);
		baseSignature.ApplyBounds(bounds);
		baseSignature.SetScaleFactor((double)rotation);
		SignatureImage.ApplyBarcodeOptions(options, baseSignature, stream);
		return baseSignature;
	}
}
