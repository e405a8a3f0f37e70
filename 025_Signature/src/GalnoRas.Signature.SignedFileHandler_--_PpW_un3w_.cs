/*
 * Inserts a QR-code image as a floating shape on each requested page of a Words document, anchored
 * at the first run on that page that lies outside a table. For each Words QR option, it walks
 * every run in document order and places one shape per page. It then drops that page from its
 * pending list and stops once the list is empty. A requested page with no such run gets no code.
 */
using System;
using System.Collections.Generic;
class WordsQRCodeSigner : SingletonBase<WordsQRCodeSigner>, ISignHandler
{
	public void ApplyQRCodeSignature(SigningContext context)
	{
		ZenbeMex.Document document = context.GetDocument() as ZenbeMex.Document;
		if (!(document == null))
		{
			ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(document);
			ZenbeMex.Layout.LayoutCollector collector = new ZenbeMex.Layout.LayoutCollector(document);
			foreach (GalnoRas.Signature.Options.SignOptions signOptions in context.GetSignatureOptions().GetQRCodeOptions())
			{
				GalnoRas.Signature.Options.WordsQRCodeSignOptions qrOptions = signOptions as GalnoRas.Signature.Options.WordsQRCodeSignOptions;
				if (qrOptions != null)
				{
					// Page indexes from GetStartPageIndex are 1-based here: pageIndex - 1 is
					// passed to GetPageInfo, so page 3 reads page info 2.
					List<int> pages = qrOptions.GetPageNumbers(document.PageCount);
					foreach (ZenbeMex.Run run in document.GetChildNodes(ZenbeMex.NodeType.Run, true))
					{
						int pageIndex = collector.GetStartPageIndex(run);
						if (pages.Contains(pageIndex))
						{
							// A run inside a table leaves its page pending, so a later run on the
							// same page can still take the shape.
							if (!WordsHelper.IsRunOutsideTable(run)) continue;
							pages.Remove(pageIndex);
							ZenbeMex.PageInfo pageInfo = document.GetPageInfo(pageIndex - 1);
							System.Drawing.SizeF pageSize = pageInfo.SizeInPoints;
							if (qrOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Percents || (qrOptions.SizeMeasureType == GalnoRas.Signature.Domain.MeasureType.Millimeters))
							{
								PlacementLayout layout = new PlacementLayout(qrOptions);
								qrOptions.SetCropArea(new System.Drawing.Rectangle?(layout.ComputeRectangle(pageSize)));
							}

							ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(document, ZenbeMex.Drawing.ShapeType.Image);
							using (System.Drawing.Image qrImage = System.Drawing.Image.FromStream(qrOptions.GetCachedStream()))
							{
								shape.ImageData.SetImage(qrImage);
							}
							shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
							shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
							shape.WrapType = ZenbeMex.Drawing.WrapType.None;
							shape.BehindText = false;
							// With the aspect ratio unlocked, the bounds computed below set width
							// and height independently.
							shape.AspectRatioLocked = false;
							PlacementLayout placement = new PlacementLayout(qrOptions, shape.ImageData.ImageSize.WidthPixels, shape.ImageData.ImageSize.HeightPixels);
							System.Drawing.RectangleF bounds = placement.ComputeBounds(pageSize);
							shape.Left = bounds.Left;
							shape.Top = bounds.Top;
							shape.Width = bounds.Width;
							shape.Height = bounds.Height;
							if (qrOptions.RotationAngle != 0)
							{
								shape.Rotation = qrOptions.RotationAngle;
							}

							builder.MoveTo(run);
							builder.InsertNode(shape);
							context.RaiseProgress();
						}

						if (pages.Count == 0)
						{
							break;
						}
					}
				}
			}
		}
	}
}
