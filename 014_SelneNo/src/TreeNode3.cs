using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Contains information about a node.
/// </summary>
[Configuration(FormatKind.Binary)]
internal class TreeNode3 : Element2, IContainer
{

    #region Fields

    /// <summary>
    /// Name of the node.
    /// </summary>
    [Serialized]
    private string name;

    /// <summary>
    /// Parent node.
    /// </summary>
    [Serialized]
    private TreeNode3 parent;

    /// <summary>
    /// Index of the first child node.
    /// </summary>
    [Serialized]
    private int firstIndex;

    /// <summary>
    /// List of child nodes.
    /// </summary>
    [Serialized]
    private List<Element2> children = new List<Element2>();

    #endregion


    #region Constructors and Destructors

    public TreeNode3()
    {
    }

    #endregion


    #region Methods

    /// <summary>
    /// Gets the name of the node.
    /// </summary>
    /// <returns>
    /// Name of the node.
    /// </returns>
    public string GetName()
    {
      return this.name;
    }

    /// <summary>
    /// Sets the name of the node.
    /// </summary>
    /// <param name="value">
    /// Name of the node.
    /// </param>
    public void SetName(string value)
    {
      if (this.GetName() != value)
      {
        this.name = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the node is terminal.
    /// </summary>
    [SpecialName]
    public virtual bool IsTerminal()
    {
      return false;
    }

    /// <summary>
    /// Gets the parent node.
    /// </summary>
    public TreeNode3 GetParent()
    {
      return this.parent;
    }

    /// <summary>
    /// Sets the parent node.
    /// </summary>
    /// <param name="value">
    /// Parent node.
    /// </param>
    public void SetParent(TreeNode3 value)
    {
      if (this.parent != value)
      {
        this.AttachTo(value, false);
      }
    }

    /// <summary>
    /// Gets the index of the first child node.
    /// </summary>
    public int GetFirstIndex()
    {
      return this.firstIndex;
    }

    /// <summary>
    /// Gets the end index of the child nodes.
    /// </summary>
    public int GetEndIndex()
    {
      return this.GetFirstIndex() + this.children.Count;
    }

    /// <summary>
    /// Deserializes node from BinaryReader.
    /// </summary>
    public void Load(BinaryReader reader)
    {
      this.Load(reader, null);
    }

    /// <summary>
    /// Deserializes node from BinaryReader using the specified parent node.
    /// </summary>
    public virtual void Load(BinaryReader reader, TreeNode3 parentNode)
    {
      BitStreamDecoder deserializer;
      this.Reset();
      deserializer = new BitStreamDecoder();
      deserializer.Initialize(reader, parentNode);
      deserializer.Decode(this);
    }

    /// <summary>
    /// Clears the node.
    /// </summary>
    public virtual void Reset()
    {
      this.SetParent(null);
      this.children.Clear();
    }

    /// <summary>
    /// Sets parent node.
    /// </summary>
    /// <param name="parentNode">
    /// Parent node.
    /// </param>
    /// <param name="silent">
    /// Indicates whether to perform a silent parent assigning.
    /// </param>
    public virtual void AttachTo(TreeNode3 parentNode, bool silent)
    {
      if (parentNode == null)
      {
        this.parent = null;
        this.firstIndex = 0;
      }
      else
      {
        if (!silent)
        {
          if (this.children.Count > 0)
          {
            throw new SystemException(StringTable.GetString(1522923835));
          }

          if (this.GetParent() != null)
          {
            throw new SystemException(StringTable.GetString(1522923792));
          }
        }

        this.parent = parentNode;
        this.firstIndex = parentNode.GetEndIndex();
      }
    }

    /// <summary>
    /// Adds a new child node.
    /// </summary>
    /// <param name="childNode">
    /// Child node to add.
    /// </param>
    /// <returns>
    /// Index of the added child node.
    /// </returns>
    internal virtual int AddChild(CloneableRecord childNode)
    {
      int result;
      if (childNode.GetLevel() >= this.GetEndIndex())
      {
        throw new ArgumentException(StringTable.GetString(1522923786));
      }
      result = this.GetFirstIndex() + this.children.Count;
      this.children.Add((Element2) childNode);
      return result;
    }

    /// <summary>
    /// Gets node by index.
    /// </summary>
    /// <param name="nodeIndex">Node index.</param>
    /// <returns>Node with specified index.</returns>
    internal virtual CloneableRecord GetChild(int nodeIndex)
    {
      CloneableRecord result;
      if (nodeIndex >= this.GetFirstIndex())
      {
        result = (CloneableRecord) (object) this.children[nodeIndex - this.GetFirstIndex()];
      }
      else if (this.GetParent() != null)
      {
        result = this.GetParent().GetChild(nodeIndex);
      }
      else
      {
        throw new SystemException(StringTable.GetString(1522923988));
      }
      return result;
    }

    #endregion
}
