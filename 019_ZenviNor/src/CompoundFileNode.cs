/*
 * Wraps one storage entry of a compound document as a node whose children sit in a red-black tree
 * owned by the document. The tree is loaded on first use from the tree id held in the entry's
 * count and is created empty if none exists. Each create, delete or load writes the count of the
 * tree's current root back into the entry's index. Streams and sub-storages are identified by
 * their StorageType, and record ids are taken from the owner and given back to it when an insert
 * fails or an entry is deleted.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Storage node of a compound file
/// </summary>
internal sealed class CompoundFileNode : DirectoryEntryBase
{
    private RedBlackTree storage;

    /// <summary>
    /// The entry must be non-null with a count of at least zero, otherwise a
    /// StorageArgumentException is thrown.
    /// </summary>
    internal CompoundFileNode(CompoundDocument document, IRecordEntry entry)
        : base(document)
    {
        if (entry == null || entry.GetCount() < 0)
        {
            throw new StorageArgumentException(ResourceStrings2.GetString(-923275834));
        }

        this.SetEntry(entry);
    }

    /// <summary>
    /// The tree is loaded once and cached. If the owner has no tree for the id, a new tree from
    /// CreateTree is used.
    /// </summary>
    internal RedBlackTree GetStorage()
    {
        if (this.storage == null)
        {
            this.storage = this.LoadStorage(this.GetEntry().GetCount());
            if (this.storage == null)
            {
                this.storage = this.GetOwner().CreateTree();
            }
        }

        return this.storage;
    }

    private RedBlackTree LoadStorage(int id)
    {
        RedBlackTree tree = this.GetOwner().LoadTree(id);
        // The entry's index records the root's count, or NoIndex when the tree is missing or its
        // root is not an IRecordEntry.
        this.GetEntry().SetIndex((tree?.GetRoot() as IRecordEntry)?.GetCount() ?? DirectoryRecord.NoIndex);
        return tree;
    }

    /// <summary>
    /// The record id is reserved before the insert. When the name already exists, the id is handed
    /// back through DiscardRecord and a DuplicateEntryException naming the path and this node is
    /// thrown.
    /// </summary>
    public BlockStream CreateStream(string path)
    {
        this.ValidateLeaf();
        if (string.IsNullOrEmpty(path))
        {
            throw new StorageArgumentException(ResourceStrings2.GetString(-923275890));
        }

        IRecordEntry entry = DirectoryRecord.CreateStreamRecord(path, StorageType.StgStream, this.GetOwner().GetNextRecordId());

        try
        {
            this.GetStorage().Insert(entry);
            // Re-read after each insert, because inserting can change which node is the root.
            this.GetEntry().SetIndex(((IRecordEntry)this.GetStorage().GetRoot()).GetCount());
        }
        catch (DuplicateKeyException)
        {
            this.GetOwner().DiscardRecord(entry.GetCount());
            throw new DuplicateEntryException(
                ResourceStrings2.GetString(-923275916)
                + path
                + ResourceStrings2.GetString(-923275959)
                + this.GetName()
                + ResourceStrings2.GetString(-923275983));
        }

        return new BlockStream(this.GetOwner(), entry);
    }

    public BlockStream OpenStream(string path)
    {
        this.ValidateLeaf();
        // The key holds the stream type, and a match is also checked to have a stream creator, so
        // a storage with the same name is reported as not found.
        IRecordEntry key = DirectoryRecord.CreateSearchKey(path, StorageType.StgStream);
        INode2 found;
        if (this.GetStorage().TryFind(key, out found)
            && ((IRecordEntry)found).GetCreator() == StorageType.StgStream)
        {
            return new BlockStream(this.GetOwner(), (IRecordEntry)found);
        }

        throw new EntryNotFoundException(ResourceStrings2.GetString(-923275976) + path + ResourceStrings2.GetString(-923276001));
    }

    public CompoundFileNode OpenStorage(string path)
    {
        this.ValidateLeaf();
        // The key is built with StgInvalid, and only a storage match counts.
        IRecordEntry key = DirectoryRecord.CreateSearchKey(path, StorageType.StgInvalid);
        INode2 found;
        if (this.GetStorage().TryFind(key, out found)
            && ((IRecordEntry)found).GetCreator() == StorageType.StgStorage)
        {
            return new CompoundFileNode(this.GetOwner(), (IRecordEntry)found);
        }

        throw new EntryNotFoundException(ResourceStrings2.GetString(-923275976) + path + ResourceStrings2.GetString(-923276001));
    }

    public CompoundFileNode CreateStorage(string path)
    {
        this.ValidateLeaf();
        if (string.IsNullOrEmpty(path))
        {
            throw new StorageArgumentException(ResourceStrings2.GetString(-923275890));
        }

        IRecordEntry entry = DirectoryRecord.CreateStorageRecord(path, StorageType.StgStorage, this.GetOwner().GetNextRecordId());

        // Failures are caught here as TreeInsertException rather than the DuplicateKeyException
        // used by CreateStream, and the record id is discarded the same way.
        try
        {
            this.GetStorage().Insert(entry);
        }
        catch (TreeInsertException)
        {
            this.GetOwner().DiscardRecord(entry.GetCount());
            throw new DuplicateEntryException(
                ResourceStrings2.GetString(-923275916)
                + path
                + ResourceStrings2.GetString(-923275959)
                + this.GetName()
                + ResourceStrings2.GetString(-923275983));
        }

        IRecordEntry root = this.GetStorage().GetRoot() as IRecordEntry;
        if (root != null)
        {
            this.GetEntry().SetIndex(root.GetCount());
        }

        return new CompoundFileNode(this.GetOwner(), entry);
    }

    /// <summary>
    /// Stream entries are passed to the action as BlockStream and all others as CompoundFileNode.
    /// Entries whose index is not NoIndex are gathered during the walk and only recursed into
    /// afterwards, once the tree walk has ended.
    /// </summary>
    public void ForEachChild(Action<DirectoryEntryBase> action, bool recursive)
    {
        this.ValidateLeaf();
        if (action == null)
        {
            return;
        }

        List<INode2> collected = new List<INode2>();
        this.GetStorage().ForEachNode(node =>
        {
            IRecordEntry entry = node as IRecordEntry;
            if (entry != null && entry.GetCreator() == StorageType.StgStream)
            {
                action(new BlockStream(this.GetOwner(), entry));
            }
            else
            {
                action(new CompoundFileNode(this.GetOwner(), entry));
            }

            if (entry != null && entry.GetIndex() != DirectoryRecord.NoIndex)
            {
                collected.Add(node);
            }
        });

        if (!recursive || collected.Count <= 0)
        {
            return;
        }

        foreach (INode2 node in collected)
        {
            IRecordEntry child = node as IRecordEntry;
            new CompoundFileNode(this.GetOwner(), child).ForEachChild(action, true);
        }
    }

    /// <summary>
    /// The root entry cannot be deleted. A storage is emptied by deleting each of its children by
    /// description, then removed from this tree, and its record is released. Entries of any other
    /// type are left in place.
    /// </summary>
    public void DeleteEntry(string path)
    {
        this.ValidateLeaf();
        IRecordEntry key = DirectoryRecord.CreateSearchKey(path, StorageType.StgInvalid);
        INode2 found;
        INode2 removed;
        this.GetStorage().TryFind(key, out found);
        if (found == null)
        {
            throw new EntryNotFoundException(ResourceStrings2.GetString(-923275524) + path + ResourceStrings2.GetString(-923275576));
        }

        if (((IRecordEntry)found).GetCreator() == StorageType.StgRoot)
        {
            throw new StorageArgumentException(ResourceStrings2.GetString(-923275614));
        }

        StorageType type = ((IRecordEntry)found).GetCreator();
        if (type == StorageType.StgStorage)
        {
            CompoundFileNode child = new CompoundFileNode(this.GetOwner(), (IRecordEntry)found);
            foreach (object node in child.GetStorage())
            {
                IRecordEntry childEntry = node as IRecordEntry;
                if (childEntry != null)
                {
                    child.DeleteEntry(childEntry.GetDescription());
                }
            }

            this.GetStorage().Remove(found, out removed);
            this.GetEntry().SetIndex((this.GetStorage().GetRoot() as IRecordEntry)?.GetCount() ?? DirectoryRecord.NoIndex);
            // When Remove hands back a node, its count is the one used to release the record.
            if (removed != null)
            {
                found = removed;
            }

            this.GetOwner().ReleaseRecord(((IRecordEntry)found).GetCount());
            return;
        }

        if (type != StorageType.StgStream)
        {
            return;
        }

        // The stream's data is released before its directory record is removed and released.
        this.GetOwner().ReleaseStreamData(((IRecordEntry)found).GetCount());
        this.GetStorage().Remove(found, out removed);
        this.GetEntry().SetIndex((this.GetStorage().GetRoot() as IRecordEntry)?.GetCount() ?? DirectoryRecord.NoIndex);
        if (removed != null)
        {
            found = removed;
        }

        this.GetOwner().ReleaseRecord(((IRecordEntry)found).GetCount());
    }
}
