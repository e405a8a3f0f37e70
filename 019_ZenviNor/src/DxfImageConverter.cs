/*
 * Builds a drawing object from an array of CAD documents, taking one of two paths. When mesh
 * conversion is requested and the document test passes, ConvertToMesh returns a DxfImage: its
 * named viewport is sized to the extent, and each document in turn gets handle seeds, line types
 * and styles. Otherwise an EldeTix is built from shared tables. Line types and styles are created
 * and pushed into every document, then the handle counter is moved past the last document before
 * the header, layers and viewport are written. The nextHandle counter is shared state:
 * AssignHandle uses it up for the line type objects, and the header records its later value as the
 * handle seed, so the order of these steps decides which handles are issued.
 */
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Blocks;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Abstractions;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Polygon;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The dxf drawings converter.
/// </summary>
internal sealed class DxfImageConverter
{
	/// <summary>
	/// The mesh index by ngon.
	/// </summary>
	private Dictionary<float[], int> meshIndices;

	/// <summary>
	/// Next free object handle.
	/// </summary>
	private int nextHandle = 1;

	/// <summary>
	/// Converts dxf entities to equivalent cad objects.
	/// </summary>
	/// <param name="documents">The drawable entities.</param>
	/// <param name="extent">The drawing extent.</param>
	/// <param name="options">The dxf options instance.</param>
	/// <returns>The cad drawable object.</returns>
	public EldeTix ConvertToImage(ICadDocument[] documents, ToleranceValue extent, DxfOptions options)
	{
		// The mesh path depends on the option and on a test over the documents through
		// EnumerableIterators.ahtq with a MeshBuilder3 type check. When that path is taken, none
		// of the table building below runs.
		if (options.TryConvertToMesh && EnumerableIterators.ahtq(documents, document => document is MeshBuilder3))
		{
			return ConvertToMesh(documents, extent, options);
		}
		// A new index is created on every pass through this path, so its entries never carry over
		// from an earlier conversion on the same instance.
		InitializeMeshIndex();

		EldeTix image = new EldeTix();
		image.Entities = new CadEntityBase[0];
		// Line types must be built first because they call AssignHandle twice. On a new instance
		// the symbol table takes handle 1 and the line type object takes handle 2, which leaves
		// nextHandle at 3.
		image.LineTypes = CreateLineTypes(documents);
		// Each document's ProcessStyles receives the list returned by the previous document, so
		// the final styles depend on the order of the documents.
		image.Styles = CreateStyles(documents);
		image.fnla = documents;
		image.AppIdTables = CreateAppIds();
		ICadDocument lastDocument = null;
		// Only the last document moves the counter forward. An empty array leaves lastDocument
		// null and the counter unchanged.
		if (documents.Length > 0)
		{
			lastDocument = documents[documents.Length - 1];
		}
		if (lastDocument != null)
		{
			// Example: with the counter at 3, a last document whose GetVersion is 10 and whose
			// entity count is 5 moves it to 18.
			nextHandle += lastDocument.GetVersion() + lastDocument.GetEntityCount();
		}
		// This must run after the counter update above, because it writes the current nextHandle
		// as the HANDSEED value.
		SetHeaderProperties(image.Header.HeaderProperties);
		image.Layers = CreateLayers(documents);
		image.ViewPorts = CreateViewports(extent);
		return image;
	}

	/// <summary>
	/// Converts the documents into a mesh based dxf image.
	/// </summary>
	private DxfImage ConvertToMesh(ICadDocument[] documents, ToleranceValue extent, DxfOptions options)
	{
		// The new image already has viewports. Only the first one whose name matches the resource
		// string, ignoring case, is resized, and the loop then stops.
		DxfImage image = new DxfImage(CadAcadVersion.AC1032);
		foreach (CadVportTableObject viewport in image.ViewPorts)
		{
			if (!string.IsNullOrEmpty(viewport.Name) && viewport.Name.Equals(ResourceStrings2.GetString(-923305336), StringComparison.OrdinalIgnoreCase))
			{
				// Example: a scale of 200 and an offset of 100 give a center of (100, 50), a view
				// height of 100 and an aspect ratio of 2.
				viewport.CenterPoint = new Cad2DPoint(extent.GetScale() / 2f, extent.GetOffset() / 2f);
				viewport.ViewHeight = extent.GetOffset();
				viewport.ViewAspectRatio = (double)extent.GetScale() / (double)extent.GetOffset();
				break;
			}
		}
		// Each document takes the image's current handle seed as its version. The seed is then set
		// to that document's GetVersion plus its entity count, so a GetVersion of 100 and 20
		// entities give the next document 120.
		foreach (ICadDocument document in documents)
		{
			document.SetVersion(EldeTixHelpers.GetHandleSeed(image));
			document.SetLineTypes(image.LineTypes);
			image.Styles = document.ProcessStyles(image.Styles);
			EldeTixHelpers.SetHandleSeed(image, document.GetVersion() + document.GetEntityCount());
		}
		image.fnla = documents;
		return image;
	}

	/// <summary>
	/// Sets the object handle.
	/// </summary>
	/// <param name="cadObject">The cad object.</param>
	protected void AssignHandle(CadObjectBase cadObject)
	{
		// Each call uses up one value of nextHandle, formatted with the same resource format
		// string as the header seed, so calling it in a different order hands out different
		// handles.
		cadObject.ObjectHandle = nextHandle.ToString(ResourceStrings2.GetString(-923323155));
		nextHandle++;
	}

	/// <summary>
	/// Sets the image properties.
	/// </summary>
	/// <param name="headerProperties">The image header properties.</param>
	private void SetHeaderProperties(Dictionary<CadHeaderAttribute, List<CadParameter>> headerProperties)
	{
		List<CadParameter> list = new List<CadParameter>();
		// The version comes from the enum value 2 through ToString, which gives the member's name,
		// or the digits if no member has that value.
		CadParameter item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad001, (object)((CadAcadVersion)2).ToString());
		list.Add(item);
		headerProperties.Add(CadHeaderAttribute.ACADVER, list);
		list = new List<CadParameter>();
		item = CadParameterFactory.CreateParameter(CadEntityAttribute.Cad005, (object)nextHandle.ToString(ResourceStrings2.GetString(-923323155)));
		list.Add(item);
		// Dictionary.Add throws if the header already holds ACADVER or HANDSEED, so this can run
		// only once for a given header.
		headerProperties.Add(CadHeaderAttribute.HANDSEED, list);
	}

	/// <summary>
	/// Converts to cad appid table objects.
	/// </summary>
	/// <returns>The table appids.</returns>
	private CadAppIdDictionary CreateAppIds()
	{
		return new CadAppIdDictionary
		{
			{
				ResourceStrings2.GetString(-923332221),
				new CadAppIdTableObject
				{
					AppName = ResourceStrings2.GetString(-923332221)
				}
			}
		};
	}

	/// <summary>
	/// Converts to cad layers.
	/// </summary>
	/// <param name="documents">The cad objects.</param>
	/// <returns>The cad layers.</returns>
	private CadLayersList CreateLayers(ICadDocument[] documents)
	{
		// The list starts with one fixed name and then adds each non-empty document file name
		// once, in order. For example, names "a", "", "a", "b" give the fixed name, "a", "b".
		List<string> list = new List<string> { ResourceStrings2.GetString(-923332216) };
		ICadDocument[] array = documents;
		foreach (ICadDocument document in array)
		{
			string text = document.GetFileName();
			if (!string.IsNullOrEmpty(text) && !list.Contains(text))
			{
				list.Add(text);
			}
		}
		List<CadLayerTable> list2 = new List<CadLayerTable>();
		foreach (string item in list)
		{
			list2.Add(CreateLayer(item));
		}
		CadLayersList cadLayersList = new CadLayersList();
		cadLayersList.AddRange(list2.ToArray());
		return cadLayersList;
	}

	/// <summary>
	/// Converts to cad layer table.
	/// </summary>
	/// <param name="name">The layer name.</param>
	/// <returns>The layer.</returns>
	private CadLayerTable CreateLayer(string name)
	{
		// Every layer gets color index 7 and the line type name that CreateLineTypes uses as the
		// key of its only entry.
		return new CadLayerTable
		{
			Name = name,
			ColorId = 7,
			LineTypeName = ResourceStrings2.GetString(-923301085)
		};
	}

	/// <summary>
	/// Converts to cad vports.
	/// </summary>
	/// <param name="extent">The drawing extent.</param>
	/// <returns>The cad viport.</returns>
	private CadVportList CreateViewports(ToleranceValue extent)
	{
		return new CadVportList
		{
			{
				new CadVportTableObject
				{
					// The center is half the extent. ViewAspectRatio divides by GetOffset, so a
					// zero offset gives an infinite or NaN ratio under double division. The
					// ObjectHandle comes from a fixed string, so this viewport does not use up the
					// counter.
					CenterPoint = new Cad2DPoint(extent.GetScale() / 2f, extent.GetOffset() / 2f),
					ViewHeight = extent.GetOffset(),
					ViewAspectRatio = (double)extent.GetScale() / (double)extent.GetOffset(),
					CircleSides = 100,
					LensLength = 50.0,
					Name = ResourceStrings2.GetString(-923301070),
					ObjectHandle = ResourceStrings2.GetString(-923326934),
					LowerLeft =
					{
						X = 0.0,
						Y = 0.0
					},
					UpperRight =
					{
						X = 1.0,
						Y = 1.0
					},
					SnapPoint =
					{
						X = 0.0,
						Y = 0.0
					},
					SnapSpacing =
					{
						X = 1.0,
						Y = 1.0
					},
					GridSpacing =
					{
						X = 0.0,
						Y = 0.0
					},
					ViewDirection =
					{
						X = 0.0,
						Y = 0.0,
						Z = 1.0
					},
					ViewTargetPoint =
					{
						X = 0.0,
						Y = 0.0,
						Z = 1.0
					},
					FrontClipping = 0.0,
					BackClipping = 0.0,
					ViewMode = 0,
					FastZoom = 1,
					UcsIcon = 0,
					SnapOnOff = 1,
					GridOnOff = 0,
					SnapStyle = 0,
					SnapIsopair = 0,
					SnapRotationAngle = 0.0,
					ViewTwistAngle = 0.0
				}
			}
		};
	}

	/// <summary>
	/// Creates the text styles.
	/// </summary>
	private CadStylesList CreateStyles(ICadDocument[] documents)
	{
		// One default style is seeded, and then each document may replace the list in turn.
		CadStylesList cadStylesList = new CadStylesList
		{
			new CadStyleTableObject
			{
				PrimaryFontName = ResourceStrings2.GetString(-923301116),
				StyleName = ResourceStrings2.GetString(-923301110)
			}
		};
		ICadDocument[] array = documents;
		foreach (ICadDocument document in array)
		{
			cadStylesList = document.ProcessStyles(cadStylesList);
		}
		return cadStylesList;
	}

	private CadLineTypesDictionary CreateLineTypes(ICadDocument[] documents)
	{
		CadLineTypesDictionary cadLineTypesDictionary = new CadLineTypesDictionary();
		cadLineTypesDictionary.CadSymbolTableGroupCodes.SoftOwner = ResourceStrings2.GetString(-923332216);
		// The table's handle must be assigned before the line type object is created, because that
		// object's SoftOwner copies the table's ObjectHandle at construction.
		AssignHandle(cadLineTypesDictionary.CadSymbolTableGroupCodes);
		CadLineTypeTableObject cadLineTypeTableObject = new CadLineTypeTableObject
		{
			Name = ResourceStrings2.GetString(-923301085),
			Description = ResourceStrings2.GetString(-923301093),
			AlignmentCode = 65,
			NumberOfLinetypeElements = 0,
			PatternLength = 0.0,
			SoftOwner = cadLineTypesDictionary.CadSymbolTableGroupCodes.ObjectHandle
		};
		AssignHandle(cadLineTypeTableObject);
		// The entry is keyed by its Name, which is the line type name later given to every layer.
		// The same dictionary instance is then handed to every document.
		cadLineTypesDictionary.Add(cadLineTypeTableObject.Name, cadLineTypeTableObject);
		ICadDocument[] array = documents;
		foreach (ICadDocument document in array)
		{
			document.SetLineTypes(cadLineTypesDictionary);
		}
		return cadLineTypesDictionary;
	}

	/// <summary>
	/// Initializes the mesh index.
	/// </summary>
	private void InitializeMeshIndex()
	{
		meshIndices = new Dictionary<float[], int>(new FloatArrayComparer());
	}
}
