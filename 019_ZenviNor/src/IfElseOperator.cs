/*
 * Runs a conditional on the reader's item stack. It pops the else item, the then item and the
 * condition, in that order. When the condition is a BooleanValue and both branches are StringKeys,
 * it marks both as executable and writes the chosen branch into a new stream, which the reader
 * loads.
 */
using System;
using System.IO;

internal sealed class IfElseOperator : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}

		// With fewer than three items it returns without popping anything; a wrong item type
		// throws only after all three items have been popped.
		if (reader.GetItemCount() < 3)
			return;
		TypedValue elseBranch = reader.PopItem();
		TypedValue thenBranch = reader.PopItem();
		object condition = reader.PopItem();
		if (condition is BooleanValue)
		{
			if (thenBranch is StringKey && elseBranch is StringKey)
			{
				thenBranch.SetTypeInfo(BlockFlags.Executable);
				elseBranch.SetTypeInfo(BlockFlags.Executable);
				MemoryStream output = new MemoryStream();
				StreamWriter sw = new StreamWriter(output);
				sw.Write(ResourceStrings2.GetString(-923309554), ((BooleanValue)condition).GetValue() ? thenBranch : elseBranch);
				sw.Write(ResourceStrings2.GetString(-923334665));
				sw.Flush();
				output.Seek(0, SeekOrigin.Begin);
				reader.LoadStream(output);
				return;
			}
		}
		throw new Exception(ResourceStrings2.GetString(-923435205));
	}
}
