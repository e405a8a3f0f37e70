/*
 * Represents a scene node with a name, an optional translation and an owned collection of
 * ArticulationExtras children, and writes them to JSON after the base class's extra properties. It
 * also records its place under a logical parent. LogicalIndex stays -1 and LogicalParent stays
 * null until _SetLogicalParent assigns both together.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Collections;
using ZenviNor.FileFormats.GLB.IO;
using System.Collections.Generic;
using System.Numerics;

internal sealed class GlbSceneNode : ExtraProperties, IChildOf<GlbNodeExtras>
{
  private string name;
  private Vector3? translation;
  private ChildCollection<ArticulationExtras, GlbSceneNode> children;
  /// <summary>
  /// Holds the x, y and z rotation transform types, filled once by the static constructor.
  /// </summary>
  public static readonly List<AgiArticulationTransformType> RotationTypes;
  private int logicalIndex = -1;
  private GlbNodeExtras logicalParent;

  internal GlbSceneNode(Node node)
    : base(null)
  {
    // The children collection is created with this node as its owner.
    this.children = new ChildCollection<ArticulationExtras, GlbSceneNode>(this);
  }

  static GlbSceneNode()
  {
    List<AgiArticulationTransformType> agiArticulationTransformTypeList = new List<AgiArticulationTransformType>(new List<AgiArticulationTransformType>()
    {
      AgiArticulationTransformType.xRotate,
      AgiArticulationTransformType.yRotate,
      AgiArticulationTransformType.zRotate
    });
    GlbSceneNode.RotationTypes = agiArticulationTransformTypeList;
  }

  internal override void WriteJson(ValueWriter5 writer)
  {
    // Base properties are written first, then name, translation and children, in that order, under
    // keys from ResourceStrings2.
    base.WriteJson(writer);
    JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923301175), (object) this.name);
    JsonSerializable.fvoo(writer, ResourceStrings2.GetString(-923355001), this.translation, new Vector3?());
    JsonSerializable.fvoo<ArticulationExtras>(writer, ResourceStrings2.GetString(-923354990), (IReadOnlyList<ArticulationExtras>) this.children, new int?(1));
  }

  public IReadOnlyList<ArticulationExtras> GetChildren() => this.children;

  public string GetName() => this.name;

  public void SetName(string name) => this.name = name;

  public Vector3? GetTranslation() => this.translation;

  public int LogicalIndex
  {
    get
    {
      return this.logicalIndex;
    }
  }

  private void SetLogicalIndex(int index) => this.logicalIndex = index;

  public GlbNodeExtras LogicalParent
  {
    get
    {
      return this.logicalParent;
    }
  }

  private void SetParent(GlbNodeExtras parent) => this.logicalParent = parent;

  /// <summary>
  /// Assigns parent, then index; both private setters are called only from here, so the two are
  /// always set together.
  /// </summary>
  public void _SetLogicalParent(GlbNodeExtras parent, int index)
  {
    this.SetParent(parent);
    this.SetLogicalIndex(index);
  }
}
