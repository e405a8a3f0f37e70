/// <summary>
/// Renders an element's children into a canvas obtained from the context and returns the result as
/// a vector Ai image built from PNG bytes. Each child passes through J6a.c, and context.A() runs
/// only after all of them. Fv then computes a rectangle from the canvas, whose size sets the saved
/// area. Position and size values read from the element decide where the image is placed.
/// </summary>
internal static class Q6a
{
	internal static Qh a(S6a context, E6a element)
	{

		Vt canvas = context.z(false);





		foreach (E6a child in element.S())
		{
			J6a.c(context, child);
		}
		context.A();

		{
			Fv boundsCalculator = new Fv();




			{
				{
					{
						{
							// Only bounds.Size is used below, so the PNG and sourceRect both start
							// at the origin and any offset in bounds is dropped.
							System.Drawing.RectangleF bounds = boundsCalculator.l(canvas);
							{
								byte[] arrayOfByte;
								using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
								{
									wTa.e(canvas, bounds.Size, stream, new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png), context.P());
									arrayOfByte = stream.ToArray();
								}



								{
									System.Drawing.RectangleF sourceRect = new System.Drawing.RectangleF(System.Drawing.PointF.Empty, bounds.Size);

									float left = Y6a.g(context, element, iEb.i(-612978637), 0f);
									float top = Y6a.g(context, element, iEb.i(-612983706), 0f);

									float width = (float)Y6a.e(context, element, iEb.i(-612939506), 0.0);
									float height = (float)Y6a.e(context, element, iEb.i(-612939402), 0.0);

									{
										// Ag.e is applied to width and height only here; the check
										// below uses the raw values.
										System.Drawing.RectangleF targetRect = new System.Drawing.RectangleF(left, top, (float)Ag.e(width), (float)Ag.e(height));

										Ai image = new Ai(arrayOfByte, cEb.Vector);

										// The transform is applied only when both sizes are
										// positive; with the 0.0 defaults, or width 100 and height
										// 0, the image is returned untransformed.
										if (width > 0f && height > 0f)
										{
											image.d(ri.D(sourceRect, targetRect));
										}
										return image;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
