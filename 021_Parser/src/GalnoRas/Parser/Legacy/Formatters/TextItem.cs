/*
 * Node of a singly linked chain of text runs, each with its own options and optional hyperlink.
 * AddText grows the chain only from its last node. Callers keep appending to whatever AddText
 * returns, which is either this node or a newly linked one.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TextItem
    {
		private readonly TextItemOptions _options;

		private readonly string _hyperlink;

		private string _text;

		private TextItem _nextItem;

		public string Text
		{
			get
			{
				return this._text;
			}
		}

		public string Hyperlink
		{
			get
			{
				return this._hyperlink;
			}
		}

		/// <summary>
		/// Only a non-empty hyperlink marks the item as a link.
		/// </summary>
		public bool IsHyperlink
		{
			get
			{
				return !string.IsNullOrEmpty(Hyperlink);
			}
		}

		public TextItem NextItem
		{
			get
			{
				return this._nextItem;
			}
		}

		public bool IsLast
		{
			get
			{
				return this.NextItem == null;
			}
		}

		public TextItemOptions Options
		{
			get
			{
				return this._options;
			}
		}

		public TextItem(string text, string hyperlink, TextItemOptions options)
        {
            this._text = text;
            this._hyperlink = hyperlink;
            this._options = options;
		}

		public TextItem AddText(string itemText)
		{
			return this.AddText(itemText, null, TextItemOptions.Empty);
		}

		public TextItem AddText(string itemText, string itemHyperlink)
		{
			return this.AddText(itemText, itemHyperlink, TextItemOptions.Empty);
		}

		public TextItem AddText(string itemText, TextItemOptions itemOptions)
		{
			return this.AddText(itemText, null, itemOptions);
		}

		public TextItem AddText(string itemText, string itemHyperlink, TextItemOptions itemOptions)
		{
			// Throws on any node but the last, since linking a new node here would replace the
			// existing next node.
			if (!this.IsLast)
			{
				throw new InvalidOperationException();
			}

			// Example: with equal options and both links null, "a" plus "b" becomes "ab" on this
			// node, which is returned. A different link instead links and returns a new node
			// holding the text.
			if (this.Options == itemOptions && this.Hyperlink == itemHyperlink)
			{
				this._text += itemText;
				return this;
			}

			this._nextItem = new TextItem(itemText, itemHyperlink, itemOptions);
			return this._nextItem;
		}
    }
    #pragma warning restore 1591
}
