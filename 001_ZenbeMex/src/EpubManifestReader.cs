/*
 * Reads a package description from a BoolParser entirely inside the constructor, in a single
 * forward pass over three kinds of child sections. It collects a map from item keys to paths, an
 * ordered list of spine references, and metadata strings. It also records a lowercased property
 * for each lowercased path. Namespace mismatches throw InvalidOperationException with the source
 * name e in the message. At the end, spine references are resolved through the key map into paths,
 * and references without a matching key are dropped. The getters then expose the results.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class EpubManifestReader
{
	private List<string> spineItems;

	private string title;

	private string creator;

	private string language;

	private string identifier;

	private string publisher;

	private string rights;

	/// <summary>
	/// Keys are lowercased paths. The first item seen for a path wins, and its value is null when
	/// the item had no third attribute.
	/// </summary>
	private readonly Dictionary<string, string> itemProperties = new Dictionary<string, string>();

	internal EpubManifestReader(BoolParser d, string e, string x, IWarningCallback y)
	{
		CheckNamespace(d, e, StringTable.Get(1247621638));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		List<string> list = new List<string>();
		while (d.ReadChild(StringTable.Get(1247107179)))
		{
			string text = d.LocalName();
			if (text == StringTable.Get(1247621595))
			{
				CheckNamespace(d, e, StringTable.Get(1247621638));
				while (d.ReadChild(StringTable.Get(1247621595)))
				{
					// Children with a different name or namespace are skipped silently rather than
					// rejected.
					if (!(d.LocalName() == StringTable.Get(1247183669)) || !(d.NamespaceUri() == StringTable.Get(1247621638)))
					{
						continue;
					}
					string text2 = null;
					string text3 = null;
					string text4 = null;
					while (d.MoveToNextAttribute())
					{
						// Attributes must carry no namespace, or CheckNamespace throws.
						CheckNamespace(d, e, string.Empty);
						string text5 = d.LocalName();
						if (text5 == StringTable.Get(1247103682))
						{
							text2 = d.Value();
						}
						else if (text5 == StringTable.Get(1247139446))
						{
							text3 = d.Value();
						}
						else if (text5 == StringTable.Get(1247621553))
						{
							text4 = d.Value();
						}
					}
					// Every item needs both text3 (its key) and text2 (its path), or reading stops
					// with an exception.
					if (!StringHelper.HasText(text3) || !StringHelper.HasText(text2))
					{
						throw new InvalidOperationException(StringTable.Get(1247621536));
					}
					// A repeated key raises a DataLoss warning and keeps the first entry's path.
					if (dictionary.ContainsKey(text3))
					{
						string text6 = string.Format(StringTable.Get(1247621509), e, text3);
						Warn(WarningType.DataLoss, text6, y);
						continue;
					}
					// When a base path x is given, the path is combined with it and then
					// URL-decoded, so the stored value is the decoded combined path.
					string text7 = (StringHelper.HasText(x) ? PathCombiner.Combine(x, text2) : text2);
					text7 = UrlHelper.Decode(text7);
					dictionary.Add(text3, text7);
					string key = text7.ToLowerInvariant();
					if (!itemProperties.ContainsKey(key))
					{
						itemProperties.Add(key, (text4 == null) ? null : text4.ToLowerInvariant());
					}
				}
			}
			else if (text == StringTable.Get(1247621588))
			{
				CheckNamespace(d, e, StringTable.Get(1247621638));
				// uniqueSet keeps each reference once, in the order of its first occurrence.
				UniqueSet<string> uniqueSet = new UniqueSet<string>();
				while (d.ReadChild(StringTable.Get(1247621588)))
				{
					string text8 = null;
					if (d.LocalName() == StringTable.Get(1247621433))
					{
						CheckNamespace(d, e, StringTable.Get(1247621638));
						while (d.MoveToNextAttribute())
						{
							CheckNamespace(d, e, string.Empty);
							if (d.LocalName() == StringTable.Get(1247621419))
							{
								text8 = d.Value();
								// Only the first matching attribute is taken.
								break;
							}
						}
					}
					if (StringHelper.HasText(text8) && !uniqueSet.Contains(text8))
					{
						list.Add(text8);
						uniqueSet.Add(text8);
					}
				}
			}
			else if (text == StringTable.Get(1247621568))
			{
				CheckNamespace(d, e, StringTable.Get(1247621638));
				while (d.ReadChild(StringTable.Get(1247621568)))
				{
					// Metadata children outside one specific namespace are ignored.
					if (d.NamespaceUri() != StringTable.Get(1247107716))
					{
						continue;
					}
					string content = d.ReadContent();
					text = d.LocalName();
					if (text == null)
					{
						continue;
					}
					// Switching on the name length, and sometimes its first character, narrows the
					// candidates before the full string comparison. Creator and Language
					// accumulate values through Append, while the other fields keep the last value
					// read.
					switch (text.Length)
					{
					case 5:
						if (text == StringTable.Get(1247037779))
						{
							Title(content);
						}
						break;
					case 4:
						if (text == StringTable.Get(1246925201))
						{
							Rights(content);
						}
						break;
					case 9:
						if (text == StringTable.Get(1247621397))
						{
							Publisher(content);
						}
						break;
					case 7:
						if (text[0] == 'c' && text == StringTable.Get(1246936208))
						{
							Creator(Append(Creator(), content));
						}
						else if (text[0] == 's' && text == StringTable.Get(1246936230))
						{
							Language(Append(Language(), content));
						}
						break;
					case 11:
						if (text[0] == 'c' && text == StringTable.Get(1247621415))
						{
							Creator(Append(Creator(), content));
						}
						else if (text[0] == 'd' && text == StringTable.Get(1247179057))
						{
							Identifier(content);
						}
						break;
					}
				}
			}
		}
		// Spine references resolve to paths here, after the whole input is read, so items listed
		// after the spine are still found.
		SpineItems(new List<string>(list.Count));
		foreach (string item in list)
		{
			if (dictionary.TryGetValue(item, out string value))
			{
				SpineItems().Add(value);
			}
		}
	}

	internal bool IsNavigationItem(string d)
	{
		return HasProperty(d, StringTable.Get(1247621381));
	}

	internal bool IsCoverItem(string d)
	{
		return HasProperty(d, StringTable.Get(1247036448));
	}

	internal List<string> SpineItems()
	{
		return spineItems;
	}

	private void SpineItems(List<string> d)
	{
		spineItems = d;
	}

	internal string Title()
	{
		return title;
	}

	private void Title(string d)
	{
		title = d;
	}

	internal string Creator()
	{
		return creator;
	}

	private void Creator(string d)
	{
		creator = d;
	}

	internal string Language()
	{
		return language;
	}

	private void Language(string d)
	{
		language = d;
	}

	internal string Identifier()
	{
		return identifier;
	}

	private void Identifier(string d)
	{
		identifier = d;
	}

	internal string Publisher()
	{
		return publisher;
	}

	private void Publisher(string d)
	{
		publisher = d;
	}

	internal string Rights()
	{
		return rights;
	}

	private void Rights(string d)
	{
		rights = d;
	}

	private bool HasProperty(string d, string e)
	{
		// The lookup uses d exactly as given, while keys are stored lowercased, so a mixed-case
		// path finds no entry.
		return itemProperties.TryGetValue(d, out string value) && value == e;
	}

	private static void CheckNamespace(BoolParser d, string e, string x)
	{
		if (d.NamespaceUri() != x)
		{
			throw new InvalidOperationException(string.Format(StringTable.Get(1247621345), e));
		}
	}

	/// <summary>
	/// The parts are joined with the table separator only when the existing value has text.
	/// Otherwise the new value replaces a null or empty one.
	/// </summary>
	private static string Append(string d, string e)
	{
		if (StringHelper.HasText(d))
		{
			return d + StringTable.Get(1247083913) + e;
		}
		return e;
	}

	private static void Warn(WarningType d, string e, IWarningCallback x)
	{
		// A null callback means warnings are dropped without notice.
		if (x != null)
		{
			x.Warning(new WarningInfo(d, WarningSource.Epub, e));
		}
	}
}
