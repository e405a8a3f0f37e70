/*
 * Static helpers that turn row, cell, page-setup and shading data into border, shading and
 * rectangle values for a renderer. DrawRowBorders works out a row's rectangle and hands four
 * converted borders to the renderer. RenderCells walks a chain of cells and stacks each one below
 * the previous. GetRowBorder and CreateLineBorder both go through ConvertBorder, which, for row
 * and cell owners, redraws inset and outset styles as single lines with bevel colours.
 * GetPageBorders decides whether the section gets a page border and places its rectangle. The
 * class keeps no mutable state; its two bevel colours are read-only.
 */
using System;
using System.Drawing;

namespace com.aspose.threed.@private.lib
{
	internal sealed class BorderRenderHelper
	{
		public BorderRenderHelper()
		{
		}
		/// <summary>
		/// Fixed bevel colours: GetBevelDarkColor falls back to the dark one, and
		/// GetBevelLightColor falls back to the light one.
		/// </summary>
		private static readonly ue DarkBevelColor = new ue(160, 160, 160);
		private static readonly ue LightBevelColor = new ue(240, 240, 240);

		internal static void DrawRowBorders(HUQ row, float left, float top, nd renderer)
		{
			// If p() is false, nothing is drawn.
			if (!row.SUZiFK().p())
			{
				return;
			}

			SUq rowBorders = row.SUZiFK().z().w();

			float height = Ru.C3(row.GUZiFl());
			ZenbeMex.Border bottomBorder = ZenbeMex.Border.M;
			// The bottom border is fetched only when P() holds, and its L() is subtracted so the
			// rectangle's height leaves that border out; otherwise the bottom stays Border.M.
			if (row.P())
			{
				bottomBorder = BorderRenderHelper.GetRowBorder(rowBorders, ZenbeMex.BorderType.Bottom);
				height -= bottomBorder.L();
			}

			ZenbeMex.Border topBorder = ZenbeMex.Border.M;
			// The top border is used only when R() is true and C() is false.
			if (row.R() && !row.C())
			{
				topBorder = BorderRenderHelper.GetRowBorder(rowBorders, ZenbeMex.BorderType.Top);
			}

			iUZ horizontalExtent = aUQ.w(row);
			RectangleF rowBounds = new RectangleF(left + horizontalExtent.B(), top, horizontalExtent.m(), height);

			ZenbeMex.Border leftBorder = BorderRenderHelper.GetRowBorder(rowBorders, ZenbeMex.BorderType.Left);

			ZenbeMex.Border rightBorder = BorderRenderHelper.GetRowBorder(rowBorders, ZenbeMex.BorderType.Right);

			renderer.N(rowBounds, leftBorder, rightBorder, topBorder, bottomBorder);
		}

		internal static void RenderCells(vU5 firstCell, nd renderer, float cellOffset)
		{
			float cellBottom = cellOffset;

			// The loop follows BU5.Y links until null or until a cell whose e() is true; that cell
			// is still rendered before the break.
			for (vU5 cell = firstCell; cell != null; cell = BU5.Y(cell))
			{
				RectangleF cellBounds = JUZ.I(cell);
				// Each cell is shifted down by the bottom of the previous shifted cell, starting
				// at cellOffset: with offset 10, a cell at Y 0, height 20 spans 10..30, and the
				// next cell at Y 0 starts at 30.
				cellBounds = new RectangleF(cellBounds.X, cellBounds.Y + cellBottom, cellBounds.Width, cellBounds.Height);
				cellBottom = cellBounds.Bottom;

				hC.f(renderer, cell, cellBounds);
				renderer.O();

				if (cell.e())
				{
					break;
				}
			}
		}

		internal static Rectangle GetLineBounds(GUZ node, int y, int height)
		{
			GUZ basedNode = node.GUZiFa(jUQ.Page | jUQ.TextBox);

			// In the text-box case, X is the negated offset of the node within the text box, and
			// the width is the larger of the two GUZiFz values; otherwise the width comes from the
			// page setup's J().
			if (basedNode.GUZiFu() == jUQ.TextBox)
			{
				Point offset = GUZ.m3(node, Point.Empty, jUQ.TextBox, false, false);
				RUQ ownerTextBox = (RUQ)(object)basedNode;
				return new Rectangle(-offset.X, y, Math.Max(node.GUZiFz(), ownerTextBox.GUZiFz()), height);
			}
			else
			{
				nUQ view = ((IUQ)(object)basedNode).IU5iFn();

				int paperWidth = view.F().J();

				Point offset = GUZ.m3(node, Point.Empty, jUQ.Page, false, false);
				return new Rectangle(-offset.X, y, paperWidth, height);
			}
		}

		internal static bUo GetPageBorders(IUQ section)
		{
			nUQ view = section.IU5iFn();

			oUq pageSetup = view.F();
			// The border applies to all pages, to the first page only when this section is the
			// view's u(), or to other pages only when it is not; otherwise null is returned.
			if ((pageSetup.eK() == ZenbeMex.PageBorderAppliesTo.AllPages) || ((pageSetup.eK() == ZenbeMex.PageBorderAppliesTo.FirstPage) && ((object)view.u() == (object)section)) || ((pageSetup.eK() == ZenbeMex.PageBorderAppliesTo.OtherPages) && ((object)view.u() != (object)section)))
			{
				bUo borders = new bUo(AUZ.c(pageSetup, new []{ ZenbeMex.BorderType.Left, ZenbeMex.BorderType.Top, ZenbeMex.BorderType.Right, ZenbeMex.BorderType.Bottom }));
				if (borders.g())
				{
					borders.e(pageSetup.q3());

					// Measured from text: the section's content edges are pushed outward by each
					// border's Q(). Otherwise each edge is measured inward from the page edge by
					// r().
					if (pageSetup.uK() == ZenbeMex.PageBorderDistanceFrom.Text)
					{
						float left = Ru.C3(section.d - pageSetup.YK()[ZenbeMex.BorderType.Left].Q());

						float right = Ru.C3(((ZUZ)section).j() + pageSetup.YK()[ZenbeMex.BorderType.Right].Q());

						int topY = section.H();

						if (section.S(section.i()))
						{
							// The top edge is taken from the header i(), chosen by the u3() and
							// h3() flags.
							topY = ((SUZ)view).N().u3() ? section.i().GUZiFw() : ((section.i().Y() && ((SUZ)section).N().h3()) ? (section.i().R()) : (Math.Max(section.H(), section.i().R())));
						}

						float top = Ru.C3(topY - pageSetup.YK()[ZenbeMex.BorderType.Top].Q());

						int bottomY = section.w();
						if (section.f() != null)
						{
							// The bottom edge is taken from the footer f(), chosen by the g3(),
							// h3() and N() flags.
							bottomY = ((SUZ)view).N().g3() ? Math.Max(section.w(), section.f().R()) : ((section.f().Y() && ((SUZ)section).N().h3()) ? (section.f().GUZiFw()) : ((section.f().N()) ? (section.w()) : (Math.Min(section.w(), section.f().GUZiFw()))));
						}

						float bottom = Ru.C3(bottomY + pageSetup.YK()[ZenbeMex.BorderType.Bottom].Q());
						borders.O(new RectangleF(left, top, right - left, bottom - top));
					}
					else
					{
						float left = pageSetup.YK()[ZenbeMex.BorderType.Left].r();

						// If the converted page width is 612 and the right r() is 24, then right
						// is 588.
						float right = Ru.C3(pageSetup.J()) - pageSetup.YK()[ZenbeMex.BorderType.Right].r();

						float top = pageSetup.YK()[ZenbeMex.BorderType.Top].r();

						float bottom = Ru.C3(pageSetup.G()) - pageSetup.YK()[ZenbeMex.BorderType.Bottom].r();
						borders.O(new RectangleF(left, top, right - left, bottom - top));
					}

					return borders;
				}
			}

			return null;
		}

		internal static ZenbeMex.Shading CreateShading(JUq source)
		{
			ZenbeMex.Shading shading = new ZenbeMex.Shading();

			// A null source yields a default Shading.
			if (source != null)
			{
				shading.X(source.O());
				shading.U(source.u());
				shading.Texture = source.b();
			}

			return shading;
		}

		internal static ZenbeMex.Border CreateLineBorder(kUq source)
		{
			return BorderRenderHelper.ConvertBorder(source, ZenbeMex.BorderType.None, jUQ.Line);
		}

		internal static ZenbeMex.Border GetRowBorder(SUq borders, ZenbeMex.BorderType borderType)
		{
			return BorderRenderHelper.ConvertBorder(borders[borderType], borderType, jUQ.Row);
		}

		internal static ZenbeMex.Border ConvertBorder(kUq source, ZenbeMex.BorderType borderType, jUQ ownerType)
		{
			ZenbeMex.Border border = new ZenbeMex.Border();
			if (source != null)
			{
				border.Q(source.e());
				border.DistanceFromText = source.r();
				border.a(source.T());
				border.Shadow = source.M();
				border.I(source.y());

				if (source.y() != ZenbeMex.LineStyle.None)
				{
					border.LineWidth = source.A();
				}

				// Only cell and row owners get the bevel rewrite; line borders keep their style.
				if ((ownerType == jUQ.Cell) || (ownerType == jUQ.Row))
				{
					ZenbeMex.LineStyle lineStyle = source.y();
					switch (lineStyle)
					{
						case ZenbeMex.LineStyle.Inset:
						case ZenbeMex.LineStyle.Outset:
						{
							border.LineStyle = ZenbeMex.LineStyle.Single;
							ue topColor = BorderRenderHelper.GetBevelDarkColor(source);
							ue bottomColor = BorderRenderHelper.GetBevelLightColor(source.e());

							// The colours are swapped when exactly one of "owner is Cell" and
							// "style is Outset" is true, that is for Row+Outset and Cell+Inset.
							if ((ownerType == jUQ.Cell) != (source.y() == ZenbeMex.LineStyle.Outset))
							{
								ue temp = topColor;
								topColor = bottomColor;
								bottomColor = temp;
							}

							ZenbeMex.Border copy = border;
							// Right and bottom get bottomColor, left and top get topColor, and any
							// other type keeps f().
							copy.Q(borderType == ZenbeMex.BorderType.Right ? bottomColor : (borderType == ZenbeMex.BorderType.Bottom ? bottomColor : (borderType == ZenbeMex.BorderType.Left ? topColor : (borderType == ZenbeMex.BorderType.Top ? topColor : copy.f()))));
							break;
						}
					}
				}
			}

			return border;
		}

		private static ue GetBevelDarkColor(kUq source)
		{
			return (!source.Y() || !source.e().cr()) ? BorderRenderHelper.Darken(source.e()) : BorderRenderHelper.DarkBevelColor;
		}

		private static ue Darken(ue color)
		{
			// Each component is halved by integer division and alpha is forced to 255: 200,100,51
			// becomes 100,50,25.
			return new ue(0xff, color.JK() / 2, color.GK() / 2, color.ZK() / 2);
		}

		private static ue GetBevelLightColor(ue color)
		{
			return color.vr() ? BorderRenderHelper.LightBevelColor : color;
		}

		internal static iUZ GetRowTopPadding(bUi paragraph, float x, float rightOverflow)
		{
			rUq row = paragraph.GUZiFn3();

			float topPadding = Ru.C3(row.s());

			if (topPadding > 0)
			{
				if ((object)paragraph != (object)row.p3())
				{
					// A paragraph other than the row's p3() gets a token padding of 0.001 instead
					// of the full value.
					topPadding = 0.001f;
				}

				float left = x;
				if (row.ZUZiFN())
				{
					// When ZUZiFN() holds, left moves by rightOverflow minus the padding.
					left += rightOverflow - topPadding;
				}

				return new iUZ(left, topPadding);
			}
			else
			{
				// Zero or negative padding returns iUZ.c.
				return iUZ.c;
			}
		}
	}

}
