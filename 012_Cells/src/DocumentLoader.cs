/*
 * Parses markup text or bytes into a tree of ElementNode6 nodes held by a ViewState5. The three
 * public loaders all feed Load, which first cuts text input down to a marked section. It then
 * walks TokenReader tokens with a stack whose top is the current parent: start tags become
 * children and are pushed unless empty, end tags pop, and text-like tokens become leaf children.
 * Errors stop the load, but only strict mode rethrows them; otherwise the partial tree is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using Aspose.Cells.GridDesktop;

#region DocumentLoader

internal sealed class DocumentLoader
{
	/// <summary>
	/// Splits source on any of four separators, then splits each piece on a fifth. Pieces with
	/// fewer than two parts are skipped, and parts past the second are ignored. A repeated key
	/// replaces the earlier value, so the last occurrence wins, even over attributes already in the
	/// table.
	/// </summary>
	public static void ParseKeyValues(Hashtable table, string source)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		string[] array = GeometryUtil.SplitByAny(source, new string[]
		{
			StringPool.Lookup(-187745842),
			StringPool.Lookup(-187706211),
			StringPool.Lookup(-187721542),
			StringPool.Lookup(-187870233)
		});
		foreach (string text3 in array)
		{
			string[] array2 = GeometryUtil.SplitByAny(text3, new string[]
			{
				StringPool.Lookup(-187745934)
			});
			if (array2.Length >= 2)
			{
				text = array2[0].Trim();
				text2 = array2[1].Trim();
				if (table.ContainsKey(text))
				{
					table.Remove(text);
				}
				table.Add(text, text2);
			}
		}
	}

	public static ViewState5 LoadFromText(string text, bool isFragment)
	{
		return Load(text, isFragment, null, false);
	}

	public static ViewState5 LoadFromBytes(byte[] data)
	{
		string text = string.Empty;
		bool flag = false;
		byte[] array = data;
		return Load(text, flag, array, false);
	}

	public static ViewState5 LoadFromBytesChecked(byte[] data, bool strict)
	{
		string text = string.Empty;
		bool flag = false;
		byte[] array = data;
		bool flag2 = strict;
		return Load(text, flag, array, flag2);
	}

	private static ViewState5 Load(string text, bool isFragment, byte[] data, bool strict)
	{
		Stack stack = new Stack();
		Hashtable hashtable = default(Hashtable);
		string style = default(string);
		TokenReader reader = null;
		if (data == null)
		{
			if (!isFragment)
			{
				text = text.Replace(StringPool.Lookup(-187830173), StringPool.Lookup(-188260437));
				// Keeps the text from the first start marker to six characters past the first end
				// marker. This runs outside the try block, so an exception here escapes even when
				// strict is false.
				text = text.Substring(text.IndexOf(StringPool.Lookup(-188260421)), text.IndexOf(StringPool.Lookup(-188260468)) - text.IndexOf(StringPool.Lookup(-188260421)) + 6);
			}
			reader = new TokenReader(text, isFragment);
		}
		else
		{
			reader = new TokenReader(new MemoryStream(data));
		}
		ViewState5 viewState = new ViewState5();
		ViewState5 result;
		try
		{
			ElementNode6 node;
			// The root stays at the bottom of the stack, so every top-level node becomes its
			// child.
			ElementNode6 root = new ElementNode6(StringPool.Lookup(-187836442), new Hashtable(), null);
			viewState.SetHost(root);
			stack.Push(root);
			while (reader.ajhq())
			{
				// Each token gets a fresh table, so every node owns its own attributes.
				hashtable = new Hashtable();
				if (reader.ajif())
				{
					style = string.Empty;
					for (int i = 0; i < reader.ajhk; i++)
					{
						reader.ajie();
						// An attribute with this name is stored under the key that the earlier
						// Replace call substituted away.
						if (reader.ajih() == StringPool.Lookup(-188260437))
						{
							hashtable.Add(StringPool.Lookup(-187830173), reader.ajiq());
						}
						else if (reader.ajih() == StringPool.Lookup(-187747897))
						{
							style = reader.ajiq();
							hashtable.Add(reader.ajih(), style);
						}
						else
						{
							// Hashtable.Add throws on a duplicate attribute name, and the catch
							// below then ends the load.
							hashtable.Add(reader.ajih(), reader.ajiq());
						}
					}
					// Style pairs are merged after the loop, so they override attributes with the
					// same name.
					if (!string.IsNullOrEmpty(style))
					{
						ParseKeyValues(hashtable, style);
					}
					reader.ajid();
				}
				if (reader.ajik() == (NodeKind2)3 || reader.ajik() == (NodeKind2)0 || reader.ajik() == (NodeKind2)8)
				{
					// Children are keyed by the parent's current child count, so keys run 0, 1, 2
					// in arrival order.
					node = new ElementNode6(StringPool.Lookup(-188049379), hashtable, (ElementNode6)stack.Peek(), ((ElementNode6)stack.Peek()).GetChildren().Count);
					node.SetText(reader.ajiq());
					if (reader.ajih() == null || (reader.ajih() != null && !reader.ajih().Equals(StringPool.Lookup(-187848864))))
					{
						if (((ElementNode6)stack.Peek()) != null)
						{
							((ElementNode6)stack.Peek()).GetChildren().Add(((ElementNode6)stack.Peek()).GetChildren().Count, node);
						}
					}
				}
				switch (reader.ajik())
				{
					case (NodeKind2)1:
						{
							if (reader.ajih() == StringPool.Lookup(-187826442))
							{
								node = new PathedShape(reader.ajii(), reader.ajih(), hashtable, ((ElementNode6)stack.Peek()));
							}
							else
							{
								node = new ElementNode6(reader.ajii(), reader.ajih(), hashtable, ((ElementNode6)stack.Peek()), ((ElementNode6)stack.Peek()).GetChildren().Count);
							}
							// For this tag, the scan stops at the first attribute whose value
							// matches either pooled string. That value is then used as a key, and
							// in strict mode any result but the expected one throws. Each such tag
							// raises the page index by one.
							if (node.GetTag().ToLower() == StringPool.Lookup(-187848864))
							{
								foreach (object obj in node.GetAttributes().Keys)
								{
									string text3 = (string)node.GetAttributes()[obj];
									if (text3 == StringPool.Lookup(-187696177) || text3 == StringPool.Lookup(-188260461))
									{
										string text4 = node.GetAttributes()[text3].ToString();
										if (text4 != StringPool.Lookup(-187826283) && strict)
										{
											throw new Exception(string.Format(StringPool.Lookup(-188260765), text3, text4));
										}
										break;
									}
								}
								viewState.SetPageIndex(viewState.GetPageIndex() + 1);
							}
							((ElementNode6)stack.Peek()).GetChildren().Add(((ElementNode6)stack.Peek()).GetChildren().Count, node);
							// Only non-empty elements are pushed, so later tokens nest under them
							// until an end token pops.
							if (!reader.ajig())
							{
								stack.Push(node);
							}
							break;
						}
					case (NodeKind2)4:
						{
							// An end token pops only when the reader reports null for either name.
							if (reader.ajih() == null || reader.ajii() == null)
							{
								stack.Pop();
							}
							break;
						}
				}
			}
			result = viewState;
		}
		catch (Exception)
		{
			// A non-strict load returns whatever tree was built before the failure.
			if (strict)
			{
				throw;
			}
			result = viewState;
		}
		return result;
	}
}
#endregion
