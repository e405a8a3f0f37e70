/*
 * Builds an in-memory tree of a directory on disk and compares two such trees by name into a
 * ComparisonNode tree. Compare starts at a "Result" root, and CompareChildren pairs subfolders by
 * name and recurses into each pair. Folders found on only one side are reported with their whole
 * subtree through AddChanges. CompareFiles then pairs file names, and HasChanges lets
 * ShowOnlyChanged prune subtrees without differences.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal sealed class DirectoryNode
{
    List<DirectoryNode> _children;
    public string[] Files;
    string _name;

    /// <summary>
    /// The whole subtree is read eagerly at construction, one recursive call per subfolder. IO
    /// errors from the Directory calls propagate to the caller.
    /// </summary>
    internal DirectoryNode(string path)
    {
        SetChildren(new List<DirectoryNode>());
        SetName(new System.IO.DirectoryInfo(path).Name);
        // Files keeps full paths, and the comparisons reduce them to bare names with
        // Path.GetFileName.
        Files = System.IO.Directory.GetFiles(path);
        foreach (string directory in System.IO.Directory.GetDirectories(path))
        {
            DirectoryNode newFolder = new DirectoryNode(directory);
            GetChildren().Add(newFolder);
        }
    }

    public List<DirectoryNode> GetChildren() { return _children; }
    public void SetChildren(List<DirectoryNode> children) { _children = children; }
    public string GetName() { return _name; }
    public void SetName(string name) { _name = name; }

    public ComparisonNode Compare(DirectoryNode diffFolder, CompareOptions options)
    {
        // The root stays None unless a folder exists on only one side, which sets it to Modified.
        ComparisonNode result = new ComparisonNode("Result", ChangeType.None);
        CompareChildren(diffFolder, ref result, options);
        return result;
    }

    public void CompareChildren(DirectoryNode diffFolder, ref ComparisonNode result, CompareOptions options)
    {
        for (int i = 0; i < GetChildren().Count; i++)
        {
            var child = GetChildren()[i];
            // String == is ordinal and case-sensitive, so "Docs" and "docs" count as different
            // folders.
            DirectoryNode diffFolderChild = diffFolder.GetChildren().Find(c => c.GetName() == child.GetName());
            if (diffFolderChild != null)
            {
                // A matched folder changes to Modified only when one of its subfolders is missing
                // or extra. File differences go into Files and never touch Change.
                ComparisonNode subFolderResult = new ComparisonNode(child.GetName(), ChangeType.NotModified);
                child.CompareChildren(diffFolderChild, ref subFolderResult, options);
                if (options.ShowOnlyChanged)
                {
                    // HasChanges also looks at file records, so a folder whose only difference is
                    // one inserted file is still kept.
                    if (HasChanges(subFolderResult))
                        result.Children.Add(subFolderResult);
                }
                else
                {
                    result.Children.Add(subFolderResult);
                }
            }
            else
            {
                result.Change = ChangeType.Modified;
                // A folder present only on this side is listed as Deleted together with every file
                // and subfolder beneath it.
                AddChanges(new List<DirectoryNode>() { GetChildren()[i] }, ref result.Children, ChangeType.Deleted);
            }
        }

        // This second pass finds folders that exist only in diffFolder, using a nested name scan
        // for each diff child.
        var onlyInDiffChilds = new List<DirectoryNode>();
        foreach (DirectoryNode diffChild in diffFolder.GetChildren())
        {
            var exists = false;
            foreach (DirectoryNode child in GetChildren())
            {
                if (child.GetName() == diffChild.GetName())
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
                onlyInDiffChilds.Add(diffChild);
        }

        if (onlyInDiffChilds.Count > 0)
        {
            result.Change = ChangeType.Modified;
            AddChanges(onlyInDiffChilds, ref result.Children, ChangeType.Inserted);
        }

        CompareFiles(diffFolder, ref result, options);
    }

    public void CompareFiles(DirectoryNode diffFolder, ref ComparisonNode result, CompareOptions options)
    {
        // Files are paired by name only, and their contents are never compared. A matched file is
        // always NotModified.
        for (int i = 0; i < Files.Length; i++)
        {
            var file = System.IO.Path.GetFileName(Files[i]);
            var diffFile = Array.Find(diffFolder.Files, f => System.IO.Path.GetFileName(f) == file);
            if (diffFile != null)
            {
                // With ShowOnlyChanged, matched files are left out entirely.
                if (!options.ShowOnlyChanged)
                    result.Files.Add(new ChangeRecord2(System.IO.Path.GetFileName(diffFile), ChangeType.NotModified));
            }
            else
            {
                result.Files.Add(new ChangeRecord2(file, ChangeType.Deleted));
            }
        }

        var exists = false;
        foreach (string diffChild in diffFolder.Files)
        {
            exists = false;
            foreach (string child in Files)
            {
                if (System.IO.Path.GetFileName(child) == System.IO.Path.GetFileName(diffChild))
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
                result.Files.Add(new ChangeRecord2(System.IO.Path.GetFileName(diffChild), ChangeType.Inserted));
        }
    }

    public void AddChanges(List<DirectoryNode> folders, ref List<ComparisonNode> result, ChangeType itemsChanges)
    {
        foreach (DirectoryNode child in folders)
        {
            ComparisonNode folderResult = new ComparisonNode(child.GetName(), itemsChanges);
            result.Add(folderResult);
            // Here each file is recorded by its full path, whereas CompareFiles records bare file
            // names.
            Array.ForEach(child.Files, f => folderResult.Files.Add(new ChangeRecord2(f, itemsChanges)));
            AddChanges(child.GetChildren(), ref folderResult.Children, itemsChanges);
        }
    }

    /// <summary>
    /// Looks at the given node's own Files and Modified flag and at the files of descendant folders
    /// at any depth.
    /// </summary>
    public bool HasChanges(ComparisonNode result)
    {
        // ForEach cannot stop early, so every descendant is visited even after a change has been
        // found.
        var hasChanges = result.Change == ChangeType.Modified || result.Files.Exists(f => f.Change != ChangeType.NotModified);
        result.Children.ForEach(c =>
        {
            if (HasChanges(c))
                hasChanges = true;
        });
        return hasChanges;
    }
}
