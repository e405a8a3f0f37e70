/*
 * Models the top scene element: any number of physics scene instances, at most one visual scene
 * instance, and extras; building a node wraps the whole scene in a DefaultTbzFactory.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType(AnonymousType = true)]
public class Scene : ColladaElement
{
	private InstanceWithExtra[] instancePhysicsScene;

	private InstanceVisualScene instanceVisualScene;

	private Extra[] extra;

	[XmlElement("instance_physics_scene")]
	public InstanceWithExtra[] InstancePhysicsScene
	{
		get
		{
			return instancePhysicsScene;
		}
		set
		{
			instancePhysicsScene = value;
		}
	}

	[XmlElement("instance_visual_scene")]
	public InstanceVisualScene InstanceVisualScene
	{
		get
		{
			return instanceVisualScene;
		}
		set
		{
			instanceVisualScene = value;
		}
	}

	[XmlElement("extra")]
	public Extra[] Extra
	{
		get
		{
			return extra;
		}
		set
		{
			extra = value;
		}
	}

	/// <summary>
	/// Hands the whole scene element to the holder rather than any single child.
	/// </summary>
	internal override ElementHolder CreateNode()
	{
		return new DefaultTbzFactory(this);
	}
}
