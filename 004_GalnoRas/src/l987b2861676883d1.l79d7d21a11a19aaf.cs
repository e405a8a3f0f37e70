/// <summary>
/// Base for tree elements that own child nodes, reached through NodeListHelper, a tree-node link
/// whose values are StyleNode objects. Queries count, index and search children either over all
/// nodes or only over CssNodeBase elements, with positions 1-based and negative positions counted
/// from the end. Insertions first run EnsureValidChild, which checks the child's content-category
/// flags against ContentCategory, then link the child's tree node and push this element's owner and
/// depth into the child's subtree. The nested collections and enumerators are cached or fresh views
/// that read the current child list rather than copying it.
/// </summary>
internal abstract class ParentElement : CssNodeBase {
	private ChildNodeCollection children;
	private ChildElementCollection elements;

	protected internal abstract ElementCategory ContentCategory();

	public virtual bool HasChildren() {
		return !NodeListHelper.IsLeaf();
	}

	public virtual ChildNodeCollection Children() {
		// Created on first call and reused, so every caller shares one view; it holds no snapshot
		// and enumerates the current children each time.
		return children ?? (children = new ChildNodeCollection( this ));
	}

	public virtual ChildElementCollection Elements() {
		return elements ?? (elements = new ChildElementCollection( this ));
	}

	public virtual int ChildCount() {
		return NodeListHelper.GetChildCount();
	}

	public virtual int ElementChildCount() {
		// Only children whose value is a CssNodeBase are counted; e.g. children [element, text,
		// element] give 2 here while ChildCount gives 3.
		if( NodeListHelper.GetChildCount() == 0 ) return 0;

		int count = 0;
		for( int j = 0; j < NodeListHelper.GetChildCount(); j++ ) {
			if( NodeListHelper.GetChild( j ).GetValue() is CssNodeBase ) count++;
		}

		return count;
	}

	public virtual StyleNode FirstChild() {
		// A null first-child link means there are no children, so the value is read only after
		// that check.
		if( NodeListHelper.GetFirstChild() == null ) return null;

		return NodeListHelper.GetFirstChild().GetValue();
	}

	public virtual StyleNode LastChild() {
		if( NodeListHelper.GetLastChild() == null ) return null;
		return NodeListHelper.GetLastChild().GetValue();
	}

	public virtual CssNodeBase FirstElementChild() {
		// Walks forward through sibling links, skipping non-element nodes, and returns the first
		// CssNodeBase, or null if there is none.
		for( TreeNode7<StyleNode> current = NodeListHelper.GetFirstChild(); current != null; current = current.GetNextSibling() ) {
			CssNodeBase elem = current.GetValue() as CssNodeBase;
			if( elem == null ) continue;

			return elem;
		}

		return null;
	}

	public virtual CssNodeBase LastElementChild() {
		// Same walk as FirstElementChild, but starting at the last child and following
		// previous-sibling links.
		for( TreeNode7<StyleNode> current = NodeListHelper.GetLastChild(); current != null; current = current.GetPreviousSibling() ) {
			CssNodeBase elem = current.GetValue() as CssNodeBase;
			if( elem == null ) continue;

			return elem;
		}

		return null;
	}

	public virtual StyleNode ChildElementOfTypeAt( int position ) {
		if( position == 0 ) throw new System.ArgumentOutOfRangeException( "position", position, "Specified position is 1-based and thus cannot be 0" );

		if( ChildCount() == 0 ) return null;
		// The range is checked by absolute value against all children, not only elements, so with
		// 4 children positions 1 to 4 and -1 to -4 are accepted.
		if( System.Math.Abs( position ) > ChildCount() ) throw new System.ArgumentOutOfRangeException( "position", position, string.Format( "Specified position '{0}' exceeds the count of children elements '{1}'", position, ChildCount() ) );

		int idx;
		// With 5 children: position 2 gives index 1, position -1 gives 5 + -1 = 4 (the last
		// child), and position -5 gives 0. The returned value may be any StyleNode, element or
		// not.
		if( position > 0 ) idx = position - 1;
		else idx = ChildCount() + position;

		return NodeListHelper.GetChild( idx ).GetValue();
	}

	public virtual CssNodeBase ChildElementAt( int position ) {
		if( position == 0 ) throw new System.ArgumentOutOfRangeException( "position", position, "Specified position is 1-based and thus cannot be 0" );

		// An empty child list returns null instead of throwing, while a non-empty list with too
		// few elements throws below.
		if( ChildCount() == 0 ) return null;

		// Position from END
		if( position < 0 ) {
			// count goes -1, -2, ... as elements are met from the end, so position -1 matches the
			// last element and -2 the one before it; non-elements are skipped without being
			// counted.
			int count = 0;
			for( TreeNode7<StyleNode> current = NodeListHelper.GetLastChild(); current != null; current = current.GetPreviousSibling() ) {
				CssNodeBase elem = current.GetValue() as CssNodeBase;
				if( elem == null ) continue;

				if( ( --count ) != position ) continue;
				return elem;
			}

			// Reached when fewer elements exist than the size of position; count then holds minus
			// the number of elements seen.
			throw new System.ArgumentOutOfRangeException( "position", position, string.Format( "Specified negative position '{0}' exceeds the amount of children elements '{1}' (traversing from end to beginning)", position, count ) );
		}

		int count2 = 0;
		{// Position from START
			for( TreeNode7<StyleNode> current = NodeListHelper.GetFirstChild(); current != null; current = current.GetNextSibling() ) {
				CssNodeBase elem;
				if( ( elem = current.GetValue() as CssNodeBase ) == null ) continue;

				// Positive positions count elements from the first child, so position 3 returns
				// the third CssNodeBase, ignoring any text nodes between them.
				if( ( ++count2 ) == position ) return elem;
			}
		}

		throw new System.ArgumentOutOfRangeException( "position", position, string.Format( "Specified positive position '{0}' exceeds the count of children elements '{1}' (traversing from beginning to end)", position, count2 ) );
	}

	public virtual TChild ChildElementOfTypeAt<TChild>( int childNumber ) where TChild : CssNodeBase {
		// Only positive numbers are accepted here, and a miss returns default(TChild), which is
		// null, rather than throwing.
		if( childNumber < 1 ) throw new System.ArgumentOutOfRangeException( "childNumber" );

		if( !HasChildren() ) return default( TChild );

		int number = 1;
		for( int j = 0; j < ChildCount(); j++ ) {
			// Children that are not a TChild are skipped and do not advance number; e.g. asking
			// for the 2nd TChild in [TChild, other, TChild] returns the child at index 2.
			TChild child = NodeListHelper.GetChild( j ).GetValue() as TChild;
			if( child == null ) continue;

			if( number == childNumber ) return child;
			number++;
		}

		return default( TChild );
	}

	public System.Collections.Generic.List<StyleNode> DescendantNodes() {
		// Depth-first forward traversal; the link objects are then unwrapped to their StyleNode
		// values in the same order.
		System.Collections.Generic.List<TreeNode7<StyleNode>> elemList = NodeListHelper.TraverseNodes( TraversalOrder.DepthFirst, SearchDirection.Forward );
		System.Collections.Generic.List<StyleNode> result = new System.Collections.Generic.List<StyleNode>( elemList.Count );

		foreach( TreeNode7<StyleNode> nodeLink in elemList ) result.Add( nodeLink.GetValue() );

		return result;
	}

	public CssNodeBase FindById( string id, bool isFrom ) {
		// Null, empty and whitespace-only ids are rejected before any trimming.
		if( TextDirectionHelper.IsWhiteSpaceOnly( id ) ) throw new System.ArgumentException( string.Format( "{0} cannot be NULL, empty or whitespaces", "ID of the HTML element" ), "id" );

		// Surrounding whitespace and any leading '#' characters are removed, so " #main " and
		// "main" search for the same id.
		id =  id.Trim().TrimStart( '#' );
		System.Predicate<TreeNode7<StyleNode>> predicate = node =>
		{
			if( node.GetValue() is CssNodeBase elem ) {
				return elem.GetId().IsMatch( id, false );
			}

			return false;
		};

		// isFrom selects the direction handed to FindNode; its result is cast to CssNodeBase, and
		// a null result stays null through the ?. operator.
		SearchDirection direction = isFrom ? SearchDirection.Forward : SearchDirection.Backward;
		return NodeListHelper.FindNode( predicate, direction )?.GetValue() as CssNodeBase;
	}

	public System.Collections.Generic.List<CssNodeBase> FindByClass( string className ) {
		if( TextDirectionHelper.IsWhiteSpaceOnly( className ) ) throw new System.ArgumentException( "Class name is invalid", "className" );

		// Leading dots are stripped, so ".btn" and "btn" are equivalent; each descendant element
		// is then tested for membership in its class list, and every match is collected in
		// depth-first order.
		className = className.Trim().TrimStart( '.' );
		System.Collections.Generic.List <StyleNode> allDescList = DescendantNodes();
		System.Collections.Generic.List<CssNodeBase> result = new System.Collections.Generic.List<CssNodeBase>();

		foreach( StyleNode node in allDescList ) {
			if( node is CssNodeBase elem ) {
				if( elem.GetAttributes().GetClassList().Contains( className ) ) result.Add( elem );
			}
		}

		return result;
	}

	public System.Collections.Generic.List<CssNodeBase> FindByTagName( string elementName ) {
		if( TextDirectionHelper.IsWhiteSpaceOnly( elementName ) ) throw new System.ArgumentException( "Element name is invalid", "elementName" );

		elementName = elementName.Trim();
		System.Collections.Generic.List<StyleNode> allDescList = DescendantNodes();
		System.Collections.Generic.List<CssNodeBase> result = new System.Collections.Generic.List<CssNodeBase>();

		foreach( StyleNode node in allDescList ) {
			// Tag names are compared ordinally ignoring case, so "DIV" matches "div"; non-element
			// descendants such as text nodes are skipped.
			if( node is CssNodeBase elem )
				if( elem.GetTagName().Equals( elementName, System.StringComparison.OrdinalIgnoreCase ) )
					result.Add( elem );
		}

		return result;
	}

	public virtual bool AcceptsChildren() {
		return true;
	}

	public virtual string RenderChildren( RenderSettings6 settings ) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// Each direct child exports itself with the same settings, and the pieces are concatenated
		// in child order.
		foreach( StyleNode child in Children() ) {
			builder.Append( child.Export( settings ) );
		}

		return builder.ToString();
	}

	public virtual string TextContent() {
		// Only direct TextNode2 children contribute, so text inside nested elements is not
		// included. The builder is borrowed from a pool, and Return hands back the built string.
		System.Text.StringBuilder builder = StringBuilderPool2.Rent();
		foreach( StyleNode child in Children() ) {
			TextNode2 textNode = child as TextNode2;
			if( textNode == null ) continue;

			builder.Append( textNode.GetText() );
		}

		return StringBuilderPool2.Return( builder );
	}

	#region Modifications

	public virtual T AppendChild2<T>( T childElement ) where T : CssNodeBase {
		// Validation runs before any tree change, so an invalid child throws and leaves this
		// element's child list untouched.
		EnsureValidChild( childElement );
		TreeNode7<StyleNode> node = ((IResultHolder)childElement).Result();
		NodeListHelper.PrependChild( node );
		// After linking, the child's whole subtree receives this element's owner and its Depth
		// value.
		SetOwnerRecursive( (StyleNode)childElement, GetOwner(), Depth );
		return childElement;
	}

	public virtual ErrorMessage ValidateChild<T>( T childElement ) where T : CssNodeBase {
		// ContentCategory is treated as a flag set that the child's node type must fully contain;
		// e.g. if ContentCategory is A|B, a child of type A|B|C passes and a child of type A alone
		// fails.
		if( ( childElement.GetNodeType() & ContentCategory() ) != ContentCategory() ) {
			return new ErrorMessage( string.Format( "Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'", ContentCategory().ToString(), GetTagName().ToUpperInvariant(), childElement.GetTagName().ToUpperInvariant(), childElement.GetNodeType() ) );
		}

		// ErrorMessage.Empty signals success; EnsureValidChild converts the result to bool and
		// throws only when that is false.
		return ErrorMessage.Empty;
	}

	public virtual T PrependChild<T>( T childElement ) where T : CssNodeBase {
		EnsureValidChild( childElement );
		TreeNode7<StyleNode> node = ((IResultHolder)childElement).Result();
		NodeListHelper.AddChild( node );
		SetOwnerRecursive( (StyleNode)childElement, GetOwner(), Depth );
		return childElement;
	}

	public virtual void Detach() {
		// Elements without a parent, and flagged elements, cannot be detached.
		if( GetParent() == null || IsFlagged() ) {
			throw new System.InvalidOperationException( "Cannot cut off a root or standalone element" );
		}

		// With no children there is nothing to lift out, so the element is simply removed.
		if( !HasChildren() ) {
			Remove();
			return;
		}

		// The parent is read before Unwrap so it is still at hand for the owner reassignment after
		// the tree changes.
		ParentElement newParent = GetParent();

		NodeListHelper.Unwrap();
		// This element's subtree is reset to no owner and depth 0, then the former parent's
		// subtree is re-owned with a depth one less than the parent's current depth.
		SetOwnerRecursive( (StyleNode)this, (HtmlDom)null, (byte)0 );
		SetOwnerRecursive( (StyleNode)newParent, GetOwner(), (byte)( newParent.GetDepth() - 1 ) );
	}

	#endregion Modifications

	#region Internal Types

	internal sealed class ChildNodeCollection : System.Collections.Generic.IEnumerable<StyleNode> {
		private readonly ParentElement owner;

		public ChildNodeCollection( ParentElement owner ) {
			this.owner = owner;
		}
		public System.Collections.Generic.IEnumerator<StyleNode> GetEnumerator() {
			// Each enumeration gets a fresh enumerator bound to the owner.
			return new ChildNodeEnumerator( owner );
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
	internal sealed class ChildElementCollection : System.Collections.Generic.IReadOnlyList<CssNodeBase> {
		private readonly ParentElement owner;
		/// <summary>
		/// Remembers the last element the indexer returned, so nearby indexes are reached by
		/// walking siblings from it instead of from the first child; a cachedIndex of -1 means
		/// nothing is cached.
		/// </summary>
		private CssNodeBase cachedElement;
		private int cachedIndex = -1; // Index of the 'cachedElement'

		public ChildElementCollection( ParentElement owner ) {
			this.owner = owner;
		}
		public int Count {
			get {
				int num = 0;
				// Recomputed on every read by scanning the owner's child links, so it reflects
				// insertions and removals but costs a full pass each time.
				TreeNode7<StyleNode> node = ((IResultHolder)owner).Result();
				for( int j = 0; j < owner.ChildCount(); j++ ) {
					if( node.GetChild( j ).GetValue() is CssNodeBase ) num++;
				}

				return num;
			}
		}
		public System.Collections.Generic.IEnumerator<CssNodeBase> GetEnumerator() {
			return new ElementEnumerator( owner );
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public CssNodeBase this[ int index ] {
			get {
				if( index < 0 ) throw new System.ArgumentOutOfRangeException( "i", index, "Index cannot be negative" );
				// The index here is 0-based, unlike the 1-based ChildElementAt.
				if( owner.ChildCount() == 0 ) throw new System.ArgumentException( "Child nodes are absent at all", "i" );

				if( index == cachedIndex ) return cachedElement;

				// With nothing cached, the scan starts at the first child and counts only
				// elements.
				if( cachedIndex == -1 ) {// Start Search
					StyleNode child = owner.FirstChild();

					int i = 0;
					for( ; child != null; child = child.GetNextSibling() ) {
						CssNodeBase elem = child as CssNodeBase;
						if( elem == null ) continue;

						if( i == index ) {
							cachedIndex = i;
							cachedElement = elem;
							return elem;
						}
						i++;
					}

					throw new System.ArgumentOutOfRangeException( "i", index, string.Format( "Specified index '{0}' is greater then total amount of child HTML elements '{1}'", index, i + 1 ) );
				}
				// Lower indexes walk backward from the cached element; e.g. cached at 5 and asked
				// for 3, the walk passes elements 4 and 3 and then caches 3.
				if( index < cachedIndex ) {
					StyleNode child = cachedElement.GetPreviousSibling();

					int i = cachedIndex - 1;
					for( ; child != null; child = child.GetPreviousSibling() ) {
						CssNodeBase elem;
						if( ( elem = child as CssNodeBase ) == null ) continue;

						if( i == index ) {
							cachedIndex = i;
							cachedElement = elem;
							return elem;
						}
						i--;
					}

					// If the backward walk runs out, the cache is cleared and the lookup restarts
					// from the first child, where an out-of-range index throws.
					cachedIndex = -1;
					cachedElement = null;
					return this[ index ];
				}

				{
					// Higher indexes walk forward from the cached element, counting only elements.
					StyleNode child = cachedElement.GetNextSibling();

					int i = cachedIndex + 1;
					for( ; child != null; child = child.GetNextSibling() ) {
						CssNodeBase elem;
						if( ( elem = child as CssNodeBase ) == null ) continue;

						if( i == index ) {
							cachedIndex = i;
							cachedElement = elem;
							return elem;
						}
						i++;
					}

					// Same fallback as the backward case: a full scan from the start either finds
					// the index or throws.
					cachedIndex = -1;
					cachedElement = null;
					return this[ index ];
				}
			}
		}

	}

	internal sealed class ChildNodeEnumerator : System.Collections.Generic.IEnumerator<StyleNode> {
		private readonly ParentElement owner;
		private StyleNode current;
		private int index; // index
		public ChildNodeEnumerator( ParentElement owner ) {
			this.owner = owner;
		}

		public StyleNode Current => current;

		object System.Collections.IEnumerator.Current => Current;

		public void Dispose() { }

		public bool MoveNext() {
			// The child count is re-read at each step, so the enumerator follows the current list
			// by position; index starts at 0 and advances after each returned child.
			if( index < owner.NodeListHelper.GetChildCount() ) {
				current = owner.NodeListHelper.GetChild( index ).GetValue();
				index++;
				return true;
			}

			current = null;
			return false;
		}

		public void Reset() {
			index = 0;
			current = null;
		}
	}
	internal sealed class ElementEnumerator : System.Collections.Generic.IEnumerator<CssNodeBase> {
		private readonly ParentElement owner;
		private CssNodeBase current;
		private bool finished = false; // Whether enumeration was finsihed

		public ElementEnumerator( ParentElement owner ) {
			this.owner = owner;
		}

		public bool MoveNext() {
			if( finished ) return false;

			// A null current means enumeration has not started, so the scan begins at the first
			// child; later calls continue from current's next sibling.
			if( current == null ) {
				for( StyleNode child = owner.FirstChild(); child != null; child = child.GetNextSibling() ) {
					CssNodeBase elem = child as CssNodeBase;
					if( elem == null ) continue;
					current = elem;
					return true;
				}

				// finished makes later MoveNext calls return false without rescanning; Reset
				// clears it and current so the scan can start over.
				finished = true;
				return false;
			}

			for( StyleNode child = current.GetNextSibling(); child != null; child = child.GetNextSibling() ) {
				CssNodeBase result;
				if( ( result = child as CssNodeBase ) == null ) continue;

				current = result;
				return true;
			}

			finished = true;
			current = null;
			return false;
		}

		public CssNodeBase Current => current;

		object System.Collections.IEnumerator.Current => Current;

		public void Dispose() { }

		public void Reset() {
			current = null;
			finished = false;
		}
	}

	#endregion Internal Types

	public void EnsureValidChild<T>( T childElement ) where T : CssNodeBase {
		// Null is rejected first so that ValidateChild can read the child's node type.
		if( ValueValidator.IsNull( childElement ) ) throw new System.ArgumentNullException( "childElement" );

		ErrorMessage validationResult = ValidateChild( childElement );
		if( !(bool)validationResult ) throw new System.ArgumentException( validationResult.GetMessage(), "childElement" );
	}
}
