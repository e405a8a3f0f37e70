/*
 * Groups images under short ids keyed by image name, keeping a name-to-id map and an id-to-members
 * map in step; id 0 means ungrouped. AssignIds takes a new id one above the highest seen and moves
 * each image into it, first pulling the image out of its old group. A group left with one member
 * is dissolved, and that member is reset to 0. Rebuild recomputes the groups from the ids of the
 * images passed in.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed partial class IdRegistry
{
    private Dictionary<string, short> ids;
    private short maxId = 0;

    public IdRegistry()
    {
        this.maxId = 0;
        this.groups = new Dictionary<short, List<ImageSource>>();
        this.ids = new Dictionary<string, short>();
    }

    public int GroupCount()
    {
        return this.groups.Count;
    }

    public short GetId(ImageSource image)
    {
        short id;
        return this.ids.TryGetValue(image.GetName(), out id) ? id : (short)0;
    }

    public void SetId(ImageSource image, short id)
    {
        this.ids[image.GetName()] = id;
    }

    public short AssignIds(ImageSource[] images)
    {
        // With maxId at 3 the new id is 4. At 32767 the cast wraps to a negative id, which
        // AddToGroup skips.
        short newId = (short)(this.maxId + 1);
        this.maxId = newId;
        foreach (ImageSource image in images)
        {
            this.Unregister(image);
            this.SetId(image, newId);
            this.AddToGroup(image, newId);
        }
        return newId;
    }

    public void Unregister(ImageSource image)
    {
        if (this.GetId(image) <= 0)
            return;
        this.RemoveFromGroups(image);
        this.SetId(image, (short)0);
    }

    public ImageSource[] GetGroup(short groupId)
    {
        List<ImageSource> members;
        return this.groups.TryGetValue(groupId, out members) ? members.ToArray() : (ImageSource[])null;
    }

    public void Rebuild(ImageSource[] images)
    {
        this.groups.Clear();
        this.maxId = (short)0;
        Dictionary<string, short> newIds = new Dictionary<string, short>();
        // With null or a single image no ids are carried over, so every image ends up ungrouped.
        if (images != null && images.Length > 1)
        {
            foreach (ImageSource image in images)
            {
                short id = this.GetId(image);
                this.AddToGroup(image, id);
                newIds[image.GetName()] = id;
            }
        }
        this.ids = newIds;
    }

    private void AddToGroup(ImageSource image, short groupId)
    {
        if ((int)groupId <= 0)
            return;
        this.maxId = (int)groupId > (int)this.maxId ? groupId : this.maxId;
        List<ImageSource> members;
        if (!this.groups.TryGetValue(groupId, out members))
            this.groups[groupId] = members = new List<ImageSource>();
        if (members.Contains(image))
            return;
        members.Add(image);
    }

    private void RemoveFromGroups(ImageSource image)
    {
        short emptiedGroup = 0;
        foreach (KeyValuePair<short, List<ImageSource>> entry in this.groups)
        {
            if (!entry.Value.Contains(image))
                continue;
            entry.Value.Remove(image);
            // A group left with one member or none is dissolved. For example, removing one image
            // from a pair leaves its partner alone; the partner is reset to id 0 and the group is
            // removed.
            if (entry.Value.Count <= 1)
            {
                emptiedGroup = entry.Key;
                break;
            }
            break;
        }

        if ((int)emptiedGroup > 0)
        {
            List<ImageSource> remaining = this.groups[emptiedGroup];
            if (remaining.Count > 0)
                this.SetId(remaining[0], (short)0);
            this.groups.Remove(emptiedGroup);
        }

        if (this.groups.Count != 0)
            return;
        this.maxId = (short)0;
    }
}
