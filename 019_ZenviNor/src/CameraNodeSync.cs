/*
 * Applies a camera description to scene nodes during a SceneConverter visit. The builder's runtime
 * type picks an orthographic or perspective camera, and its projection values go to the toolkit
 * call. Clones copy the builder through its own Clone, so a clone does not share the original's
 * builder.
 */
using System.Diagnostics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Scenes;
using gnu = ZenviNor.FileFormats.GLB.ToolKit.Toolkit;

internal sealed class CameraNodeSync : SceneConverter.INodeVisitor<Node>, System.ICloneable
{
    public CameraNodeSync(CameraBuilder cameraBuilder)
    {
        this.cameraBuilder = cameraBuilder;
    }

    /// <summary>
    /// A null builder stays null in the clone.
    /// </summary>
    CameraNodeSync(CameraNodeSync child) => cameraBuilder = child.cameraBuilder?.Clone();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	CameraBuilder cameraBuilder;
    public object Clone()
	{
        CameraNodeSync self = this;
        return new CameraNodeSync(self);
	}
	public CameraBuilder GetCameraBuilder()
	{
        CameraNodeSync self = this;
        return self.cameraBuilder;
	}
	public void SetCameraBuilder(CameraBuilder value)
	{
		cameraBuilder = value;
	}
	void SceneConverter.INodeVisitor<Node>.Visit(Node node, SceneConverter parent)
	{
		// If the node already holds a camera, the camera goes on the node returned by
		// CreateNode(null) instead.
		if (cameraBuilder is CameraBuilder.Orthographic ortho)
		{
			if (node.Camera != null)
			{
				node = node.CreateNode(null);
			}
            gnu.WithOrthographicCamera(node, ortho.XMag, ortho.YMag, ortho.ZNear, ortho.ZFar);
		}
		if (this.cameraBuilder is CameraBuilder.Perspective persp)
		{
			if (node.Camera != null)
			{
				node = node.CreateNode(null);
			}
            gnu.WithPerspectiveCamera(node, persp.AspectRatio, persp.VerticalFOV, persp.ZNear, persp.ZFar);
		}
	}
}
