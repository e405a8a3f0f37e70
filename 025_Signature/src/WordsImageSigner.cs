using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;

using GalnoRas.Signature.Options;

/// <summary>
///   Words image signature signer
/// </summary>
internal sealed class WordsImageSigner : SingletonBase<WordsImageSigner>, ISignHandler
{
	/// <summary>
	///   Initializes a new instance of the <see cref="WordsImageSigner" /> class.
	/// </summary>
	public WordsImageSigner()
	{
	}

	/// <summary>
	///   Places the image signatures of the context on the requested document pages
	/// </summary>
	/// <param name="context">Signing context</param>
	public void Process(SigningContext context)
	{
		Document doc = context.GetDocument() as Document;
		WordsSignImageOptions options;
		List<int> pageSet;
		Stream imageStream;
		int pageStart;
		DocumentBuilder builder = new DocumentBuilder(doc);
		LayoutCollector collector = new LayoutCollector(doc);

		if (doc != null)
		{
			foreach (SignOptions signOptions in context.GetSignOptionsCollection().GetSignImageSignOptions())
			{
				options = signOptions as WordsSignImageOptions;
				if (options != null)
				{
					// Page numbers follow GetStartPageIndex, which is 1-based. pageSet is a
					// working list that shrinks as pages are signed.
					pageSet = options.GetPageNumbers(doc.PageCount);
					imageStream = options.EnsureImageStream();
					try
					{
						// find nodes for applying signatures
						foreach (Run run in doc.GetChildNodes(NodeType.Run, true))
						{
							pageStart = collector.GetStartPageIndex(run);
							// Runs inside tables are never used as anchors, so a page whose runs
							// are all in tables gets no image.
							if (pageSet.Contains(pageStart) && WordsHelper.IsRunOutsideTable(run))
							{
								// Removing the page makes later runs on it fail the check, so each
								// page is signed at most once.
								pageSet.Remove(pageStart);

								using (Image image = Image.FromStream(imageStream))
								{
									// get page rectangle
									SizeF pageSizeInPoints = doc.GetPageInfo(pageStart - 1).SizeInPoints;

									PlacementLayout imageBox = new PlacementLayout(options, image.Width, image.Height);
									RectangleF rect = imageBox.ComputeBounds(pageSizeInPoints);

									Shape shape = new Shape(doc, ShapeType.Image);
									shape.ImageData.SetImage(image);
									// Page-relative positions let the ComputeBounds rectangle
									// apply in page points, wherever the anchor run sits.
									shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
									shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
									shape.WrapType = WrapType.None;
									shape.BehindText = false;
									// Unlocking the aspect ratio makes Width and Height exactly
									// the computed rectangle, not a size adjusted to the image.
									shape.AspectRatioLocked = false;
									shape.Left = rect.Left;
									shape.Top = rect.Top;
									shape.Width = rect.Width;
									shape.Height = rect.Height;
									if (options.RotationAngle != 0)
									{
										shape.Rotation = options.RotationAngle;
									}

									builder.MoveTo(run);
									builder.InsertNode(shape);

									context.RaiseProgress();
								}

								// Stops scanning runs once every requested page has an image.
								if (pageSet.Count == 0)
								{
									break;
								}
							}
						}
					}
					finally
					{
						// Runs even when placement throws.
						options.ClearResources();
					}
				}
			}
		}
	}

	/// <summary>
	///   Embeds into node.
	/// </summary>
	/// <param name="doc">The document.</param>
	/// <param name="pageNumber">The page number.</param>
	/// <param name="shape">The shape.</param>
	public void InsertImageOnPage(Document doc, int pageNumber, Shape shape)
	{
		// split text into alone chars runs to local positioning
		foreach (object obj in doc.GetChildNodes(NodeType.Run, true))
		{
			// Splits every run into one-character runs so each character's page can be found. For
			// example, "abc" becomes "a", "b", "c" and a final empty clone, and that empty text
			// ends the loop.
			for (Run run = (Run)obj; run.Text.Length > 0; run = SplitRun(run, 1))
			{
			}
		}

		// find one char run
		LayoutCollector layoutCollector = new LayoutCollector(doc);
		// Layout is collected after the split, so pages match the single-character runs. Only the
		// first run on the 1-based pageNumber gets the shape, and if no run is found nothing is
		// inserted.
		foreach (Run run in doc.GetChildNodes(NodeType.Run, true))
		{
			if (layoutCollector.GetStartPageIndex(run) == pageNumber)
			{
				InsertShapeAtRun(run, shape);
				break;
			}
		}

		// join run for repair document structure
		doc.JoinRunsWithSameFormatting();
	}

	/// <summary>
	///   Splits the specified node.
	/// </summary>
	/// <param name="run"> The node to split. </param>
	/// <param name="pos"> The position within the node to split at. </param>
	/// <returns> The new node created from the split. </returns>
	private static Run SplitRun(Run run, int pos)
	{
		// pos must be between 0 and Text.Length, or Substring throws. The deep clone keeps the
		// run's formatting for the second half.
		Run afterRun = (Run)run.Clone(true);
		afterRun.Text = run.Text.Substring(pos);
		run.Text = run.Text.Substring(0, pos);
		run.ParentNode.InsertAfter(afterRun, run);

		return afterRun;
	}

	/// <summary>
	///   Inserts Shape allowed for multiple pages to Run.
	/// </summary>
	/// <param name="run"> The run. </param>
	/// <param name="shape"> The shape. </param>
	public static void InsertShapeAtRun(Run run, Shape shape)
	{
		DocumentBuilder builder = new DocumentBuilder(run.Document as Document);
		builder.MoveTo(run);
		builder.InsertNode(shape);
	}
}
