/*
 * Holds one directory of a folder comparison as a tree node. Each node has a name, a change type,
 * child directory nodes and per-file change records, and it renders the tree beneath it as a
 * report. SaveReport picks plain text or HTML from the options and hands the open writer to the
 * recursive WriteTree or WriteNode. Both walk child directories first and then files, so callers
 * fill Children and Files before saving.
 */
using System;
using System.Collections.Generic;

internal sealed class ComparisonNode
{
    public List<ComparisonNode> Children;
    public List<ChangeRecord2> Files;
    private string name;
    public GalnoRas.Comparison.Options.ChangeType Change;
    public ComparisonNode(string name, GalnoRas.Comparison.Options.ChangeType ct)
    {
        Children = new List<ComparisonNode>();
        Files = new List<ChangeRecord2>();
        SetName(name);
        Change = ct;
    }
    public string GetName()
    {
        return this.name;
    }
    public void SetName(string value)
    {
        this.name = value;
    }
    public void SaveReport(string path, GalnoRas.Comparison.Options.CompareOptions options)
    {
        // Only the TXT and HTML extensions produce a file; any other value leaves the method
        // without writing anything.
        switch (options.FolderComparisonExtension)
        {
            case GalnoRas.Comparison.Options.FolderComparisonExtension.TXT:
                {
                    // The file name is appended to path by plain concatenation, so path needs a
                    // trailing separator for the report to land inside that folder; an existing
                    // file is overwritten.
                    using (var op = new System.IO.StreamWriter(path + "Result.txt"))
                    {
                        op.WriteLine("Result:");
                        // Starting at level 0 prints only the descendants, so the root's own name
                        // is not written in the text report, unlike the HTML one.
                        WriteTree(op, 0, this);
                    }
                    break;
                }
            case GalnoRas.Comparison.Options.FolderComparisonExtension.HTML:
                {
                    using (var op = new System.IO.StreamWriter(path + "Result.html"))
                    {
                        op.WriteLine("<!DOCTYPE html><style>\r\ndetails {\r\n   padding-left: 20px;\r\n}\r\ndetails details \r\n   padding-left: calc(100 % -20px);\r\n}\r\ndetails summary {\r\n    padding-left: 20px;\r\n    cursor: pointer;\r\n}\r\ndetails details summary {\r\n   padding-left: calc(100 % -20px);\r\n}\r\ndetails p {\r\n    padding-left: 37px;\r\n    cursor: pointer;\r\n}\r\ndetails details p {\r\n   padding-left: calc(100 % -20px);\r\n}\r\n</style>");
                        WriteNode(op, this);
                    }

                }
                break;
        }
    }

    public void WriteTree(System.IO.StreamWriter sw, int level, ComparisonNode si)
    {
        string pr = level > 0 ? "|" : "";
        string cr;

        foreach (var child in si.Children)
        {
            cr = "|-- ";

            // A child gets the closing connector only when it is the last directory and no files
            // follow, since files are printed after all directories. With two children and one
            // file, both children get "|-- " and the file gets "`-- ".
            if (Array.IndexOf(si.Children.ToArray(), child) == si.Children.Count - 1 && si.Files.Count == 0)
                cr = "`-- ";

            sw.WriteLine(pr + new string(' ', level * 4) + cr + child.GetName() + " [" + child.Change.ToString() + "]");
            WriteTree(sw, level + 1, child);
        }
        foreach (var file in si.Files)
        {
            cr = "|-- ";

            if (Array.IndexOf(si.Files.ToArray(), file) == si.Files.Count - 1)
                cr = "`-- ";

            sw.WriteLine(pr + new string(' ', level * 2) + pr + new string(' ', level * 2) + cr + file.GetText() + " [" + file.changeType.ToString() + "]");
        }
    }

    public void WriteNode(System.IO.StreamWriter sw, ComparisonNode si)
    {
        string cr;
        // Directory colour is Blue for inserted, Red for deleted, Green for modified and Black
        // otherwise.
        switch (si.Change)
        {
            case GalnoRas.Comparison.Options.ChangeType.Inserted:
                cr = "Blue";
                break;
            case GalnoRas.Comparison.Options.ChangeType.Deleted:
                cr = "Red";
                break;
            case GalnoRas.Comparison.Options.ChangeType.Modified:
                cr = "Green";
                break;
            default:
                cr = "Black";
                break;
        }

        // A directory with nothing inside is written as a plain paragraph rather than an
        // expandable details block.
        if (si.Children.Count == 0 && si.Files.Count == 0)
        {
            sw.WriteLine("<p style=\"color:" + cr + "; \"> 📂 " + System.Net.WebUtility.HtmlEncode(si.GetName()) + "</p>");
            return;
        }

        sw.WriteLine("<details>");
        sw.WriteLine("<summary style=\"color:" + cr + "; \"> 📂 " + System.Net.WebUtility.HtmlEncode(si.GetName()) + "</summary>");
        foreach (var dir in si.Children)
        {
            WriteNode(sw, dir);
        }

        // Files use their own colour: Blue for inserted, Red for deleted and Black for every other
        // change type, including modified.
        foreach (var file in si.Files)
        {
            cr = null;
            switch (file.changeType)
            {
                case GalnoRas.Comparison.Options.ChangeType.Inserted:
                    cr = "Blue";
                    break;
                case GalnoRas.Comparison.Options.ChangeType.Deleted:
                    cr = "Red";
                    break;
                default:
                    cr = "Black";
                    break;
            }
            // Names are HTML-encoded so characters such as < or & in a file name cannot break the
            // markup.
            sw.WriteLine("<p style=\"color:" + cr + "; \"> 📄 " + System.Net.WebUtility.HtmlEncode(file.GetText()) + "</p>");
        }

        sw.WriteLine("</details >");
    }
}
