/*
 * Turns parsed STEP instances into typed representation items and serves as the common base for
 * those items. CreateFromInstance is the entry point: a single handle goes to CreateFromHandle,
 * which compares the handle's type string against a chain of resource strings and calls the
 * matching subclass reader. A set of handles becomes a StepComplexItem built only from parts whose
 * names are listed in complexPartNames. Handle strings that match no branch are recorded in
 * unrecognizedTypes, and set parts that are not listed are recorded in ignoredNames. These three
 * collections are static, so every read in the process adds to the same instances, and nothing
 * shown here clears them.
 */
using ZenviNor.Measurement;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Stp.Items;

/// <summary>
/// Represents base class to all STEP primitives (which are using # references).
/// </summary>
/// <seealso cref="T:System.IEquatable&lt;ZenviNor.FileFormats.Stp.Items.StepRepresentationItem&gt;" />
[ComVisible(false)]
public abstract partial class StepRepresentationItem : IEquatable<StepRepresentationItem>, IDrawingEntity, IMeasurableEntity
{
	/// <summary>
	/// Backing store for Name. It is set once by the constructor and is never validated, so it may
	/// hold null or an empty string.
	/// </summary>
	private string name;

	/// <summary>
	/// Backing store for UId. It stays 0 until a caller assigns it, and Id is derived from its
	/// current value.
	/// </summary>
	private int uid;

	/// <summary>
	/// Collects type strings that CreateFromHandle could not match to any reader. It is shared by
	/// all threads and all documents read in the process.
	/// </summary>
	private static readonly ItemCollection4<string> unrecognizedTypes;

	/// <summary>
	/// Filter for the parts of a complex (set) instance: only handles whose type string is in here
	/// are read into a StepComplexItem. It is filled once in the static constructor.
	/// </summary>
	private static readonly ItemCollection4<string> complexPartNames;

	/// <summary>
	/// Collects the type strings of complex-instance parts that were skipped because they were not
	/// in complexPartNames. It is shared process-wide, like unrecognizedTypes.
	/// </summary>
	private static readonly ItemCollection4<string> ignoredNames;

	/// <summary>
	/// Gets the STEP primitive item type.
	/// </summary>
	/// <value>
	/// The type of the item.
	/// </value>
	public abstract StepItemType ItemType { get; }

	/// <summary>
	/// Gets or sets the primitive name.
	/// </summary>
	/// <value>
	/// The name.
	/// </value>
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			// The setter applies no check, so callers may replace the name with null after
			// construction.
			name = value;
		}
	}

	/// <summary>
	/// Gets the item unique identifier.
	/// </summary>
	/// <value>
	/// The u id.
	/// </value>
	public int UId
	{
		get
		{
			return uid;
		}
		set
		{
			// The identifier is not checked for uniqueness here; whoever assigns it must keep it
			// distinct.
			uid = value;
		}
	}

	/// <summary>
	/// Text form of UId, recomputed on every read; for example, UId 42 gives "42", and an
	/// unassigned item gives "0".
	/// </summary>
	public string Id => UId.ToString();

	/// <summary>
	/// This base property always returns the shared empty array, no matter what GetChildItems
	/// yields, so drawing consumers see every item as a leaf at this level.
	/// </summary>
	public IEnumerable<IDrawingEntity> Childs => Array.Empty<IDrawingEntity>();

	/// <summary>
	/// Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Stp.Items.StepRepresentationItem" /> class.
	/// </summary>
	/// <param name="name">The name.</param>
	protected StepRepresentationItem(string name)
	{
		// Assigns through the property, so any later change to the setter also applies during
		// construction.
		Name = name;
	}

	/// <summary>
	/// Serves as a hash function for this instance.
	/// </summary>
	/// <returns>
	/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
	/// </returns>
	public override int GetHashCode()
	{
		// Hashes by object identity, not by content, so the hash stays the same when Name or UId
		// change, and two items with equal fields normally hash differently.
		return RuntimeHelpers.GetHashCode(this);
	}

	/// <summary>
	/// Default child enumeration yields an empty sequence. A subclass overrides this to expose the
	/// items it references.
	/// </summary>
	internal virtual IEnumerable<StepRepresentationItem> GetChildItems()
	{
		yield break;
	}

	/// <summary>
	/// Base serialization contribution: yields exactly one NameReference carrying the current Name.
	/// The writer argument is not used at this level.
	/// </summary>
	internal virtual IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
	{
		yield return new NameReference(Name);
	}

	/// <summary>
	/// Runs once before the first use of the type. It fills complexPartNames with four entries that
	/// use the same resource keys as the CreateFromHandle branches for
	/// StepRepresentationRelationship, StepRepresentationRelationshipWithTransformation,
	/// StepBSplineSurface and StepBSplineSurfaceWithKnots. As a result, every listed complex part
	/// always has a reader.
	/// </summary>
	static StepRepresentationItem()
	{
		// Starts empty; CreateFromHandle adds to it whenever no branch matches.
		unrecognizedTypes = new ItemCollection4<string>();
		ItemCollection4<string> partNames = new ItemCollection4<string>();
		partNames.Add(ResourceStrings2.GetString(-923427928));
		partNames.Add(ResourceStrings2.GetString(-923427946));
		partNames.Add(ResourceStrings2.GetString(-923433051));
		partNames.Add(ResourceStrings2.GetString(-923433167));
		complexPartNames = partNames;
		// Starts empty; CreateFromInstance adds to it while reading complex sets.
		ignoredNames = new ItemCollection4<string>();
	}

	/// <summary>
	/// Dispatches on the handle's type string through an if/else chain, where the first equal
	/// resource string wins. Each branch fetches its resource string anew, so an unmatched type
	/// costs a lookup for every branch before it falls through. Each reader receives the handle's
	/// document, and all except the point and direction readers also receive the resolver for
	/// following # references.
	/// </summary>
	private static StepRepresentationItem CreateFromHandle(StepReferenceResolver resolver, HandleObject handle)
	{
		StepRepresentationItem stepRepresentationItem = null;
		// The type string is read once here and compared by value with string ==, so the match is
		// case-sensitive and must be exact.
		string text = handle.GetHandleString();
		if (text == ResourceStrings2.GetString(-923433618))
		{
			stepRepresentationItem = StepShapeDefinitionRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433687))
		{
			stepRepresentationItem = StepShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433714))
		{
			stepRepresentationItem = StepGeometricallyBoundedWireframeShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433277))
		{
			stepRepresentationItem = StepTessellatedShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433300))
		{
			stepRepresentationItem = StepTriangulatedSurfaceSet.Parse(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433331))
		{
			stepRepresentationItem = StepComplexTriangulatedSurfaceSet.Parse(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433354))
		{
			stepRepresentationItem = StepGeometricCurveSet.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433895))
		{
			stepRepresentationItem = StepProductDefinitionFormation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433978))
		{
			stepRepresentationItem = StepProductDefinition.ParseRecord(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433656))
		{
			stepRepresentationItem = StepProductDefinitionShape.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433396))
		{
			stepRepresentationItem = StepPolyLoop.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433380))
		{
			stepRepresentationItem = StepProduct.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433556))
		{
			stepRepresentationItem = StepManifoldSolidBrep.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433598))
		{
			stepRepresentationItem = StepClosedShell.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433569))
		{
			stepRepresentationItem = StepOpenShell.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433531))
		{
			stepRepresentationItem = StepAdavncedBrepShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433955))
		{
			stepRepresentationItem = StepShapeRepresentationRelationship.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433426))
		{
			stepRepresentationItem = StepRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433415))
		{
			stepRepresentationItem = StepValueRepresentationItem.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433447))
		{
			stepRepresentationItem = StepSphericalSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433013))
		{
			stepRepresentationItem = StepConicalSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433051))
		{
			stepRepresentationItem = StepBSplineSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433167))
		{
			stepRepresentationItem = StepBSplineSurfaceWithKnots.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433185))
		{
			stepRepresentationItem = StepRationalBSplineSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433026))
		{
			stepRepresentationItem = StepToroidalSurface.FromStepEntity(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433065))
		{
			stepRepresentationItem = StepAdvancedFace.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433117))
		{
			stepRepresentationItem = StepAxis2Placement2D.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433094))
		{
			stepRepresentationItem = StepAxis2Placement3D.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923433135))
		{
			stepRepresentationItem = StepBSplineCurveWithKnots.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428609))
		{
			// Cartesian points are read from the document alone, without the resolver.
			stepRepresentationItem = StepCartesianPoint.Read(handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428663))
		{
			stepRepresentationItem = StepCircle.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428644))
		{
			stepRepresentationItem = StepCoordinatesList.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428759))
		{
			// Directions are likewise built from the document alone, through Create rather than
			// Read.
			stepRepresentationItem = StepDirection.Create(handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428743))
		{
			stepRepresentationItem = StepEdgeCurve.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428792))
		{
			stepRepresentationItem = StepEdgeLoop.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428776))
		{
			stepRepresentationItem = StepEllipse.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428822))
		{
			stepRepresentationItem = StepFaceBound.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428807))
		{
			stepRepresentationItem = StepFaceOuterBound.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428846))
		{
			stepRepresentationItem = StepFaceSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428369))
		{
			stepRepresentationItem = StepFacetedBrep.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428356))
		{
			stepRepresentationItem = StepFacetedBrepShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428444))
		{
			stepRepresentationItem = StepManifoldSurfaceShapeRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428472))
		{
			stepRepresentationItem = StepShellBasedSurfaceModel.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923308859))
		{
			stepRepresentationItem = StepLine.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428504))
		{
			stepRepresentationItem = StepOrientedEdge.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428540))
		{
			stepRepresentationItem = StepPlane.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428683))
		{
			stepRepresentationItem = StepCylindricalSurface.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428725))
		{
			stepRepresentationItem = StepSurfaceOfLinearExtrusion.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428536))
		{
			stepRepresentationItem = StepVector.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428517))
		{
			stepRepresentationItem = StepVertexPoint.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428590))
		{
			stepRepresentationItem = StepSurfaceCurve.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428114))
		{
			stepRepresentationItem = StepPCurve.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428111))
		{
			stepRepresentationItem = StepDefinitionalRepresentation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428602))
		{
			stepRepresentationItem = StepTrimmedCurve.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428129))
		{
			stepRepresentationItem = StepStyledItem.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428179))
		{
			stepRepresentationItem = StepPresentationStyleAssignment.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428215))
		{
			stepRepresentationItem = StepSurfaceStyleUsage.FromStepEntity(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428241))
		{
			stepRepresentationItem = StepSurfaceSideStyle.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428282))
		{
			stepRepresentationItem = StepSurfaceStyleFillArea.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428264))
		{
			stepRepresentationItem = StepFillAreaStyle.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428302))
		{
			stepRepresentationItem = StepFillAreaStyleColour.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428331))
		{
			stepRepresentationItem = StepColourRGB.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427868))
		{
			stepRepresentationItem = StepDraughtingPreDefinedColour.ReadColour(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427904))
		{
			stepRepresentationItem = StepDraughtingPreDefinedCurveFont.ReadCurveFont(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427928))
		{
			stepRepresentationItem = StepRepresentationRelationship.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427946))
		{
			stepRepresentationItem = StepRepresentationRelationshipWithTransformation.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428032))
		{
			stepRepresentationItem = StepItemDefinedTransformation.ReadTransformation(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428050))
		{
			stepRepresentationItem = StepCompositeCurve.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428040))
		{
			stepRepresentationItem = StepCompositeCurveSegment.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428070))
		{
			stepRepresentationItem = StepCurveStyle.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427608))
		{
			stepRepresentationItem = StepTriangulatedFace.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427648))
		{
			stepRepresentationItem = StepComplexTriangulatedFace.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923427680))
		{
			stepRepresentationItem = StepTessellatedShell.Read(resolver, handle.GetDocument());
		}
		else if (text == ResourceStrings2.GetString(-923428568))
		{
			stepRepresentationItem = StepVertexLoop.Read(resolver, handle.GetDocument());
		}
		else
		{
			// An unmatched type is recorded and null is returned, so one unknown entity does not
			// stop the read.
			UnrecognizedTypes().Add(handle.GetHandleString());
		}
		// Null means either that no branch matched or that the chosen reader itself returned null.
		// Only the first case is recorded.
		return stepRepresentationItem;
	}

	/// <summary>
	/// Returns the shared mutable collection itself, so whatever a caller adds is seen by all later
	/// reads.
	/// </summary>
	internal static ItemCollection4<string> UnrecognizedTypes()
	{
		return unrecognizedTypes;
	}

	/// <summary>
	/// Returns the live filter collection; adding a name here changes which complex parts later
	/// reads will accept.
	/// </summary>
	internal static ItemCollection4<string> ComplexPartNames()
	{
		return complexPartNames;
	}

	/// <summary>
	/// Returns the live collection of skipped complex-part names, shared process-wide.
	/// </summary>
	internal static ItemCollection4<string> IgnoredNames()
	{
		return ignoredNames;
	}

	/// <summary>
	/// Entry point for building an item from a parsed instance. It returns null when the instance
	/// is neither a HandleObject nor an ItemSet3, or when a single handle is not recognized.
	/// </summary>
	internal static StepRepresentationItem CreateFromInstance(StepReferenceResolver resolver, InstanceValue instance)
	{
		StepRepresentationItem stepRepresentationItem = null;
		HandleObject handle = instance as HandleObject;
		// A plain instance with one type goes straight to the dispatch chain.
		if (handle != null)
		{
			stepRepresentationItem = CreateFromHandle(resolver, handle);
		}
		else
		{
			// A set instance combines several typed parts into one entity; each recognized part
			// becomes a child of a single StepComplexItem.
			ItemSet3 itemSet = instance as ItemSet3;
			if (itemSet != null)
			{
				// The complex item is created before any part is checked, so a set with no listed
				// parts still yields a non-null, empty StepComplexItem.
				stepRepresentationItem = new StepComplexItem();
				// The foreach casts each element to HandleObject, so an element of any other type
				// raises InvalidCastException.
				foreach (HandleObject item in itemSet.GetItems())
				{
					// Only listed part names are read. For example, a set holding a listed
					// B-spline-with-knots part and one unlisted part yields a complex item with
					// one child, and the unlisted name is added to IgnoredNames.
					if (ComplexPartNames().Contains(item.GetHandleString()))
					{
						StepRepresentationItem stepRepresentationItem2 = CreateFromHandle(resolver, item);
						// A listed part whose reader returned null is dropped silently; it is not
						// added to unrecognizedTypes, because its type string did match a branch.
						if (stepRepresentationItem2 != null)
						{
							((StepComplexItem)stepRepresentationItem).Items.Add(stepRepresentationItem2);
						}
					}
					else
					{
						// Skipped part names are recorded, not thrown, so reading continues with
						// the remaining parts.
						IgnoredNames().Add(item.GetHandleString());
					}
				}
			}
		}
		// Null, a single typed item, or a StepComplexItem, depending on the instance shape handled
		// above.
		return stepRepresentationItem;
	}
}
