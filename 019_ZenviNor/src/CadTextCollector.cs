/*
 * Visits CAD entities that carry text and appends that text to a caller-supplied list, keeping
 * only the first occurrence of each string, so the list holds distinct values in the order they
 * were found. Multiline text, multileader block attributes and multileader context text are split
 * into lines on Environment.NewLine, with empty lines dropped. Single-line text and table text
 * cells are added whole. Null entities and empty strings are ignored.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using System;
using System.Collections.Generic;

internal sealed class CadTextCollector : CadEntityVisitor2
{
  /// <summary>
  /// The caller owns this list; every Visit method appends to it, and duplicates are found with a
  /// linear Contains.
  /// </summary>
  private List<string> texts;

  internal CadTextCollector(List<string> texts) => this.texts = texts;

  public override void Visit(CadMText mText)
  {
    if (mText == null)
      return;
    // Only the exact Environment.NewLine sequence splits lines; text whose lines are separated any
    // other way stays a single entry.
    foreach (string str in mText.FullClearText.Split(new string[1]
    {
      Environment.NewLine
    }, StringSplitOptions.RemoveEmptyEntries))
    {
      if (!this.texts.Contains(str))
        this.texts.Add(str);
    }
  }

  public override void Visit(CadText text)
  {
    if (text == null)
      return;
    if (string.IsNullOrEmpty(text.DefaultValue))
      return;
    if (!this.texts.Contains(text.DefaultValue))
      this.texts.Add(text.DefaultValue);
  }

  public override void Visit(CadMLeader leader)
  {
    if (leader == null)
      return;
    foreach (CadMLeaderBlock block in leader.Blocks)
    {
      if (string.IsNullOrEmpty(block.BlockAttributeTextString))
        continue;
      string[] newLine = new string[1]
      {
        Environment.NewLine
      };
      string[] strArray = block.BlockAttributeTextString.Split(newLine, StringSplitOptions.RemoveEmptyEntries);
      for (int index = 0; index < strArray.Length; ++index)
      {
        string str = strArray[index];
        if (!this.texts.Contains(str))
          this.texts.Add(str);
      }
    }
    if (leader.ContextData == null)
      return;
    // Context data is visited after the blocks, so block attribute lines come before context lines
    // in the list.
    this.Visit(leader.ContextData);
  }

  public override void Visit(CadMLeaderContextData contextData)
  {
    if (contextData == null || string.IsNullOrEmpty(contextData.DefaultText))
      return;
    string[] strArray = contextData.DefaultText.Split(new string[1]
    {
      Environment.NewLine
    }, StringSplitOptions.RemoveEmptyEntries);
    for (int index1 = 0; index1 < strArray.Length; ++index1)
    {
      string[] newLine = new string[1]
      {
        Environment.NewLine
      };
      // Each line is converted with MTextPlainConverter.ToPlainText and split again, so any line
      // breaks the conversion produces also become separate entries.
      foreach (string str in MTextPlainConverter.ToPlainText(strArray[index1]).Split(newLine, StringSplitOptions.RemoveEmptyEntries))
      {
        if (!this.texts.Contains(str))
          this.texts.Add(str);
      }
    }
  }

  public override void __nd14fceeaff0487265ad56923(CadTableEntity table)
  {
    if (table == null)
      return;
    foreach (CadTableCell tableCell in table.TableCellList)
    {
      // Only text cells contribute, and their TextString is added whole, without splitting.
      if (tableCell.CellType != TableCellType.TextCell)
        continue;
      if (!string.IsNullOrEmpty(tableCell.TextString) && !this.texts.Contains(tableCell.TextString))
        this.texts.Add(tableCell.TextString);
    }
  }
}
