/*
 * Turns a shape into an image reference for HTML output. WriteShape renders groups to PNG. A
 * single shape either yields its linked source name, writes its own image bytes, or is rendered to
 * a new image. SaveShapeImage and InspectImage fill a BVa record: its a flag chooses rendering
 * over raw bytes, and its b field carries the image type through later overrides for transparency
 * and Mobi output. Every written image goes through SaveImage, which inlines Base64 text or saves
 * a file once per byte-range key, with the savedImageNames cache shared by all calls on one
 * writer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Properties;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

namespace ZenbeMex.Saving
{
	internal sealed class HtmlShapeImageWriter
	{
		/// <summary>
		/// isMobi is fixed here from the package writer's format, so one writer serves one output
		/// format; a null package writer means not Mobi.
		/// </summary>
		internal HtmlShapeImageWriter(xVa imageSaver, bool saveLinkedImages, HXa packageWriter)
		{
			this.imageSaver = imageSaver;
			this.saveLinkedImages = saveLinkedImages;
			this.packageWriter = packageWriter;
			this.isMobi = (this.packageWriter != null && this.packageWriter.l() == SaveFormat.Mobi);
		}

		/// <summary>
		/// Returns null instead of throwing when a dp exception occurs, after sending a DataLoss
		/// warning, so callers must handle a missing image.
		/// </summary>
		internal yVa WriteShape(ShapeBase shape, A6a settings)
		{
			yVa result;
			try
			{
				if (shape.ShapeType == ShapeType.Group)
				{
					result = this.WriteGroupShape((GroupShape)shape, settings);
				}
				else
				{
					result = this.WriteSingleShape((Shape)shape, settings);
				}
			}
			catch (dp)
			{
				HtmlShapeImageWriter.Warn(shape, WarningType.DataLoss, iEb.i(-612421268));
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Saves the whole array with the image flag set; embed selects inline Base64 text over a
		/// saved file.
		/// </summary>
		internal string WriteImageBytes(byte[] imageBytes, Shape shape, Sj imageType, bool embed)
		{
			return this.SaveImage(shape, imageBytes, 0, imageBytes.Length, imageType, true, embed);
		}

		private yVa WriteSingleShape(Shape shape, A6a settings)
		{
			Shape originalShape = shape;
			// The clone is rendered without its stroke and image borders, and any later re-clone is
			// taken from it; the original shape is still the one that is checked and saved.
			if (rSa.m(shape))
			{
				shape = (Shape)shape.Clone(false);
				shape.Stroke.On = false;
				if (shape.ImageData != null)
				{
					shape.ImageData.Borders.ClearFormatting();
				}
			}
			ShapeRenderer shapeRenderer = shape.GetShapeRenderer();
			Vt t = shapeRenderer.h();
			RectangleF boundsInPoints = shapeRenderer.BoundsInPoints;
			// Returns null when both the outer and the opaque bounds are empty, so nothing is
			// written for an invisible shape.
			if (boundsInPoints.IsEmpty && shapeRenderer.OpaqueBoundsInPoints.IsEmpty)
			{
				return null;
			}
			bool flag = shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.OleObject || shape.ShapeType == ShapeType.OleControl;
			if (flag)
			{
				// Linked image or OLE shapes with no children return their source name, with no
				// bytes written, when linked images are not saved and XO.x accepts that name.
				if (!this.saveLinkedImages)
				{
					if (!shape.HasChildNodes)
					{
						if (shape.ImageData.IsLinkOnly && XO.x(shape.ImageData.SourceFullName))
						{
							return new yVa(shape.ImageData.SourceFullName, shape.ImageData.q(), boundsInPoints, t);
						}
					}
				}
			}
			// The original shape is passed for checks and saving, and the possibly altered clone
			// as the source for any later re-clone.
			zVa image = this.SaveShapeImage(originalShape, shape, shapeRenderer, settings);
			return new yVa(image.c(), image.d(), boundsInPoints, t);
		}

		/// <summary>
		/// Groups are always rendered as a whole to PNG with the image flag set.
		/// </summary>
		private yVa WriteGroupShape(GroupShape groupShape, A6a settings)
		{
			ShapeRenderer shapeRenderer = groupShape.GetShapeRenderer();
			string src = this.RenderShape(groupShape, shapeRenderer, Sj.Png, true, settings);
			return new yVa(src, Sj.Png, shapeRenderer.BoundsInPoints, shapeRenderer.h());
		}

		/// <summary>
		/// info.a starts true for shapes with children or with attributes that RequiresRendering
		/// flags. It stays false only for image or OLE shapes whose inspection leaves it so.
		/// </summary>
		private zVa SaveShapeImage(Shape shape, Shape renderSource, ShapeRenderer shapeRenderer, A6a settings)
		{
			BVa info = new BVa();
			info.a = shape.HasChildNodes;
			if (HtmlShapeImageWriter.RequiresRendering(shape.kd()))
			{
				info.a = true;
			}
			if (shape.ShapeType == ShapeType.Image || shape.ShapeType == ShapeType.OleObject || shape.ShapeType == ShapeType.OleControl)
			{
				HtmlShapeImageWriter.InspectImage(shape, shapeRenderer, info, settings);
			}
			else
			{
				info.a = true;
			}
			// Unsupported types are passed to info.e(), and Mobi output forces rendering of
			// anything not already JPEG.
			if (!HtmlShapeImageWriter.IsSupportedImageType(info.b))
			{
				info.e();
			}
			if (this.isMobi && info.b != Sj.Jpeg)
			{
				info.a = true;
			}
			if (!info.a)
			{
				// On the raw path, bytes that InspectImage loaded into info.c take priority over
				// the shape's stored bytes.
				byte[] array = info.c;
				if (array == null && shape.ImageData != null)
				{
					array = shape.ImageData.ImageBytes;
				}
				return new zVa(this.SaveImage(shape, array, 0, array.Length, info.b, info.f(), settings.d), info.b);
			}
			Shape renderedShape = shape;
			// When substitute bytes were loaded, a fresh clone of the render source gets them
			// under attribute 4102, plus its own renderer, so the original shape is not altered.
			if (info.c != null)
			{
				renderedShape = (Shape)renderSource.Clone(false);
				renderedShape.SetShapeAttr(4102, info.c);
				shapeRenderer = renderedShape.GetShapeRenderer();
			}
			// Types that Po.ma accepts are rendered to PNG. Outside Mobi, a JPEG whose image data
			// reports f() becomes PNG with a MinorFormattingLoss warning. Mobi output is then
			// forced to JPEG regardless.
			if (Po.ma(info.b))
			{
				info.b = Sj.Png;
			}
			if (!this.isMobi && info.b == Sj.Jpeg && HtmlShapeImageWriter.HasTransparency(renderedShape))
			{
				HtmlShapeImageWriter.Warn(shape, WarningType.MinorFormattingLoss, iEb.i(-612421465));
				info.b = Sj.Png;
			}
			if (this.isMobi)
			{
				info.b = Sj.Jpeg;
			}
			return new zVa(this.RenderShape(shape, shapeRenderer, info.b, info.f(), settings), info.b);
		}

		private string RenderShape(ShapeBase shape, ShapeRenderer shapeRenderer, Sj imageType, bool imageFlag, A6a settings)
		{
			// settings must not be null. The resolution is settings.c, except for a group when
			// settings.b is false and GetMaxResolution returns a value other than int.MaxValue.
			if (settings == null)
			{
				throw new ArgumentNullException(iEb.i(-612421440));
			}
			int num = settings.c;
			if (!settings.b && shape is GroupShape)
			{
				int num2 = this.GetMaxResolution((GroupShape)shape, num);
				if (num2 != 2147483647)
				{
					num = num2;
				}
			}
			ImageSaveOptions imageSaveOptions = new ImageSaveOptions(FileFormatUtil.j(imageType));
			imageSaveOptions.w(imageType == Sj.Jpeg);
			imageSaveOptions.Resolution = num;
			imageSaveOptions.Scale = settings.f;
			imageSaveOptions.UseAntiAliasing = settings.g;
			imageSaveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.VectorWithFallback;
			if (imageType == Sj.Jpeg)
			{
				// Small renders keep full quality. A 200 by 400 point shape has a smaller side of
				// 200, below 256, so it gets 100; 300 by 400 gets 85.
				float num3 = Math.Min(shapeRenderer.SizeInPoints.Width, shapeRenderer.SizeInPoints.Height);
				imageSaveOptions.JpegQuality = ((num3 < 256f) ? 100 : 85);
			}
			string result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				shapeRenderer.Save(memoryStream, imageSaveOptions);
				// GetBuffer can return a backing array longer than the data, so only
				// memoryStream.Length bytes are passed. The saved type comes from the options'
				// format rather than from imageType.
				result = this.SaveImage(shape, memoryStream.GetBuffer(), 0, (int)memoryStream.Length, FileFormatUtil.n(imageSaveOptions.SaveFormat), imageFlag, settings.d);
			}
			return result;
		}

		/// <summary>
		/// Scans direct children and returns the largest value seen, never less than the incoming
		/// resolution. An image with bytes that Po.M rejects contributes the larger of Fs.p of its
		/// header's two values, or the current value when oo.A() holds. Any other shape, and any
		/// node that is neither a group nor accepted by wva.n, gives int.MaxValue, which ends the
		/// scan. Nested groups recurse with the running value. Example: 96 with images giving 150
		/// and 300 returns 300.
		/// </summary>
		private int GetMaxResolution(GroupShape groupShape, int resolution)
		{
			foreach (Node node in groupShape.GetChildNodes(NodeType.Any, false))
			{
				if (node is Shape)
				{
					int num = 2147483647;
					Shape shape = (Shape)node;
					if (shape.ShapeType == ShapeType.Image)
					{
						byte[] imageBytes = shape.ImageData.ImageBytes;
						if (imageBytes != null)
						{
							if (!Po.M(imageBytes))
							{
								Oo oo = Po.q(imageBytes);
								if (oo.A())
								{
									num = resolution;
								}
								else
								{
									num = Math.Max(Fs.p(oo.w()), Fs.p(oo.x()));
								}
							}
						}
					}
					resolution = Math.Max(resolution, num);
				}
				else if (node is GroupShape)
				{
					resolution = this.GetMaxResolution((GroupShape)node, resolution);
				}
				else if (!wva.n(node))
				{
					resolution = int.MaxValue;
				}
				if (resolution == 2147483647)
				{
					break;
				}
			}
			return resolution;
		}

		private static void Warn(ShapeBase shape, WarningType warningType, string description)
		{
			// Does nothing when the document has no warning callback; warnings are always tagged
			// with the Image source.
			IWarningCallback warningCallback = shape.Document.WarningCallback;
			if (warningCallback != null)
			{
				warningCallback.Warning(new WarningInfo(warningType, WarningSource.Image, description));
			}
		}

		private static bool HasTransparency(Shape shape)
		{
			return shape.ImageData != null && shape.ImageData.f();
		}

		private static void InspectImage(Shape shape, ShapeRenderer shapeRenderer, BVa info, A6a settings)
		{
			// Takes info.b from the stored bytes when Nc.O accepts them. Otherwise it forces
			// rendering if VO.d rejects the source name, or else loads substitute bytes into
			// info.c through ImageData.e() and types them, calling info.e() if Nc.O rejects those
			// too.
			if (Nc.O(shape.ImageData.ImageBytes))
			{
				info.b = Po.d(shape.ImageData.ImageBytes);
			}
			else if (!VO.d(shape.ImageData.SourceFullName))
			{
				info.a = true;
			}
			else
			{
				info.c = shape.ImageData.e();
				if (Nc.O(info.c))
				{
					info.b = Po.d(info.c);
				}
				else
				{
					info.e();
				}
			}
			// A raw-capable image is still rendered, as PNG, when its type satisfies Po.ma and the
			// metafile setting is not EmfOrWmf. With settings.b set, it is also rendered when
			// oo.B() differs from the size Ag.da derives from the renderer's point size,
			// settings.f and settings.c.
			if (!info.a)
			{
				if (Po.ma(info.b))
				{
					if (settings.a != HtmlMetafileFormat.EmfOrWmf)
					{
						info.a = true;
						info.b = Sj.Png;
					}
				}
				else if (settings.b)
				{
					byte[] imageBytes = (info.c != null) ? info.c : shape.ImageData.ImageBytes;
					Oo oo = Po.y(imageBytes, info.b);
					Size size = Ag.da(shapeRenderer.SizeInPoints, settings.f, settings.c, settings.c);
					if (oo.B() != size)
					{
						info.a = true;
					}
				}
			}
		}

		/// <summary>
		/// Only JPEG, PNG, EMF, WMF and GIF pass; any other type makes SaveShapeImage call
		/// info.e().
		/// </summary>
		private static bool IsSupportedImageType(Sj imageType)
		{
			switch (imageType)
			{
			case Sj.Jpeg:
			case Sj.Png:
			case Sj.Emf:
			case Sj.Wmf:
			case Sj.Gif:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Returns true at the first attribute that forces rendering: keys 256 to 258, a visible
		/// border under 4106 to 4109, a true value under one of six flag keys, a flip other than
		/// None, or any key outside IsUnhandledAttribute's list. Ignored keys are skipped, and an
		/// empty collection gives false.
		/// </summary>
		private static bool RequiresRendering(rca attributes)
		{
			for (int i = 0; i < attributes.Df1RIr(); i++)
			{
				int key = attributes.Df1RIG(i);
				if (HtmlShapeImageWriter.IsIgnoredAttribute(key))
				{
					continue;
				}
				object value = attributes.Df1RIE(i);
				if (key == 257 || key == 258 || key == 256 || key == 257)
				{
					return true;
				}
				// A hidden border or a false flag ends that attribute's check without reaching the
				// unhandled-key test.
				if (key == 4106 || key == 4107 || key == 4108 || key == 4109)
				{
					Border border = (Border)value;
					if (border.IsVisible)
					{
						return true;
					}
				}
				else if (key == 508 || key == 443 || key == 441 || key == 442 || key == 317 || key == 318)
				{
					if ((bool)value)
					{
						return true;
					}
				}
				else if (key == 4096)
				{
					FlipOrientation flip = (FlipOrientation)value;
					if (flip != FlipOrientation.None)
					{
						return true;
					}
				}
				else if (HtmlShapeImageWriter.IsUnhandledAttribute(key))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True for every key except the thirteen listed, which may remain on a shape saved from
		/// its raw bytes.
		/// </summary>
		private static bool IsUnhandledAttribute(int key)
		{
			return key != 4155 && key != 4102 && key != 4104 && key != 260 && key != 261 && key != 446 && key != 447 && key != 1988 && key != 1989 && key != 4122 && key != 1984 && key != 1985 && key != 1343;
		}

		/// <summary>
		/// Ignored keys never affect the decision; for example 100 falls in 64 to 127, and 4143 in
		/// 4140 to 4146.
		/// </summary>
		private static bool IsIgnoredAttribute(int key)
		{
			if ((key >= 64 && key <= 127) || key == 128 || key == 267 || key == 319 || key == 509 || key == 827 || key == 828 || key == 829 || key == 830 || key == 772)
			{
				return true;
			}
			if ((key >= 896 && key <= 914) || (key >= 919 && key <= 922) || (key >= 937 && key <= 945) || (key >= 949 && key <= 959))
			{
				return true;
			}
			if (key == 4157 || key == 897 || key == 4097 || key == 4098 || key == 4099 || key == 4103 || key == 4112 || key == 4113 || key == 4114 || key == 4115 || key == 4116 || key == 4117 || key == 4118 || key == 4119 || key == 4120 || key == 4124 || key == 4129 || key == 4130 || key == 4131 || key == 4132 || key == 4154 || key == 4155)
			{
				return true;
			}
			return key >= 4140 && key <= 4146;
		}

		private string SaveImage(ShapeBase shape, byte[] bytes, int offset, int count, Sj imageType, bool imageFlag, bool embed)
		{
			if (!embed)
			{
				return this.WriteImageFile(shape, bytes, offset, count, imageType, imageFlag);
			}
			return this.EmbedImage(shape, bytes, offset, count, imageType, imageFlag);
		}

		private string EmbedImage(ShapeBase shape, byte[] bytes, int offset, int count, Sj imageType, bool imageFlag)
		{
			// The image saver is still notified before inlining. The result is a fixed prefix, the
			// extension text Sf.h gives for the type, a fixed separator, then the Base64 of the
			// byte range.
			this.imageSaver.d(shape, imageType, imageFlag);
			StringBuilder builder = new StringBuilder(iEb.i(-612412016));
			builder.Append(Sf.h(imageType));
			builder.Append(iEb.i(-612421571));
			builder.Append(Convert.ToBase64String(bytes, offset, count));
			return builder.ToString();
		}

		private string WriteImageFile(ShapeBase shape, byte[] bytes, int offset, int count, Sj imageType, bool imageFlag)
		{
			// Names are looked up by a key built from the byte range, so a repeated key returns
			// the earlier name without saving again. With a package writer, its returned name
			// replaces the saver's, although the saver has still run.
			Ve key = new Ve(bytes, offset, count);
			string text = this.savedImageNames[key];
			if (text == null)
			{
				text = this.imageSaver.c(shape, bytes, offset, count, imageType, imageFlag);
				if (this.packageWriter != null)
				{
					string extension = Sf.h(imageType);
					text = this.packageWriter.h(extension);
				}
				this.savedImageNames.p(key, text);
			}
			return text;
		}

		private readonly xVa imageSaver;

		private readonly bool saveLinkedImages;

		private readonly HXa packageWriter;

		private readonly bool isMobi;

		/// <summary>
		/// Lives as long as the writer, so reuse spans every shape written through it.
		/// </summary>
		private readonly Xe<string> savedImageNames = new Xe<string>();
	}
}
