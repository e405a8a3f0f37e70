/*
 * Handles the end-of-line case in block parsing. The line test succeeds only at the line's last
 * offset, and the block overload reacts to the kind of the incoming block by adjusting the open
 * blocks found through the IndentedCodeBlock lookups. Most branches return false. True comes back
 * only when the line is appended to a vyp block, or when a Quote-case child survives the parent
 * checks. Kind and priority are fixed at EndOfLine and BlockPriority.abeq, and no single character
 * is accepted.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class BlockContinuationParser : BlockBase2
{
	public BlockContinuationParser()
	{
	}

	/// <summary>
	/// Accepts only when offset equals the line length: offset 5 on a five-character line succeeds,
	/// offset 4 does not.
	/// </summary>
	internal override bool abgw(string line, int offset)
	{
		return offset == line.Length; 
	}

	internal override bool abgw(BlockBase2 block)
	{
		ibm paragraph;
		loz child;
		BlockBase2 parent;
		Inline3 container;
		loz lastItem;
		int lastLine;
		Inline3 target, current;
		BlockKind2 kind = block.abgy(); 
		switch (kind)
		{
			// When the lookup finds a container holding a vyp, the line from block.bmhr() is added
			// to its line list and true is returned; otherwise any Paragraph child is closed with
			// bmgz before bmhc runs.
			case BlockKind2.EndOfLine:
				container = bmgz(BlockKind2.IndentedCodeBlock, false); 
				vyp codeBlock;
				ibm innerParagraph;
				if (container != null)
				{
					codeBlock = container.ejrh() as vyp; 
					if (codeBlock != null)
					{
						codeBlock.fbfq().Add(block.bmhr()); 
						bmha(BlockKind2.IndentedCodeBlock); 
						return true;
					}
					else
					{
						innerParagraph = (ibm)container.ejrf(BlockKind2.Paragraph); 
						if (innerParagraph != null)
						{
							innerParagraph.bmgz(); 
						}
						bmhc(BlockKind2.IndentedCodeBlock); 
					}
				} 
				return false;
			case BlockKind2.SetextHeading:
				// Only a Paragraph accepted by pip.djfd turns the incoming block into myj.akdw,
				// and the method still returns false.
				if (bmhf().abgy() == BlockKind2.Paragraph && pip.djfd((ibm
				)bmhf()))
					block.bmgz(myj.akdw); 
				return false; 
			case BlockKind2.Table:
				if (bmhf().abgy() != BlockKind2.Paragraph)
					return false; 
				paragraph = (ibm)bmhf(); 
				if (((ewk)block).bbyh(paragraph))
				{
					block.bmgz(myj.akdw); 
					return false;
				}
				ibm headerParagraph;
				if (paragraph.bmhk())
				{
					lastItem = (loz)paragraph.bmgz(BlockKind2.IndentedCodeBlock); 
					lastLine = paragraph.fbfq().Count - 1; 
					// lastLine > 0 requires at least two lines, so one line stays in the original
					// paragraph after its last line moves into headerParagraph.
					if (!lastItem.bmhn() && lastLine > 0)
					{
						lastItem.ejrf(); 
						target = paragraph.bmha(BlockKind2.IndentedCodeBlock, false).bmhf(); 
						headerParagraph = new ibm
						(); 
						// The last line is copied into the new paragraph before RemoveAt drops it;
						// reversing these two steps would read the wrong index.
						headerParagraph.abgw(paragraph.fbfq()[lastLine], 0); 
						target.ejrf(headerParagraph).bmgz(); 
						paragraph.fbfq().RemoveAt(lastLine); 
						// Adds one new loz to target for every step of the bmgz chain starting at
						// lastItem, so a chain of three gives three new loz nodes.
						for (current = lastItem; current != null; current = current.bmgz
						(BlockKind2.IndentedCodeBlock, false))
							target = (Inline3)target.ejrf(new loz
							()); 
					}
				} 
				return false; 
			case BlockKind2.Quote:
				child = (loz)bmha(BlockKind2.IndentedCodeBlock, true); 
				if (child != null)
				{
					child.bmgz(); 
					parent = child.bmhf(); 
					// A child is detached with ejrf and false is returned when its parent is a
					// Quote passing bmhn, or a list item whose bmhm is not myj.akdv. Any other
					// parent keeps the child and returns true.
					if (parent.abgy() == BlockKind2.Quote && parent.bmhn())
					{
						child.ejrf(); 
						return false;
					} 
					else if ((parent.abgy() == BlockKind2.BulletListItem || parent.abgy() == BlockKind2.OrderedListItem) && parent.bmhm() != myj.akdv
					)
					{
						child.ejrf(); 
						return false;
					}
					return true;
				}
				else
					bmha(BlockKind2.IndentedCodeBlock); 
				return false; 
			default:
				bmhc(BlockKind2.IndentedCodeBlock); 
				{
					Inline3 enclosing;
					enclosing = bmha(BlockKind2.IndentedCodeBlock, false); 
					if (enclosing != null)
						enclosing.ejrf(new BlockKind2[] { BlockKind2.Paragraph })
						; 
					// A Paragraph arriving directly under a FootnoteDefinition triggers bmgz on
					// that definition.
					if (block.abgy() == BlockKind2.Paragraph && bmhf().abgy() == BlockKind2.FootnoteDefinition) 
						bmhf().bmgz(); 
					return false;
				}
		} 
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockKind2 abgy()
	{
		return BlockKind2.EndOfLine; 
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockPriority adrf()
	{
		return BlockPriority.abeq
		; 
	}

	protected override bool abgw(char ch)
	{
		return false; 
	} 
}
