/*
 * Base for per-node drawable templates. The constructor copies the node's name and its mesh's
 * logical index into read-only fields. Subclasses supply CreateInstance to make a skinner and Bind
 * to attach one to an armature instance.
 */
using ZenviNor.FileFormats.GLB.Runtime;
using ZenviNor.FileFormats.GLB;
using Node = global::ZenviNor.FileFormats.GLB.Node;

///<summary>
///Represents single GLB entity
///</summary>
internal abstract class NodeTemplate : IDrawableTemplate
{
         [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
         private readonly string nodeName;
     [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
         private readonly int logicalMeshIndex;
     public abstract IMeshSkinner CreateInstance();
         public abstract void Bind(IMeshSkinner skinner, ArmatureInstance armature);
         /// <summary>
         /// Reads node.Mesh.LogicalIndex, so the node passed in must have a mesh.
         /// </summary>
         protected NodeTemplate(Node node)
         {
                 logicalMeshIndex = node.Mesh.LogicalIndex;
                 nodeName = node.Name;
         }
         public string NodeName
         {
                 get
                 {
                         return nodeName;
                 }
         }
         public int LogicalMeshIndex
         {
                 get
                 {
                         return logicalMeshIndex;
                 }
         }
}
