/*
 * Rasterizes a glTF model's default scene for CAD-style output by walking its drawable instances,
 * converting each with a shared material table, and keeping the non-null results. TryComputeBounds
 * first sets the render mode and model data. It then resets the shared minPoint/maxPoint extents,
 * which ExpandBounds grows, and returns them after building the scene. CreateRootGroup and
 * EnumerateDrawables build the scene the same way but with renderObjects false. Each of them falls
 * back to the base class when there is no default scene or nothing converts.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Runtime;
using ZenviNor.ImageOptions;

internal sealed partial class GltfCadRasterizer : EldeTixRenderer
{
	/// <summary>
	/// Set by InitializeRenderMode during TryComputeBounds; until then GetRenderMode returns the
	/// enum's default value.
	/// </summary>
	private RenderMode3D renderMode;
	private BoundingBox2D minPoint;
	private BoundingBox2D maxPoint;
	private readonly List<ibt> primitiveConverters = new List<ibt>
	{
		new bae(),
		new ypm(),
		new abcc()
	};
	public GltfCadRasterizer(GltfImageBase image, LoadOptions options)
		: base(null, image, options)
	{
	}

	internal RenderMode3D GetRenderMode()
	{
		return renderMode;
	}

	[SpecialName]
	public override bool SupportsTransparency()
	{
		return true;
	}

	internal override void __nbee2727ebda8caa348aab820(PenOptions a)
	{
		PenHelper.ejmq(a);
	}

	private GltfImageBase GetGltfImage()
	{
		return (GltfImageBase)anlz();
	}

	public override List<LayoutItem> GetLayoutRasterizations(CadRasterizationOptions a)
	{
		List<LayoutItem> result = new List<LayoutItem>();
		// With no layouts requested, a single layout numbered 1 is produced.
		if (a.Layouts == null)
		{
			result.Add(new LayoutItem(1, __na510edc98b6439345cf6be2f(GetGltfImage(), a, 1), StringTable.edrd(-1250799517)));
		}
		else
		{
			for (int i = 0; i < a.Layouts.Length; i++)
			{
				// Each entry must parse as an integer from 1 to 9, so "3" yields layout 3, while
				// "0" or "10" throws.
				if (!int.TryParse(a.Layouts[i], out var result2) || result2 < 1 || result2 > 9)
				{
					throw new CadException(StringTable.edrd(-1250814632));
				}
				result.Add(new LayoutItem(result2, __na510edc98b6439345cf6be2f(GetGltfImage(), a, result2), result2.ToString()));
			}
		}
		return result;
	}

	private void InitializeRenderMode()
	{
		// Any missing options, or options that are not CadRasterizationOptions, fall back to
		// Solid.
		if (anmh() != null && anmh().VectorRasterizationOptions != null && anmh().VectorRasterizationOptions is CadRasterizationOptions)
		{
			renderMode = anmj().RenderMode3D;
		}
		else
		{
			renderMode = RenderMode3D.Solid;
		}
		// Solid and SolidWithEdges differ only in the edge flag passed to fuqj, and every other
		// mode gets an empty ModelData.
		switch (renderMode)
		{
		case RenderMode3D.Solid:
			amae = fuqj(false);
			break;
		case RenderMode3D.SolidWithEdges:
			amae = fuqj(true);
			break;
		default:
			amae = new ModelData();
			break;
		}
	}

	public void ExpandBounds(Vector3[] points, Matrix4x4 transform)
	{
		Vector3[] array = points;
		foreach (Vector3 vector in array)
		{
			// NaN coordinates are skipped, because Math.Min and Math.Max would return NaN and
			// spoil the extents.
			if (double.IsNaN(vector.X) || double.IsNaN(vector.Y) || double.IsNaN(vector.Z))
			{
				continue;
			}
			// Points are compared after transformation, so the extents are in the transformed
			// space.
			Vector3 vector2 = Vector3.Transform(new Vector3(vector.X, vector.Y, vector.Z), transform);
			minPoint.andb(System.Math.Min(minPoint.anda(), vector2.X));
			minPoint.andd(System.Math.Min(minPoint.andc(), vector2.Y));
			minPoint.andf(System.Math.Min(minPoint.ande(), vector2.Z));
			maxPoint.andb(System.Math.Max(maxPoint.anda(), vector2.X));
			maxPoint.andd(System.Math.Max(maxPoint.andc(), vector2.Y));
			maxPoint.andf(System.Math.Max(maxPoint.ande(), vector2.Z));
		}
	}

	protected override bool TryComputeBounds(int a, out BoundingBox2D b, out BoundingBox2D c)
	{
		InitializeRenderMode();
		// The seeds are the opposite extremes, so the first valid point replaces both corners.
		minPoint = new BoundingBox2D(double.MaxValue, double.MaxValue, double.MaxValue);
		maxPoint = new BoundingBox2D(double.MinValue, double.MinValue, double.MinValue);
		Scene defaultScene = GetGltfImage().Data.DefaultScene;
		// Success means the scene produced at least one element. On failure, the base call
		// overwrites b and c.
		bool flag = defaultScene != null && BuildSceneGroup(defaultScene, renderObjects: true) != null;
		b = minPoint;
		c = maxPoint;
		if (flag)
		{
			return true;
		}
		return base.TryComputeBounds(a, out b, out c);
	}

	public bool TryGetBounds(int a, out BoundingBox2D b, out BoundingBox2D c)
	{
		// Goes straight to the base bounds and skips both the render mode setup and the scene
		// walk.
		return base.TryComputeBounds(a, out b, out c);
	}

	public ConvertedItemList BuildSceneGroup(Scene scene, bool renderObjects)
	{
		ConvertedItemList group = null;
		// The material table is built once per scene and shared by every instance.
		pge<Material>[] array = dje_zYK5DSVVZWLBN53H8CGHGRGTNUWJ8LUVHYDNA4RYC7YH5YQZ_ejd.fwie(scene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
		foreach (DrawableInstance item in fgi.bgew(scene, null).bgfa())
		{
			// Cancellation is checked before each instance is converted.
			anml().ThrowIfCancellationRequested();
			BoundaryElement element = fuqh(array, item, renderObjects);
			if (element != null)
			{
				// The group is created lazily, so a scene with no convertible instances returns
				// null.
				if (group == null)
				{
					group = new ConvertedItemList();
				}
				group.__n53db8087b84680251e90b3f9(element);
			}
		}
		return group;
	}

	private ObserverPoint GetObserverPoint()
	{
		if (anmj() != null)
		{
			return anmj().ObserverPoint;
		}
		return new ObserverPoint();
	}

	public override IEnumerable<BoundaryElement> EnumerateDrawables(int a)
	{
		bool found = false;
		Scene defaultScene = GetGltfImage().Data.DefaultScene;
		if (defaultScene != null)
		{
			pge<Material>[] materials = dje_zYK5DSVVZWLBN53H8CGHGRGTNUWJ8LUVHYDNA4RYC7YH5YQZ_ejd.fwie(defaultScene.LogicalParent.LogicalMeshes, (RuntimeOptions)null);
			foreach (DrawableInstance item in fgi.bgew(defaultScene, null).bgfa())
			{
				anml().ThrowIfCancellationRequested();
				BoundaryElement element = fuqh(materials, item, false);
				if (element != null)
				{
					found = true;
					yield return element;
				}
			}
		}
		// When no element converts, the first item of the base root group is yielded instead.
		if (!found)
		{
			yield return base.CreateRootGroup(a)[0];
		}
	}

	protected override ConvertedItemList CreateRootGroup(int a)
	{
		ConvertedItemList group = null;
		if (GetGltfImage().Data.DefaultScene != null)
		{
			group = BuildSceneGroup(GetGltfImage().Data.DefaultScene, renderObjects: false);
		}
		if (group != null)
		{
			return group;
		}
		return base.CreateRootGroup(a);
	}
}
