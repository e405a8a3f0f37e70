/*
 * Tracks comment paragraphs by integer id while a document is read, then links the resulting
 * Comment nodes. Register and SetRange record extension data and parent links per id. AllocateId
 * hands out paragraph ids, replacing a repeat with a freshly generated one. Attach keeps a
 * paragraph only when its id is already in one of those tables. ApplyParentLinks and
 * ApplyDoneStates look paragraphs up by id and read their enclosing Comment, so they belong after
 * attaching.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class CommentRegistry
{
	internal CommentRegistry()
	{
		this.durableIds = new UniqueSet<int>();
		this.paraIds = new UniqueSet<int>();
		this.parentLinks = new IndexedList<PointOffset>();
		this.extensions = new Dictionary<int, nxp>();
		this.paragraphs = new IndexedList<Paragraph>();
	}

	internal void ApplyParentLinks()
	{
		// For each link, the Comment holding the keyed paragraph takes Done from isPositive and
		// ParentId from the Comment holding the paragraph at link.Index. Links to paragraphs that
		// were never attached are skipped.
		IndexedList<PointOffset>.abp enumerator = this.GetParentLinks().abef();
		while (enumerator.abew())
		{
			int key = enumerator.abfa();
			PointOffset link = enumerator.abfb();
			Paragraph paragraph = this.GetParagraphs()[key];
			if (paragraph != null)
			{
				Comment comment = (Comment)paragraph.GetAncestor(NodeType.Comment);
				comment.Done = link.isPositive;
				Paragraph paragraph2 = this.GetParagraphs()[link.Index];
				if (paragraph2 != null)
				{
					Comment comment2 = (Comment)paragraph2.GetAncestor(NodeType.Comment);
					comment.ParentId = comment2.Id;
				}
			}
		}
	}

	internal void ApplyDoneStates()
	{
		foreach (KeyValuePair<int, nxp> keyValuePair in this.GetExtensions())
		{
			int key = keyValuePair.Key;
			nxp value = keyValuePair.Value;
			Paragraph paragraph = this.GetParagraphs()[key];
			if (paragraph != null)
			{
				Comment comment = (Comment)paragraph.GetAncestor(NodeType.Comment);
				comment.fcmj(value.dbnu());
				comment.fcmd(value.dbnv());
				comment.fcmd(value.dbnx());
				comment.fcmd(value.dbnw());
			}
		}
	}

	internal nxp FindByParaId(int d)
	{
		// Linear scan that returns the first extension whose dbnu equals d, or null.
		foreach (nxp nxp in this.GetExtensions().Values)
		{
			if (nxp.dbnu() == d)
			{
				return nxp;
			}
		}
		return null;
	}

	internal void Register(int d, int e)
	{
		// If ehts finds e in durableIds, an id d already registered keeps e, while a new d gets a
		// generated id. For example, Register(1, 7) then Register(2, 7) gives 2 a new id, and a
		// repeated Register(1, 7) keeps 7.
		int num = e;
		if (this.GetDurableIds().ehts(num))
		{
			num = (this.GetExtensions().ContainsKey(d) ? num : this.NewDurableId());
		}
		else
		{
			this.GetDurableIds().Add(num);
		}
		this.GetExtensions()[d] = new nxp(d, num);
	}

	internal void Attach(int d, Paragraph paragraph)
	{
		// int.MinValue means no id and is ignored.
		if (d != -2147483648)
		{
			if (this.GetParentLinks().abed(d) || this.GetExtensions().ContainsKey(d))
			{
				this.GetParagraphs().abea(d, paragraph);
			}
		}
	}

	internal void SetRange(int d, int e, bool para)
	{
		this.GetParentLinks()[d] = new PointOffset(e, para);
	}

	internal int AllocateId(int d)
	{
		// An unseen id is recorded and returned as is. A repeat gets a fresh paragraph id. If the
		// repeat has a parent link, the fresh id also gets an empty link and an extension with a
		// new durable id.
		if (!this.GetParaIds().ehts(d))
		{
			this.GetParaIds().Add(d);
			return d;
		}
		int num = this.NewParaId();
		if (this.GetParentLinks().abed(d))
		{
			this.GetParentLinks().abea(num, new PointOffset(0, false));
			int num2 = this.NewDurableId();
			this.GetExtensions().Add(num, new nxp(num, num2));
		}
		return num;
	}

	private int NewParaId()
	{
		return CommentRegistry.GenerateUniqueId(this.GetParaIds(), StringTable2.Lookup(-2076401343));
	}

	private int NewDurableId()
	{
		return CommentRegistry.GenerateUniqueId(this.GetDurableIds(), StringTable2.Lookup(-2076401284));
	}

	private static int GenerateUniqueId(UniqueSet<int> d, string e)
	{
		// Takes GuidFactory.bzmc guids seeded with the label e, masks off the sign bit, and
		// retries on 0 or on any id already in d. The chosen id is added to d before it is
		// returned.
		int num;
		do
		{
			Guid guid = GuidFactory.bzmc(new object[]
			{
				e
			});
			num = guid.GetHashCode() & int.MaxValue;
		}
		while (num == 0 || d.ehts(num));
		d.Add(num);
		return num;
	}

	private UniqueSet<int> GetParaIds()
	{
		return this.paraIds;
	}

	private UniqueSet<int> GetDurableIds()
	{
		return this.durableIds;
	}

	private IndexedList<PointOffset> GetParentLinks()
	{
		return this.parentLinks;
	}

	private Dictionary<int, nxp> GetExtensions()
	{
		return this.extensions;
	}

	private IndexedList<Paragraph> GetParagraphs()
	{
		return this.paragraphs;
	}

	private readonly UniqueSet<int> paraIds;

	private readonly UniqueSet<int> durableIds;

	private readonly IndexedList<PointOffset> parentLinks;

	private readonly Dictionary<int, nxp> extensions;

	private readonly IndexedList<Paragraph> paragraphs;
}
