/*
 * Holds an ordered list of shape nodes that can extend another dictionary. Indexes below the
 * inherited count resolve through the inherited dictionary, and indexes from that count upward
 * address the local list. The inherited count is a snapshot of the parent's total taken at attach
 * time, so shapes added to the parent later are not counted. ReadFrom resets the dictionary and
 * then hands parsing to a TileReader2 instance along with the optional inherited dictionary.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class ShapeDictionary : NodeBase, IShapeContainer
{
    [JsonProperty]
    private string comment;

    [JsonProperty]
    private ShapeDictionary inheritedDictionary;

    /// <summary>
    /// Number of global indexes reserved for the inherited dictionary; zero when none is attached.
    /// </summary>
    [JsonProperty]
    private int inheritedShapes = 0;

    [JsonProperty]
    private List<NodeBase> shapes = new List<NodeBase>();

    public ShapeDictionary()
    {
    }

    public string GetComment()
    {
        return this.comment;
    }

    public void SetComment(string value)
    {
        if (this.GetComment() != value)
        {
            this.comment = value;
        }
    }

    public virtual bool IsReadOnly()
    {
        return false;
    }

    public ShapeDictionary GetInheritedDictionary()
    {
        return this.inheritedDictionary;
    }

    public void SetInheritedDictionary(ShapeDictionary value)
    {
        if (this.inheritedDictionary != value)
        {
            // A different value goes through the non-forced attach, so a non-null value throws if
            // local shapes exist or another dictionary is already attached; null clears both
            // fields.
            this.AttachInheritedDictionary(value, false);
        }
    }

    public int GetInheritedShapes()
    {
        return this.inheritedShapes;
    }

    private void SetInheritedShapes(int value)
    {
        if (this.GetInheritedShapes() != value)
        {
            this.inheritedShapes = value;
        }
    }

    public int GetTotalShapeCount()
    {
        // E.g. 3 inherited plus 2 local shapes gives 5, and the next shape added receives index 5.
        return this.GetInheritedShapes() + this.shapes.Count;
    }

    public void ReadFrom(BinaryReader reader)
    {
        this.ReadFrom(reader, null);
    }

    public virtual void ReadFrom(BinaryReader reader, ShapeDictionary inherited)
    {
        // Reset runs first so shapes and inheritance from an earlier state are discarded before
        // reading.
        this.Reset();
        TileReader2 tileReader = new TileReader2();
        tileReader.__ncee8068bdd05c7e8469804b3(reader, inherited);
        tileReader.__n3935e08b03f02e952ca484bb(this);
    }

    public virtual void Reset()
    {
        // Detaching through the setter also zeroes the inherited count.
        this.SetInheritedDictionary(null);
        this.shapes.Clear();
    }

    public virtual void AttachInheritedDictionary(ShapeDictionary dictionary, bool force)
    {
        if (dictionary == null)
        {
            this.inheritedDictionary = null;
            this.inheritedShapes = 0;
        }
        else
        {
            // With force set both checks are skipped, so already-added local shapes shift to new
            // global indexes when the inherited count changes.
            if (!force)
            {
                // Local shapes are numbered after the inherited ones, so attaching after any were
                // added would change their indexes.
                if (this.shapes.Count > 0)
                {
                    throw new SystemException(StringDecoder.DecodeString(312516763));
                }

                if (this.GetInheritedDictionary() != null)
                {
                    throw new SystemException(StringDecoder.DecodeString(312516770));
                }
            }

            this.inheritedDictionary = dictionary;
            // The snapshot is the parent's total, which includes the parent's own inherited count.
            this.inheritedShapes = dictionary.GetTotalShapeCount();
        }
    }

    internal virtual int AddShape(SceneNode2 shape)
    {
        int num;
        // Parent() must be below the current total; e.g. with 5 shapes a value of 5 or more
        // throws, while negative values pass this check.
        if (shape.Parent() >= this.GetTotalShapeCount())
        {
            throw new ArgumentException(StringDecoder.DecodeString(312516680));
        }

        // The returned value is the total before adding, which is the new shape's global index.
        num = this.GetInheritedShapes() + this.shapes.Count;
        this.shapes.Add((NodeBase)shape);
        return num;
    }

    internal virtual SceneNode2 GetShape(int index)
    {
        SceneNode2 shape;
        // With 3 inherited shapes, index 4 reads local slot 1, while index 1 is passed to the
        // inherited dictionary, which applies the same split again.
        if (index >= this.GetInheritedShapes())
        {
            shape = (SceneNode2)(object)this.shapes[index - this.GetInheritedShapes()];
        }
        else if (this.GetInheritedDictionary() == null)
        {
            // A negative index also ends here when nothing is inherited, since it falls below an
            // inherited count of zero.
            throw new SystemException(StringDecoder.DecodeString(312516710));
        }
        else
        {
            shape = this.GetInheritedDictionary().GetShape(index);
        }

        return shape;
    }
}
