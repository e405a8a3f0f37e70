/*
 * Reads one list definition from the context's reader and returns it. A new list is seeded from
 * the document's multi-level list template. CheckListAttributes reads the element's own
 * attributes, ReadLevels then walks its child elements, and ApplyLevelIndents adjusts the level
 * paragraph formats. All three share the reader from context.YK(), so they must run in this order.
 * Each level element is sent by name to a numbered, bullet or picture-bullet reader, and numbered
 * levels get a format string built from per-level placeholder characters.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using ZenbeMex;

namespace ICSharpCode.SharpZipLib.Zip
{
	internal static class xC7
	{
		internal static xCk d(OCZ context, string elementName, bool flag)
		{
			lC7 list = new lC7();
			list.B(context.eK().Lists.N(SUa.MultiLevel));
			xC7.CheckListAttributes(context, elementName, list);
			xC7.ReadLevels(context, elementName, list);
			xC7.ApplyLevelIndents(context, list);
			// The list is handed to context.TK().m only after ApplyLevelIndents, so it is
			// registered with its finished levels and indents.
			context.TK().m(list, context.o(), flag);
			return list;
		}

		private static void ApplyLevelIndents(OCZ context, lC7 list)
		{
			// Runs after ReadLevels, so each K3() value is final. It covers indexes 0 to 8 of both
			// list.b() and ListLevels, and a level is changed only when its looked-up entry is an
			// hCY with a qCF whose EgiFI() is above zero.
			for (int i = 0; i < 9; i++)
			{
				hCY style;
				if ((style = (context.TK().u(list.b()[i], null, context.o()) as hCY)) != null)
				{
					qCF paragraphFormat;
					if ((paragraphFormat = style.b()) != null && paragraphFormat.EgiFI() > 0)
					{
						paragraphFormat.j(list.n().ListLevels[i].K3());
					}
				}
			}
		}

		private static void CheckListAttributes(OCZ context, string elementName, lC7 list)
		{
			bCZ reader = context.YK();
			reader.K();
			while (reader.I())
			{
				// An item that OCZ.L3 does not take and whose name matches one fixed name raises a
				// major formatting-loss warning naming the element. Unmatched items are passed
				// over silently.
				if (!OCZ.L3(reader, list) && reader.s() == YFP.O(-746091656))
				{
					context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, string.Format(YFP.O(-746556930), elementName));
				}
			}
			if (!MN.t(list.c()) && elementName == YFP.O(-746091684))
			{
				list.n(YFP.O(-745642776));
			}
		}

		private static void ReadLevels(OCZ context, string elementName, lC7 list)
		{
			bCZ reader = context.YK();
			reader.K();
			int levelCount = 0;
			// Level 0 starts at 1 before any child is read, so it keeps a start value even if no
			// level element sets one.
			list.n().ListLevels[0].StartAt = 1;
			while (reader.t(elementName))
			{
				if (xC7.IsLevelElement(reader.s()))
				{
					xC7.ReadLevel(context, list);
					levelCount++;
				}
				else
				{
					// Children that are not level elements are skipped through TUbiFb so the loop
					// can reach the next sibling.
					reader.TUbiFb();
				}
			}
			// Exactly one level element switches the list from the multi-level template to
			// SingleLevel. Zero or several leave it multi-level.
			if (levelCount == 1)
			{
				list.n().M().U(SUa.SingleLevel);
			}
		}

		private static bool IsLevelElement(string name)
		{
			return name == YFP.O(-746091704) || name == YFP.O(-746091742) || name == YFP.O(-746091776) || name == YFP.O(-746092314);
		}

		private static void ReadLevel(OCZ context, lC7 list)
		{
			bCZ reader = context.YK();
			// The attribute holds a 1-based level number, so a value of 3 gives index 2. The
			// second argument to O is the value used when the attribute is absent.
			int levelIndex = bu.q(reader.O(YFP.O(-746381528), YFP.O(-745844349))) - 1;
			reader.K();
			// Only indexes accepted by ListLevel.Z are read. The four names tested below are the
			// ones IsLevelElement accepts, so the throw is reached only when the element is none
			// of them.
			if (ZenbeMex.Lists.ListLevel.Z(levelIndex))
			{
				ZenbeMex.Lists.ListLevel listLevel = list.n().ListLevels[levelIndex];
				string name = reader.s();
				if (!(name == YFP.O(-746091704)))
				{
					if (!(name == YFP.O(-746091742)))
					{
						if (!(name == YFP.O(-746091776)))
						{
							if (!(name == YFP.O(-746092314)))
							{
								throw new InvalidOperationException(string.Format(YFP.O(-746092325), reader.s()));
							}
							xC7.ReadPictureBulletLevel(context, listLevel, list);
						}
						else
						{
							xC7.ReadBulletLevel(context, list, listLevel);
							xC7.ReadLevelChildren(context, list, listLevel, YFP.O(-746091776));
						}
					}
					else
					{
						xC7.ReadNumberedLevel(context, list, listLevel, YFP.O(-746091742));
						xC7.ReadLevelChildren(context, list, listLevel, YFP.O(-746091742));
					}
				}
				else
				{
					xC7.ReadNumberedLevel(context, list, listLevel, YFP.O(-746091704));
					xC7.ReadLevelChildren(context, list, listLevel, YFP.O(-746091704));
				}
				// Once the level is filled, the list's own paragraph format, if it has one, also
				// takes the level's K3() value.
				if (((hCY)list).b() != null)
				{
					((hCY)list).b().j(listLevel.K3());
				}
			}
		}

		private static void ReadLevelChildren(OCZ context, lC7 list, ZenbeMex.Lists.ListLevel listLevel, string elementName)
		{
			bCZ reader = context.YK();
			while (reader.t(elementName))
			{
				string name;
				if (!((name = reader.s()) == YFP.O(-746091853)))
				{
					if (!(name == YFP.O(-746559331)))
					{
						reader.TUbiFb();
					}
					else
					{
						// The format returned by xCZ.v is changed only when EgiFI() is above zero,
						// the same check ApplyLevelIndents uses.
						qCF paragraphFormat = xCZ.v(context, list);
						if (paragraphFormat.EgiFI() > 0)
						{
							paragraphFormat.j(listLevel.K3());
						}
					}
				}
				else
				{
					wC7.d(context, listLevel, list);
				}
			}
		}

		private static void ReadNumberedLevel(OCZ context, lC7 list, ZenbeMex.Lists.ListLevel listLevel, string elementName)
		{
			bCZ reader = context.YK();
			listLevel.NumberStyle = ZenbeMex.NumberStyle.None;
			string suffix = string.Empty;
			string prefix = string.Empty;
			int displayedLevels = 1;
			int startAt = 1;
			// Unless an attribute overrides them, the style stays None, there is one displayed
			// level, the start is 1, and the prefix and suffix are empty.
			while (reader.I())
			{
				string value = reader.r();
				string name;
				if ((name = reader.s()) != null)
				{
					// Names are first sorted by length and, for length 10, by the character at
					// index 4, so that only one full string comparison is made per name.
					switch (name.Length)
					{
					case 5:
						// This is the level-number attribute that ReadLevel already read, so it is
						// skipped here.
						if (name == YFP.O(-746381528))
						{
							continue;
						}
						break;
					case 10:
						switch (name[4])
						{
						case 'e':
							if (name == YFP.O(-746566193))
							{
								list.b()[listLevel.Q()] = CCk.C(value);
								continue;
							}
							break;
						case 'f':
							if (name == YFP.O(-746557242))
							{
								listLevel.NumberStyle = qCZ.t(value);
								continue;
							}
							break;
						case 's':
							if (name == YFP.O(-746092383))
							{
								suffix = value;
								continue;
							}
							break;
						case 'p':
							if (name == YFP.O(-746092398))
							{
								prefix = value;
								continue;
							}
							break;
						}
						break;
					case 11:
						if (name == YFP.O(-746091570))
						{
							startAt = reader.a();
							continue;
						}
						break;
					case 14:
						if (name == YFP.O(-746092413))
						{
							displayedLevels = reader.a();
							continue;
						}
						break;
					case 15:
						if (name == YFP.O(-746557257))
						{
							context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
							continue;
						}
						break;
					}
				}
				// Any name that is not handled, including a null name, is reported through Y3 with
				// the element name.
				context.Y3(elementName, reader.s());
			}
			listLevel.StartAt = startAt;
			// The format is built after the loop so that prefix, suffix and displayed-level count
			// can arrive in any attribute order.
			listLevel.NumberFormat = xC7.BuildNumberFormat(prefix, suffix, listLevel.Q(), displayedLevels, context);
		}

		private static void ReadBulletLevel(OCZ context, lC7 list, ZenbeMex.Lists.ListLevel listLevel)
		{
			bCZ reader = context.YK();
			listLevel.NumberStyle = ZenbeMex.NumberStyle.Bullet;
			string text = string.Empty;
			while (reader.I())
			{
				string name;
				// The level-number attribute is skipped here as well. The entry set through CCk.C
				// uses the same attribute name as in ReadNumberedLevel.
				if (!((name = reader.s()) == YFP.O(-746381528)))
				{
					if (!(name == YFP.O(-746566193)))
					{
						if (name == YFP.O(-746092424))
						{
							text = reader.r();
						}
						else
						{
							if (name == YFP.O(-746092398) || name == YFP.O(-746092383) || name == YFP.O(-746092438))
							{
								context.e3(ZenbeMex.WarningType.MajorFormattingLoss, false, YFP.O(-746092467));
							}
							else
							{
								context.Y3(YFP.O(-746091776), reader.s());
							}
						}
					}
					else
					{
						list.b()[listLevel.Q()] = CCk.C(reader.r());
					}
				}
			}
			// If no text attribute was read, the bullet format stays empty.
			listLevel.NumberFormat = text;
		}

		private static void ReadPictureBulletLevel(OCZ context, ZenbeMex.Lists.ListLevel listLevel, lC7 list)
		{
			bCZ reader = context.YK();
			listLevel.NumberStyle = ZenbeMex.NumberStyle.Bullet;
			ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.eK(), ZenbeMex.Drawing.ShapeType.Image);
			// The picture shape is built and filled by zCY.v before the reader loop starts, and it
			// is registered with the document lists through Lists.h.
			shape.V3(4097, ZenbeMex.Drawing.WrapType.Inline);
			zCY.v(context, shape, YFP.O(-746092314));
			// Picture bullets get a fixed one-character format instead of text read from the
			// element.
			listLevel.NumberFormat = new string('\uf0b7', 1);
			listLevel.x(context.eK().Lists.h(shape));
			while (reader.t(YFP.O(-746092314)))
			{
				string name;
				if (!((name = reader.s()) == YFP.O(-746091853)))
				{
					if (!(name == YFP.O(-746564195)))
					{
						reader.TUbiFb();
					}
					else
					{
						// Unlike the other warnings in this reader, this one passes true as its
						// second argument.
						context.e3(ZenbeMex.WarningType.MajorFormattingLoss, true, YFP.O(-746092504));
					}
				}
				else
				{
					wC7.d(context, listLevel, list);
				}
			}
		}

		private static string BuildNumberFormat(string prefix, string suffix, int levelIndex, int displayedLevels, OCZ context)
		{
			string text = string.Empty;
			text += prefix;
			// Emits one placeholder character per displayed level, ending at this level:
			// levelIndex 3 with displayedLevels 2 gives chars 2 and 3 joined by the separator. If
			// displayedLevels exceeds levelIndex + 1, the loop starts at zero.
			for (int i = Math.Max(0, levelIndex + 1 - displayedLevels); i <= levelIndex; i++)
			{
				// Each placeholder is the character whose code equals the level index (0 to 8),
				// not a printable digit. For example, prefix "(" and suffix ")" at index 0 give
				// "(", char 0, ")".
				text += ((char)i).ToString();
				if (i != levelIndex)
				{
					text += YFP.O(-745830588);
				}
			}
			text += suffix;
			// Formats longer than 31 characters are cut to 31 with a minor-loss warning. This can
			// happen with long prefixes or suffixes.
			if (text.Length > 31)
			{
				context.N3(ZenbeMex.WarningType.MinorFormattingLoss, YFP.O(-746092534));
				text = text.Remove(31);
			}
			return text;
		}
	}
}
