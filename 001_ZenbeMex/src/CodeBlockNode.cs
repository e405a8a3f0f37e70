using System;

/// <summary>
/// Fenced code block that keeps the info string of its opening fence.
/// </summary>
internal sealed class CodeBlockNode : TextBuffer
{
   private string fenceInfo;

   public CodeBlockNode()
   {
   }

   internal override bool TryOpenFence(string text, int indent)
   {
      if (!byqg(text, indent))
         return false;

      // If there are less than 3 fence characters then no match.
      if (byqv().Length < 3)
         return false;

      // Fence can be indented up to three spaces otherwise it is a code block.
      if (byqz() > 3)
         return false;

      if (StringHelper.brpr(byqv(), byqv()[0], 1) != -1)
         return false;

      // Backtick fences cannot contain any backticks in the info string.
      if ((byqv()[0] == '`') && (byqx().IndexOf('`') != -1))
         return false;

      // Leading whitespace is removed, and the info is cut at the offset brpz reports; with -1 it
      // stays whole.
      fenceInfo = byqx().TrimStart();
      int offset = StringHelper.brpz(fenceInfo);
      if (offset != -1)
         fenceInfo = fenceInfo.Substring(0, offset);

      return true;
   }

   /// <summary>
   /// Called for each following block: a matching fence closes this block, block-level constructs
   /// are rejected, and blank or paragraph lines become content.
   /// </summary>
   internal override bool ContinueFence(Block2 position)
   {
      switch (position.BlockType())
      {
         case global::BlockType.FencedCode:
            // Fences must be of the same type for a valid end of closing fence.
            if ((position.byqv().Length < byqv().Length) || (byqv()[0] != position.byqv()[0]))
            {
               position.byqf(BlockState.Rejected);
               return false;
            }

            // There must be no info string on the closing fence.
            if (((CodeBlockNode) position).fenceInfo.Length > 0)
            {
               position.byqf(BlockState.Rejected);
               return false;
            }

            byqf();
            return true;

         case global::BlockType.HorizontalRule:
         case global::BlockType.AtxHeading:
         case global::BlockType.SetextHeading:
         case global::BlockType.Quote:
         case global::BlockType.IndentedCode:
         case global::BlockType.BulletListItem:
         case global::BlockType.OrderedListItem:
            // Rejected blocks are not absorbed into the code block.
            position.byqf(BlockState.Rejected);
            return false;

         case global::BlockType.BlankLine:
         case global::BlockType.Paragraph:
            // Just add text lines to the source range for this code block.
            bdds().Add(StringHelper.brpv(position.byqx(), byqz()));

            bddo();
            return true;
      }

      return base.ContinueFence(position);
   }

   /// <summary>
   /// Content lines are collected in ContinueFence, so the base extraction yields nothing here.
   /// </summary>
   protected override string ExtractContentLine(string text, int start, int length)
   {
      return string.Empty;
   }

   protected override bool IsFenceChar(char c)
   {
      // Only backtick and tilde can form a fence.
      return (c == '`') || (c == '~');
   }

   internal override global::BlockType BlockType()
   {
      return global::BlockType.FencedCode;
   }

   internal string GetFenceInfo()
   {
      return fenceInfo;
   }
}
