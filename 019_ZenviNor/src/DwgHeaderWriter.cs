/*
 * Builds the default contents of a new DWG drawing: its header-variable table, its summary
 * information, the symbol-table control objects and the standard table entries a fresh drawing
 * starts with. CreateHeader and CreateSummaryInfo override members of DwgWriterBase, and the
 * private helpers build the individual pieces. Most Create* helpers take a handle from
 * Image.NextObjectHandle, set SoftOwner to the ObjectHandle of a control object, and register the
 * entry on the Image. The state they share is the Image and the *ControlObject properties.
 * InitControlObjects fills those properties, so it has to run before any helper that reads a
 * control object's ObjectHandle. Several values are repeated across methods, such as the 420 x 297
 * limits, the Standard styles and the UCS axes, and have to be changed together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.SummaryInfo;
using CadConsts = ZenviNor.FileFormats.Cad.CadConsts;

internal sealed partial class DwgHeaderWriter : DwgWriterBase
{
	/// <summary>
	/// Fills the header-variable table with fixed defaults. Each call passes the variable, a
	/// CadEntityAttribute tag for the kind of value, and the boxed value. The pairing is consistent
	/// throughout: Cad070, Cad280, Cad370 and Cad380 go with short; Cad040 goes with double;
	/// Cad001, Cad002 and Cad005 go with string; Cad290 goes with bool. Point variables go with a
	/// dictionary of coordinate tags.
	/// </summary>
	protected override void CreateHeader()
	{
		// An existing container is kept. A new one, wrapping an empty MemoryStream, is created
		// only when none is attached, so calling this on an image that already has a stream does
		// not replace it.
		if (this.Image.DataStreamContainer == null)
			Image.DataStreamContainer = new StreamContainer(new MemoryStream());
		// These version numbers are set independently of the ACADVER string added below, and
		// nothing here keeps the two in agreement.
		this.Image.ApplicationVersion = 33;
		this.Image.MaintenanceVersion = 0;
		DwgImage image = this.Image;
		// The code page is configured and applied to the image before the first header variable is
		// added.
		CodePageSettings codePageSettings = new CodePageSettings();
		codePageSettings.SetDefaultCodePage(CodePages.Cyrillic);
		image.ApplyCodePageSettings(codePageSettings);
		// The version text comes from the enum's ToString, which returns the member name for a
		// defined value, so ACADVER receives the text AC1024. Renaming that enum member would
		// change the stored string.
		CadConsts.CadHeaderAttribute CH_ACADVER = CadConsts.CadHeaderAttribute.ACADVER;
		CadEntityAttribute valueType = CadEntityAttribute.Cad001;
		CadConsts.CadAcadVersion cadAcadVersion = CadConsts.CadAcadVersion.AC1024;
		string valueString = cadAcadVersion.ToString();
		this.AddHeaderParameter(CH_ACADVER, valueType, (object)valueString);
		// REQUIREDVERSIONS is the only variable here that is boxed as a long (tag Cad160). The 0L
		// literal matters, because a boxed Int64 can only be unboxed as long.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.REQUIREDVERSIONS, CadEntityAttribute.Cad160, (object)0L);
		// The (short) casts make each boxed value an Int16 rather than an Int32. C# unboxing must
		// name the exact boxed type, so dropping a cast changes what any reader of these objects
		// gets. Every value in this run of Cad070 entries, up to PROXYGRAPHICS, is 0 or 1.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMASO, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSHO, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PLINEGEN, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ORTHOMODE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.REGENMODE, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.FILLMODE, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.QTEXTMODE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PSLTSCALE, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LIMCHECK, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USRTIMER, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SKPOLY, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ANGDIR, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SPLFRAME, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.MIRRTEXT, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.WORLDVIEW, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TILEMODE, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PLIMCHECK, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.VISRETAIN, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DISPSILH, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PELLIPSE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PROXYGRAPHICS, CadEntityAttribute.Cad070, (object)(short)1);
		// TREEDEPTH's 3020 is the largest positive short in this method. A constant above 32767
		// inside a (short) cast would be rejected at compile time.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TREEDEPTH, CadEntityAttribute.Cad070, (object)(short)3020);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LUNITS, CadEntityAttribute.Cad070, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LUPREC, CadEntityAttribute.Cad070, (object)(short)4);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.AUNITS, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.AUPREC, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ATTMODE, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PDMODE, CadEntityAttribute.Cad070, (object)(short)0);
		// The five USERI slots here, and the five USERR slots further down, are all zero, typed
		// short and double respectively.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERI1, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERI2, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERI3, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERI4, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERI5, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SPLINESEGS, CadEntityAttribute.Cad070, (object)(short)8);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SURFU, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SURFV, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SURFTYPE, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SURFTAB1, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SURFTAB2, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SPLINETYPE, CadEntityAttribute.Cad070, (object)(short)6);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SHADEDGE, CadEntityAttribute.Cad070, (object)(short)3);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SHADEDIF, CadEntityAttribute.Cad070, (object)(short)70);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UNITMODE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.MAXACTVP, CadEntityAttribute.Cad070, (object)(short)64);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ISOLINES, CadEntityAttribute.Cad070, (object)(short)4);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CMLJUST, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TEXTQLTY, CadEntityAttribute.Cad070, (object)(short)50);
		// From here on the Cad040 values are written as double literals such as 1.0 and 0.0, so
		// they box as System.Double. An integer literal such as 1 would box as Int32 instead.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LTSCALE, CadEntityAttribute.Cad040, (object)1.0);
		// TEXTSIZE 2.5 equals the LastHeight of the Standard text style created in
		// CreateDefaultTextStyle, and also equals DIMTXT below.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TEXTSIZE, CadEntityAttribute.Cad040, (object)2.5);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TRACEWID, CadEntityAttribute.Cad040, (object)1.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SKETCHINC, CadEntityAttribute.Cad040, (object)1.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.FILLETRAD, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.THICKNESS, CadEntityAttribute.Cad040, (object)0.0);
		// ANGBASE is the only angle tagged Cad050. Later angle-like values, such as DIMJOGANG and
		// LOFTANG1/2, use Cad040.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ANGBASE, CadEntityAttribute.Cad050, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PDSIZE, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PLINEWID, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERR1, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERR2, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERR3, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERR4, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.USERR5, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CHAMFERA, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CHAMFERB, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CHAMFERC, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CHAMFERD, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.FACETRES, CadEntityAttribute.Cad040, (object)0.5);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CMLSCALE, CadEntityAttribute.Cad040, (object)20.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CELTSCALE, CadEntityAttribute.Cad040, (object)1.0);
		// An empty string is still a value, distinct from null, so MENUNAME and the other empty
		// text variables are stored as present but blank.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.MENUNAME, CadEntityAttribute.Cad001, (object)"");
		// TDCREATE and TDUPDATE each call GetCurrentJulianDate separately, so the two stored
		// values can differ by the time that passes between the calls.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TDCREATE, CadEntityAttribute.Cad040, (object)this.GetCurrentJulianDate());
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TDUPDATE, CadEntityAttribute.Cad040, (object)this.GetCurrentJulianDate());
		// TDINDWG and TDUSRTIMER share one constant, which equals 10/86400 (that is, 1/8640).
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TDINDWG, CadEntityAttribute.Cad040, (object)0.00011574074074074075);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TDUSRTIMER, CadEntityAttribute.Cad040, (object)0.00011574074074074075);
		// CECOLOR is tagged Cad062, as INTERFERECOLOR is later. OBSCOLOR and INTERSECTIONCOLOR use
		// Cad070 for their values of 257.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CECOLOR, CadEntityAttribute.Cad062, (object)(short)256);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PSVPSCALE, CadEntityAttribute.Cad040, (object)0.0);
		// A point variable is passed as a dictionary from coordinate tag to boxed double. A 3D
		// point uses Cad010, Cad020 and Cad030; the 2D limits use only Cad010 and Cad020. Each
		// call builds its own dictionary instance, so no two variables share one.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PINSBASE, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		// Paper-space extents are stored as an all-zero box, unlike the model-space EXTMIN/EXTMAX
		// further down, which start inverted.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PEXTMIN, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PEXTMAX, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PLIMMIN, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			}
		});
		// The paper-space limits run from (0,0) to (420,297). This is the same rectangle as
		// LIMMIN/LIMMAX, the same height as the *Active viewport's ViewHeight, and the same as the
		// MaxLimits of the Model and A3 layouts, so these values should be changed together.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PLIMMAX, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 420.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 297.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PELEVATION, CadEntityAttribute.Cad040, (object)0.0);
		// The paper-space UCS is the identity frame: origin zero, X axis (1,0,0) and Y axis
		// (0,1,0). These are the same vectors given to UCSXDIR/UCSYDIR and to the viewport's
		// UcsXaxis/UcsYaxis. The two axes must stay perpendicular unit vectors for the frame to
		// remain orthonormal.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORG, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSXDIR, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 1.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSYDIR, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 1.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		// The UCS name, the orthographic reference and the base are empty Cad002 strings, and the
		// six per-view origins that follow are all zero points.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSNAME, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORTHOREF, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORTHOVIEW, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSBASE, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGTOP, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGBOTTOM, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGLEFT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGRIGHT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGFRONT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PUCSORGBACK, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INSBASE, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		// EXTMIN is 1E+20 on every axis and EXTMAX is -1E+20, so min exceeds max on each axis and
		// the stored box is empty. The Model and A3 layouts in GetDefaultLayouts use the same pair
		// of extremes.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.EXTMIN, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 1E+20
			},
			{
				CadEntityAttribute.Cad020,
				(object) 1E+20
			},
			{
				CadEntityAttribute.Cad030,
				(object) 1E+20
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.EXTMAX, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object)-1E+20
			},
			{
				CadEntityAttribute.Cad020,
				(object)-1E+20
			},
			{
				CadEntityAttribute.Cad030,
				(object)-1E+20
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LIMMIN, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LIMMAX, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 420.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 297.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ELEVATION, CadEntityAttribute.Cad040, (object)0.0);
		// The model-space UCS variables from here to UCSORGBACK repeat the paper-space PUCS values
		// one for one.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORG, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSXDIR, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 1.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSYDIR, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 1.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSNAME, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORTHOREF, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORTHOVIEW, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSBASE, CadEntityAttribute.Cad002, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGTOP, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGBOTTOM, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGLEFT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGRIGHT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGFRONT, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCSORGBACK, new Dictionary<CadEntityAttribute, object>()
		{
			{
				CadEntityAttribute.Cad010,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad020,
				(object) 0.0
			},
			{
				CadEntityAttribute.Cad030,
				(object) 0.0
			}
		});
		// DIMPOST and DIMAPOST use string.Empty where other variables use "". The two are the same
		// string value, so the difference has no effect.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMPOST, CadEntityAttribute.Cad001, (object)string.Empty);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMAPOST, CadEntityAttribute.Cad001, (object)string.Empty);
		// The dimension variables from here on repeat the fields set on the Standard style in
		// CreateDefaultDimensionStyle: DIMASZ 2.5 matches Dimasz, DIMEXO 0.625 matches Dimexo,
		// DIMDLI 3.75 matches Dimdli, and so on. Editing one side without the other makes the
		// header defaults disagree with the style.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSCALE, CadEntityAttribute.Cad040, (object)1.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMASZ, CadEntityAttribute.Cad040, (object)2.5);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMEXO, CadEntityAttribute.Cad040, (object)0.625);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMDLI, CadEntityAttribute.Cad040, (object)3.75);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMEXE, CadEntityAttribute.Cad040, (object)1.25);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMRND, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMDLE, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTP, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTM, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMFXL, CadEntityAttribute.Cad040, (object)1.0);
		// DIMJOGANG equals pi/4 to full double precision, the same literal as Dimjogang in the
		// style and half the LOFTANG values further down.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMJOGANG, CadEntityAttribute.Cad040, (object)0.7853981633974483);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTFILL, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTFILLCLR, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTOL, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLIM, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTIH, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTOH, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSE1, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSE2, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTAD, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMZIN, CadEntityAttribute.Cad070, (object)(short)8);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMAZIN, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMARCSYM, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTXT, CadEntityAttribute.Cad040, (object)2.5);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMCEN, CadEntityAttribute.Cad040, (object)2.5);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTSZ, CadEntityAttribute.Cad040, (object)0.0);
		// DIMALTF equals 1/25.4 rounded to 14 decimals (0.0393700787401574... becomes
		// 0.03937007874016). Dimaltf in the style uses the same literal.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTF, CadEntityAttribute.Cad040, (object)0.03937007874016);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLFAC, CadEntityAttribute.Cad040, (object)1.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTVP, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTFAC, CadEntityAttribute.Cad040, (object)1.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMGAP, CadEntityAttribute.Cad040, (object)0.625);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTRND, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALT, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTD, CadEntityAttribute.Cad070, (object)(short)3);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTOFL, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSAH, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTIX, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSOXD, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMCLRD, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMCLRE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMCLRT, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMADEC, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMDEC, CadEntityAttribute.Cad070, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTDEC, CadEntityAttribute.Cad070, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTU, CadEntityAttribute.Cad070, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTTD, CadEntityAttribute.Cad070, (object)(short)3);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMAUNIT, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMFRAC, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLUNIT, CadEntityAttribute.Cad070, (object)(short)2);
		// DIMDSEP is boxed as a short here, but the style stores the same 44 in a byte (Dimdsep).
		// A new value must fit in 0 to 255 for both to hold it unchanged.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMDSEP, CadEntityAttribute.Cad070, (object)(short)44);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTMOVE, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMJUST, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSD1, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSD2, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTOLJ, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTZIN, CadEntityAttribute.Cad070, (object)(short)8);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTZ, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTTZ, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMUPT, CadEntityAttribute.Cad070, (object)(short)0);
		// DIMATFIT here and Dimfit in the style are both 3. DIMFXLON and DIMTXTDIRECTION are
		// shorts with value 0 here, while the style holds them as bools set to false.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMATFIT, CadEntityAttribute.Cad070, (object)(short)3);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMFXLON, CadEntityAttribute.Cad070, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTXTDIRECTION, CadEntityAttribute.Cad070, (object)(short)0);
		// The factors DIMALTMZF and DIMMZF are both 100.0 and their suffix strings are empty. The
		// style mirrors these in DimAltMzf/DimMzf and DimAltMzs/DimMzs.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTMZF, CadEntityAttribute.Cad040, (object)100.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMALTMZS, CadEntityAttribute.Cad001, (object)string.Empty);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMMZF, CadEntityAttribute.Cad040, (object)100.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMMZS, CadEntityAttribute.Cad001, (object)string.Empty);
		// The arrow block names are empty Cad001 strings. The dimension line-type references that
		// follow use the Cad005 tag, also with empty values.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLDRBLK, CadEntityAttribute.Cad001, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMBLK, CadEntityAttribute.Cad001, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMBLK1, CadEntityAttribute.Cad001, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMBLK2, CadEntityAttribute.Cad001, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLTYPE, CadEntityAttribute.Cad005, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLTEX1, CadEntityAttribute.Cad005, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLTEX2, CadEntityAttribute.Cad005, (object)"");
		// DIMLWD and DIMLWE hold -2, the same values as Dimlwd/Dimlwe in the style. The short cast
		// keeps the sign.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLWD, CadEntityAttribute.Cad070, (object)(short)-2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMLWE, CadEntityAttribute.Cad070, (object)(short)-2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TSTACKALIGN, CadEntityAttribute.Cad070, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TSTACKSIZE, CadEntityAttribute.Cad070, (object)(short)70);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.HYPERLINKBASE, CadEntityAttribute.Cad001, (object)string.Empty);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.STYLESHEET, CadEntityAttribute.Cad001, (object)string.Empty);
		// These dictionary references use Cad005 with empty strings, so they name no object.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DICTIONARY_COLORS, CadEntityAttribute.Cad005, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DICTIONARY_LIGHTLIST, CadEntityAttribute.Cad005, (object)"");
		// CELWEIGHT is the only variable tagged Cad370, and CEPSNTYPE below is the only one tagged
		// Cad380. Both carry shorts.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CELWEIGHT, CadEntityAttribute.Cad370, (object)(short)-1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.ENDCAPS, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.JOINSTYLE, CadEntityAttribute.Cad280, (object)(short)0);
		// Boolean variables go through Cad290 with boxed bool values rather than 0/1 shorts, so
		// any reader of a Cad290 entry sees System.Boolean.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LWDISPLAY, CadEntityAttribute.Cad290, (object)(false));
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.XEDIT, CadEntityAttribute.Cad290, (object)(true));
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.EXTNAMES, CadEntityAttribute.Cad290, (object)(true));
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PSTYLEMODE, CadEntityAttribute.Cad290, (object)(true));
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.OLESTARTUP, CadEntityAttribute.Cad290, (object)(false));
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INSUNITS, CadEntityAttribute.Cad070, (object)(short)4);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CEPSNTYPE, CadEntityAttribute.Cad380, (object)(short)0);
		// Both GUID variables are fixed literals, so every header this method builds carries the
		// same FINGERPRINTGUID and VERSIONGUID. Nothing here generates a new one per drawing.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.FINGERPRINTGUID, CadEntityAttribute.Cad002, (object)"{CF2CDD2D-84C3-422B-BCDA-5D2FD064344F}");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.VERSIONGUID, CadEntityAttribute.Cad002, (object)"{F01043E0-6102-46B7-A9F3-D8F4922B06EA}");
		// The Cad280 values are boxed as short even though the largest of them, 127, would fit in
		// a byte.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SORTENTS, CadEntityAttribute.Cad280, (object)(short)127);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INDEXCTL, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.HIDETEXT, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.XCLIPFRAME, CadEntityAttribute.Cad280, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMASSOC, CadEntityAttribute.Cad280, (object)(short)2);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.HALOGAP, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.OBSCOLOR, CadEntityAttribute.Cad070, (object)(short)257);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INTERSECTIONCOLOR, CadEntityAttribute.Cad070, (object)(short)257);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.OBSLTYPE, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INTERSECTIONDISPLAY, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PROJECTNAME, CadEntityAttribute.Cad001, (object)string.Empty);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CAMERADISPLAY, CadEntityAttribute.Cad290, (object)(false));
		// The camera and solid-modelling values from STEPSPERSEC to PSOLHEIGHT are doubles, except
		// SOLIDHIST and SHOWHIST, which are Cad280 shorts.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.STEPSPERSEC, CadEntityAttribute.Cad040, (object)2.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.STEPSIZE, CadEntityAttribute.Cad040, (object)6.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute._3DDWFPREC, CadEntityAttribute.Cad040, (object)2.0);
		// LENSLENGTH 50.0 matches the LensLength given to the *Active viewport in
		// CreateActiveViewport.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LENSLENGTH, CadEntityAttribute.Cad040, (object)50.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CAMERAHEIGHT, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SOLIDHIST, CadEntityAttribute.Cad280, (object)(short)0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SHOWHIST, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PSOLWIDTH, CadEntityAttribute.Cad040, (object)5.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.PSOLHEIGHT, CadEntityAttribute.Cad040, (object)80.0);
		// LOFTANG1 and LOFTANG2 both equal pi/2 (1.5707963267948966), which is twice the DIMJOGANG
		// value.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTANG1, CadEntityAttribute.Cad040, (object)1.5707963267948966);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTANG2, CadEntityAttribute.Cad040, (object)1.5707963267948966);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTMAG1, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTMAG2, CadEntityAttribute.Cad040, (object)0.0);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTPARAM, CadEntityAttribute.Cad070, (object)(short)7);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LOFTNORMALS, CadEntityAttribute.Cad280, (object)(short)1);
		// LATITUDE, LONGITUDE and TIMEZONE are fixed literals that are not read from the machine
		// or the Image, so every header gets the same values.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LATITUDE, CadEntityAttribute.Cad040, (object)37.795);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LONGITUDE, CadEntityAttribute.Cad040, (object)-122.394);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.NORTHDIRECTION, CadEntityAttribute.Cad040, (object)0.0);
		// At -8000, TIMEZONE has the largest magnitude of any short in this method, and it is
		// still inside the short range of -32768 to 32767.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TIMEZONE, CadEntityAttribute.Cad070, (object)(short)-8000);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LIGHTGLYPHDISPLAY, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TILEMODELIGHTSYNCH, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DWFFRAME, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DGNFRAME, CadEntityAttribute.Cad280, (object)(short)1);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INTERFERECOLOR, CadEntityAttribute.Cad062, (object)(short)1);
		// The three visual-style references use different tags (Cad345, Cad346 and Cad349), but
		// all carry empty strings, so none of them points at a handle.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INTERFEREOBJVS, CadEntityAttribute.Cad345, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.INTERFEREVPVS, CadEntityAttribute.Cad346, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DRAGVS, CadEntityAttribute.Cad349, (object)"");
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CSHADOW, CadEntityAttribute.Cad280, (object)(short)0);
		// SHADOWPLANELOCATION is the last variable. CreateHeader adds no table objects; those come
		// from the separate Create* helpers.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.SHADOWPLANELOCATION, CadEntityAttribute.Cad040, (object)0.0);
	}

	/// <summary>
	/// Replaces the image's summary information with a new record. Every text field is null except
	/// LastSavedBy, which gets a fixed name string. EditingTime is five seconds and CreateDateTime
	/// is the current UTC time.
	/// </summary>
	protected override void CreateSummaryInfo()
	{
		SummaryInfoData summaryInfo = new SummaryInfoData()
		{
			Title = (string)null,
			Subject = (string)null,
			Author = (string)null,
			Keywords = (string)null,
			Comments = (string)null,
			LastSavedBy = "Aspose.Net",
			RevisionNumber = (string)null,
			HyperlinkBase = (string)null,
			EditingTime = new TimeSpan(0, 0, 5),
			CreateDateTime = DateTime.UtcNow
		};
		// UtcNow is read a second time here instead of reusing CreateDateTime. So ModifiedDateTime
		// is five seconds after this later read, which normally places it a few ticks more than
		// five seconds after CreateDateTime.
		DateTime utcNow1 = DateTime.UtcNow;
		summaryInfo.ModifiedDateTime = utcNow1.AddSeconds(5.0);
		// The object is fully built, ModifiedDateTime included, before it is handed to
		// SetSummaryInfo.
		this.Image.Header.SetSummaryInfo(summaryInfo);
	}

	/// <summary>
	/// Creates the nine symbol-table control objects and stores each one's handle as a header
	/// variable. The Create* helpers read these properties through ObjectHandle and
	/// CadSymbolTableGroupCodes, so this method has to run before them. Otherwise they dereference
	/// an unset property.
	/// </summary>
	private void InitControlObjects()
	{
		// HANDSEED is added, from a resource string, before any control object is created.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.HANDSEED, CadEntityAttribute.Cad005, (object)ResourceStrings2.GetString(-923326934));
		// The control objects are created in a fixed sequence: block, layer, style, line type,
		// view, UCS, viewport, app id and dimension style.
		this.BlockControlObject = this.CreateControlObject();
		this.LayerControlObject = this.CreateControlObject();
		this.StyleControlObject = this.CreateControlObject();
		// The handle returned here is discarded. It sits between the style and line-type control
		// objects, so moving or removing this call can change the handles that later objects in
		// this method and in the Create* helpers receive.
		this.Image.NextObjectHandle();
		this.LineTypeControlObject = this.CreateControlObject();
		this.ViewControlObject = this.CreateControlObject();
		this.UcsControlObject = this.CreateControlObject();
		this.VportControlObject = this.CreateControlObject();
		this.AppIdControlObject = this.CreateControlObject();
		this.DimStyleControlObject = this.CreateControlObject();
		// A second discarded handle follows the dimension-style control object. It comes before
		// the header entries are written and before any table entry made by the Create* helpers.
		this.Image.NextObjectHandle();
		// The header entries are added only after all nine objects exist, so every ObjectHandle
		// read here is already assigned. Like HANDSEED, each one is tagged Cad005.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.BLOCK_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.BlockControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LAYER_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.LayerControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.STYLE_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.StyleControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.LINETYPE_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.LineTypeControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.VIEW_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.ViewControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.UCS_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.UcsControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.VPORT_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.VportControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.APPID_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.AppIdControlObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT, CadEntityAttribute.Cad005, (object)this.DimStyleControlObject.ObjectHandle);
	}

	/// <summary>
	/// Creates layer "0", owned by the layer control object, adds it to the LayersList the image
	/// already holds, and points CLAYER at it. plotStyleHandle is stored exactly as given, with no
	/// check.
	/// </summary>
	private CadLayerTable CreateDefaultLayer(string plotStyleHandle)
	{
		CadLayerTable cadLayerTable2 = new CadLayerTable();
		cadLayerTable2.ObjectHandle = this.Image.NextObjectHandle();
		// If InitControlObjects has not yet filled LayerControlObject, reading its ObjectHandle
		// throws a NullReferenceException.
		cadLayerTable2.SoftOwner = this.LayerControlObject.ObjectHandle;
		cadLayerTable2.Name = "0";
		cadLayerTable2.PlotFlag = new bool?(true);
		cadLayerTable2.LineWeight = (short)-3;
		cadLayerTable2.ColorId = (short)7;
		cadLayerTable2.PlotStyleHandle = plotStyleHandle;
		// The image's existing layer list is kept and receives the new entry. The text style,
		// line-type and dimension-style helpers instead install a freshly built collection.
		this.Image.LayersList.CadSymbolTableGroupCodes = this.LayerControlObject;
		this.Image.LayersList.Add(cadLayerTable2);
		// CLAYER is tagged Cad008 and receives the layer's handle, not its name.
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.CLAYER, CadEntityAttribute.Cad008, (object)cadLayerTable2.ObjectHandle);
		return cadLayerTable2;
	}

	/// <summary>
	/// Creates the Standard text style and puts it in a new styles list that replaces Image.Styles.
	/// Both TEXTSTYLE and DIMTXSTY are pointed at its handle, and both are tagged Cad007.
	/// </summary>
	private CadStyleTableObject CreateDefaultTextStyle()
	{
		CadStyleTableObject cadStyleTableObject = new CadStyleTableObject();
		cadStyleTableObject.ObjectHandle = this.Image.NextObjectHandle();
		cadStyleTableObject.SoftOwner = this.StyleControlObject.ObjectHandle;
		cadStyleTableObject.StyleFlag = 16;
		cadStyleTableObject.WidthFactor = 1.0;
		// LastHeight 2.5 matches TEXTSIZE and DIMTXT in the header.
		cadStyleTableObject.LastHeight = 2.5;
		cadStyleTableObject.PrimaryFontName = "simplex.shx";
		cadStyleTableObject.BigFontName = string.Empty;
		cadStyleTableObject.StyleName = "Standard";
		CadStylesList styles = new CadStylesList();
		styles.CadSymbolTableGroupCodes = this.StyleControlObject;
		styles.Add(cadStyleTableObject);
		// Assigning a new list drops any styles the image held before this call.
		this.Image.Styles = styles;
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.TEXTSTYLE, CadEntityAttribute.Cad007, (object)cadStyleTableObject.ObjectHandle);
		this.AddHeaderParameter(CadConsts.CadHeaderAttribute.DIMTXSTY, CadEntityAttribute.Cad007, (object)cadStyleTableObject.ObjectHandle);
		return cadStyleTableObject;
	}

	/// <summary>
	/// Creates the application id entry, owned by the app-id control object, and registers it in
	/// the image's existing AppIdTables, keyed by its AppName.
	/// </summary>
	private CadAppIdTableObject CreateDefaultAppId()
	{
		CadAppIdTableObject cadAppIdTableObject2 = new CadAppIdTableObject();
		cadAppIdTableObject2.ObjectHandle = this.Image.NextObjectHandle();
		cadAppIdTableObject2.SoftOwner = this.AppIdControlObject.ObjectHandle;
		cadAppIdTableObject2.AppName = "ACAD";
		this.Image.AppIdTables.CadSymbolTableGroupCodes = this.AppIdControlObject;
		var appIdTables = this.Image.AppIdTables;
		var appName = cadAppIdTableObject2.AppName;
		// The key is read back from AppName, so renaming the app id also changes the key it is
		// stored under.
		appIdTables.Add(appName, cadAppIdTableObject2);
		return cadAppIdTableObject2;
	}

	/// <summary>
	/// Creates the ByLayer, ByBlock and Continuous line types, all owned by the line-type control
	/// object. They go into a new dictionary that replaces Image.LineTypes and are returned in
	/// creation order.
	/// </summary>
	private (CadLineTypeTableObject layerByObject, CadLineTypeTableObject LayerByBlock, CadLineTypeTableObject ContinuousLineType) CreateDefaultLineTypes()
	{
		CadLineTypeTableObject lineTypeTableObject1 = new CadLineTypeTableObject();
		// Handles are drawn in the order ByLayer, ByBlock, Continuous, and reordering these blocks
		// changes which entry gets which handle.
		lineTypeTableObject1.ObjectHandle = this.Image.NextObjectHandle();
		lineTypeTableObject1.SoftOwner = this.LineTypeControlObject.ObjectHandle;
		lineTypeTableObject1.Name = "ByLayer";
		lineTypeTableObject1.Description = string.Empty;
		lineTypeTableObject1.AlignmentCode = (byte)65;
		CadLineTypeTableObject lineTypeTableObject2 = new CadLineTypeTableObject();
		lineTypeTableObject2.ObjectHandle = this.Image.NextObjectHandle();
		lineTypeTableObject2.SoftOwner = this.LineTypeControlObject.ObjectHandle;
		lineTypeTableObject2.Name = "ByBlock";
		lineTypeTableObject2.Description = string.Empty;
		lineTypeTableObject2.AlignmentCode = (byte)65;
		CadLineTypeTableObject lineTypeTableObject3 = new CadLineTypeTableObject();
		lineTypeTableObject3.ObjectHandle = this.Image.NextObjectHandle();
		lineTypeTableObject3.SoftOwner = this.LineTypeControlObject.ObjectHandle;
		lineTypeTableObject3.Name = "Continuous";
		lineTypeTableObject3.Description = "Solid line";
		lineTypeTableObject3.AlignmentCode = (byte)65;
		CadLineTypesDictionary lineTypes = new CadLineTypesDictionary();
		lineTypes.CadSymbolTableGroupCodes = this.LineTypeControlObject;
		// The keys are the lower-cased names ("bylayer", "byblock", "continuous"), while each Name
		// keeps its original casing, so lookups must use the lower-case form. The ToLower call
		// here uses the current culture.
		lineTypes.Add(lineTypeTableObject1.Name.ToLower(), lineTypeTableObject1);
		lineTypes.Add(lineTypeTableObject2.Name.ToLower(), lineTypeTableObject2);
		lineTypes.Add(lineTypeTableObject3.Name.ToLower(), lineTypeTableObject3);
		this.Image.LineTypes = lineTypes;
		// The first tuple element is named layerByObject and holds the ByLayer entry. The second
		// holds ByBlock and the third Continuous.
		return (lineTypeTableObject1, lineTypeTableObject2, lineTypeTableObject3);
	}

	/// <summary>
	/// Builds the Standard dimension style, owned by the dimension-style control object, and
	/// installs it in a new dictionary that replaces Image.DimensionStyles. The dictionary key is
	/// StyleName as given, not lower-cased as the line-type keys are.
	/// </summary>
	private CadDimensionStyleTable CreateDefaultDimensionStyle()
	{
		CadDimensionStyleTable dimensionStyleTable = new CadDimensionStyleTable();
		dimensionStyleTable.StyleName = "Standard";
		dimensionStyleTable.ObjectHandle = this.Image.NextObjectHandle();
		dimensionStyleTable.SoftOwner = this.DimStyleControlObject.ObjectHandle;
		// Each field set below repeats the matching DIM* header variable from CreateHeader. Fields
		// not set here keep whatever the CadDimensionStyleTable constructor gives them, even where
		// the header has its own value, for example DIMTOL.
		dimensionStyleTable.Dimpost = string.Empty;
		dimensionStyleTable.Dimapost = string.Empty;
		dimensionStyleTable.Dimscale = 1.0;
		dimensionStyleTable.Dimasz = 2.5;
		dimensionStyleTable.Dimexo = 0.625;
		dimensionStyleTable.Dimdli = 3.75;
		dimensionStyleTable.Dimexe = 1.25;
		dimensionStyleTable.Dimfxl = 1.0;
		dimensionStyleTable.Dimjogang = 0.7853981633974483;
		dimensionStyleTable.Dimtad = 1;
		dimensionStyleTable.Dimzin = 8;
		dimensionStyleTable.Dimtxt = 2.5;
		dimensionStyleTable.Dimcen = 2.5;
		dimensionStyleTable.Dimaltf = 0.03937007874016;
		dimensionStyleTable.Dimlfac = 1.0;
		dimensionStyleTable.Dimtfac = 1.0;
		dimensionStyleTable.Dimgap = 0.625;
		dimensionStyleTable.Dimaltd = 3;
		dimensionStyleTable.Dimtofl = 1;
		dimensionStyleTable.Dimdec = 2;
		dimensionStyleTable.Dimtdec = 2;
		dimensionStyleTable.Dimaltu = 2;
		dimensionStyleTable.Dimalttd = 3;
		dimensionStyleTable.Dimlunit = 2;
		dimensionStyleTable.Dimdsep = (byte)44;
		dimensionStyleTable.Dimtzin = 8;
		dimensionStyleTable.Dimfit = 3;
		// Dimfxlon and DimTxtDirection are bools here, while the header holds the same settings as
		// shorts equal to 0.
		dimensionStyleTable.Dimfxlon = false;
		dimensionStyleTable.DimTxtDirection = false;
		dimensionStyleTable.DimAltMzf = 100.0;
		dimensionStyleTable.DimMzf = 100.0;
		dimensionStyleTable.DimAltMzs = string.Empty;
		dimensionStyleTable.DimMzs = string.Empty;
		dimensionStyleTable.Dimlwd = (short)-2;
		dimensionStyleTable.Dimlwe = (short)-2;
		CadDimensionDictionary dimensionStyles = new CadDimensionDictionary();
		dimensionStyles.CadSymbolTableGroupCodes = this.DimStyleControlObject;
		// StyleName is passed as the key, so renaming the style also renames its dictionary entry.
		dimensionStyles.Add(dimensionStyleTable.StyleName, dimensionStyleTable);
		this.Image.DimensionStyles = dimensionStyles;
		return dimensionStyleTable;
	}

	/// <summary>
	/// Creates the *Active viewport, owned by the viewport control object, and adds it to the
	/// ViewPorts collection the image already holds.
	/// </summary>
	private CadVportTableObject CreateActiveViewport()
	{
		CadVportTableObject cadVportTableObject2 = new CadVportTableObject();
		cadVportTableObject2.ObjectHandle = this.Image.NextObjectHandle();
		cadVportTableObject2.SoftOwner = this.VportControlObject.ObjectHandle;
		cadVportTableObject2.Name = "*Active";
		// ViewHeight 297 is the Y size of the 420 x 297 limits. The centre's Y of 148.5 is half of
		// it, so the view is vertically centred on those limits.
		cadVportTableObject2.ViewHeight = 297.0;
		// With ViewHeight 297, this ratio gives a visible width of about 297 x 1.97297, roughly
		// 585.97 units.
		cadVportTableObject2.ViewAspectRatio = 1.9729729728503287;
		cadVportTableObject2.UseAspectRatio = false;
		cadVportTableObject2.CenterPoint = new Cad2DPoint(344.1869158878504, 148.5);
		cadVportTableObject2.ViewDirection = new Cad3DPoint(0.0, 0.0, 1.0);
		cadVportTableObject2.LensLength = 50.0;
		cadVportTableObject2.ViewMode = (short)16;
		cadVportTableObject2.DefaultLights = true;
		cadVportTableObject2.DefaultLightType = (byte)1;
		cadVportTableObject2.AmbientColor1 = 250;
		cadVportTableObject2.UpperRight = new Cad2DPoint(1.0, 1.0);
		cadVportTableObject2.CircleSides = (short)100;
		cadVportTableObject2.FastZoom = (short)1;
		cadVportTableObject2.UcsIcon = (short)3;
		cadVportTableObject2.GridOnOff = (short)1;
		// Grid and snap spacing are both 10 x 10. GridOnOff and MajorGridLines are set alongside
		// them.
		cadVportTableObject2.GridSpacing = new Cad2DPoint(10.0, 10.0);
		cadVportTableObject2.SnapSpacing = new Cad2DPoint(10.0, 10.0);
		// These axes are the same unit vectors as UCSXDIR/UCSYDIR and PUCSXDIR/PUCSYDIR in the
		// header.
		cadVportTableObject2.UcsXaxis = new Cad3DPoint(1.0, 0.0, 0.0);
		cadVportTableObject2.UcsYaxis = new Cad3DPoint(0.0, 1.0, 0.0);
		cadVportTableObject2.Flags = (short)3;
		cadVportTableObject2.MajorGridLines = (short)5;
		// The group codes are set on the image's existing collection before the entry is added to
		// it.
		this.Image.ViewPorts.CadSymbolTableGroupCodes = this.VportControlObject;
		this.Image.ViewPorts.Add(cadVportTableObject2);
		return cadVportTableObject2;
	}

	/// <summary>
	/// Builds a multileader style object with a new handle and fixed settings. It sets no SoftOwner
	/// and adds the object to no image collection; attaching it is left to the caller. Numreactors
	/// is set to 1, but no reactor is recorded here.
	/// </summary>
	private CadMLeaderStyleObject CreateDefaultMLeaderStyle()
	{
		CadMLeaderStyleObject mleaderStyleObject = new CadMLeaderStyleObject();
		mleaderStyleObject.ObjectHandle = this.Image.NextObjectHandle();
		mleaderStyleObject.Numreactors = 1;
		// Each value is wrapped in a nullable constructor matching the property type (short?,
		// int?, double? or bool?), so each property set here holds a concrete value.
		mleaderStyleObject.LeaderLineType = new short?((short)2);
		mleaderStyleObject.LeaderLineWeight = new short?((short)1);
		mleaderStyleObject.PropertyOverrideFlag = new int?(2);
		mleaderStyleObject.ScaleFactor = new double?(0.0);
		mleaderStyleObject.DoglegLength = new double?(0.0);
		mleaderStyleObject.TextLeftAttachmentType = new short?((short)1);
		mleaderStyleObject.LeadeLineColor = new int?(0);
		mleaderStyleObject.TextColor = new int?(-2);
		mleaderStyleObject.EnableLanding = new bool?(true);
		mleaderStyleObject.ArrowheadSize = new double?(2.0);
		mleaderStyleObject.EnableDogleg = new bool?(true);
		mleaderStyleObject.BlockContentRotation = new double?(8.0);
		mleaderStyleObject.BlockAttributeWidth = new double?(4.0);
		mleaderStyleObject.TextAngleType = new short?((short)1);
		mleaderStyleObject.TextAlignInIPE = new short?((short)1);
		mleaderStyleObject.TextAlignmentType = new short?((short)1);
		mleaderStyleObject.BlockContentConnectionType = new short?((short)0);
		mleaderStyleObject.BlockContentColor = new int?(0);
		mleaderStyleObject.TextHeight = new double?(4.0);
		mleaderStyleObject.EnableFrameText = new bool?(false);
		mleaderStyleObject.EnableAnnotative = new bool?(false);
		mleaderStyleObject.LandingGap = new double?(4.0);
		mleaderStyleObject.ArrowheadIndex = new int?(0);
		mleaderStyleObject.FirstSegmentAngle = new double?(1.0);
		mleaderStyleObject.SecondSegmentAngle = new double?(1.0);
		mleaderStyleObject.LandingDistance = new double?(1.0);
		mleaderStyleObject.EnableAnnotationScale = new bool?(true);
		mleaderStyleObject.TextWidth = new double?(0.0);
		mleaderStyleObject.TextDirectionNegative = new bool?(true);
		mleaderStyleObject.BlockAttributeIndex = new short?((short)0);
		mleaderStyleObject.ContentScale = new double?(1.0);
		mleaderStyleObject.EnableOverallScale = new bool?(true);
		mleaderStyleObject.EnableUseDefaultContent = new bool?(false);
		mleaderStyleObject.OverallScale = new double?(3.75);
		mleaderStyleObject.TextAttachmentDirection = new short?((short)0);
		mleaderStyleObject.TopTextAttachmentDirection = new short?((short)9);
		mleaderStyleObject.BottomTextAttachmentDirection = new short?((short)9);
		return mleaderStyleObject;
	}

	/// <summary>
	/// Builds the Standard table style, with one table-wide cell style and three named cell styles.
	/// tableObjectOwner becomes SoftOwner. textStyleObject becomes the text style handle of the
	/// three named cells, and cellBordersData goes to CreateCellBorders for each of them. The
	/// table-wide content gets "0" and an empty border string instead. Like the multileader style,
	/// the result is returned without being added to the image.
	/// </summary>
	private CadTableStyle CreateDefaultTableStyle(
      string tableObjectOwner,
      string textStyleObject,
      string cellBordersData)
	{
		// Initializer members run in textual order, so the handle is drawn before
		// CreateCellBorders runs for the table-wide content and before any named cell is built.
		CadTableStyle cadTableStyle = new CadTableStyle()
		{
			ObjectHandle = this.Image.NextObjectHandle(),
			SoftOwner = tableObjectOwner,
			Numreactors = 1,
			Unknown1 = 0,
			Description = "Standard",
			Unknown2 = 8,
			Unknown3 = 101,
			TableStyleContent = {
				CellStyleType = 5,
				DataFlags = 1,
				BackgroundColor = 18,
				ContentLayoutFlags = 1,
				ValueDataType = 512,
				ValueFormatString = string.Empty,
				BlockScale = 1.0,
				CellAlignment = 1,
				TextHeight = 0.18,
				MarginFlag = 1,
				VerticalMargin = 1.5,
				HorizontalMargin = 1.5,
				BottomMargin = 1.5,
				RightMargin = 1.5,
				MarginHorizontalSpacing = 0.18,
				MarginVerticalSpacing = 0.18,
				CellStyleId = 4,
				CellStyleClass = 2,
				CellStyleName = "Unknown Tablewide Data",
				TextStyleHandle = "0",
				CellBorders = this.CreateCellBorders(string.Empty)
			},
			TableStyleCellList = new List<CadTableStyleCell>(),
			UnknownHardOwner = "0"
		};
		// This is the Title cell: id 1, class 1, alignment 5, text height 6.0, and the only cell
		// with MergeFlags 32768. Its Unknown1 repeats the CellStyleId, as it does for the other
		// two cells.
		CadTableStyleCell styleCell1 = new CadTableStyleCell();
		// Writing through CellContent relies on the CadTableStyleCell constructor creating that
		// object.
		styleCell1.CellContent.Unknown1 = 1;
		styleCell1.CellContent.CellStyleType = 5;
		styleCell1.CellContent.DataFlags = 1;
		styleCell1.CellContent.MergeFlags = 32768;
		styleCell1.CellContent.BackgroundColor = 18;
		styleCell1.CellContent.ContentLayoutFlags = 1;
		styleCell1.CellContent.ValueDataType = 512;
		styleCell1.CellContent.ValueFormatString = string.Empty;
		styleCell1.CellContent.BlockScale = 1.0;
		styleCell1.CellContent.CellAlignment = 5;
		styleCell1.CellContent.TextHeight = 6.0;
		styleCell1.CellContent.MarginFlag = 1;
		styleCell1.CellContent.VerticalMargin = 1.5;
		styleCell1.CellContent.HorizontalMargin = 1.5;
		styleCell1.CellContent.BottomMargin = 1.5;
		styleCell1.CellContent.RightMargin = 1.5;
		styleCell1.CellContent.MarginHorizontalSpacing = 4.5;
		styleCell1.CellContent.MarginVerticalSpacing = 4.5;
		styleCell1.CellContent.CellStyleId = 1;
		styleCell1.CellContent.CellStyleClass = 1;
		styleCell1.CellContent.CellStyleName = "Title";
		styleCell1.CellContent.TextStyleHandle = textStyleObject;
		styleCell1.CellContent.CellBorders = this.CreateCellBorders(cellBordersData);
		CadTableStyleCell styleCell2 = new CadTableStyleCell();
		styleCell2.CellContent.Unknown1 = 2;
		styleCell2.CellContent.CellStyleType = 5;
		styleCell2.CellContent.DataFlags = 1;
		// Unlike the Title cell, Header and Data also set PropertyOverrideFlags1, PropertyFlags,
		// ValueUnitType, Rotation and ContentColor to zero. The Title cell keeps its constructor
		// values for those.
		styleCell2.CellContent.PropertyOverrideFlags1 = 0;
		styleCell2.CellContent.MergeFlags = 0;
		styleCell2.CellContent.BackgroundColor = 18;
		styleCell2.CellContent.ContentLayoutFlags = 1;
		styleCell2.CellContent.PropertyFlags = 0;
		styleCell2.CellContent.ValueDataType = 512;
		styleCell2.CellContent.ValueUnitType = 0;
		styleCell2.CellContent.ValueFormatString = string.Empty;
		styleCell2.CellContent.Rotation = 0.0;
		styleCell2.CellContent.BlockScale = 1.0;
		styleCell2.CellContent.CellAlignment = 5;
		styleCell2.CellContent.ContentColor = 0;
		styleCell2.CellContent.TextHeight = 4.5;
		styleCell2.CellContent.MarginFlag = 1;
		styleCell2.CellContent.VerticalMargin = 1.5;
		styleCell2.CellContent.HorizontalMargin = 1.5;
		styleCell2.CellContent.BottomMargin = 1.5;
		styleCell2.CellContent.RightMargin = 1.5;
		styleCell2.CellContent.MarginHorizontalSpacing = 4.5;
		styleCell2.CellContent.MarginVerticalSpacing = 4.5;
		styleCell2.CellContent.CellStyleId = 2;
		styleCell2.CellContent.CellStyleClass = 1;
		styleCell2.CellContent.CellStyleName = "Header";
		styleCell2.CellContent.TextStyleHandle = textStyleObject;
		styleCell2.CellContent.CellBorders = this.CreateCellBorders(cellBordersData);
		CadTableStyleCell styleCell3 = new CadTableStyleCell();
		// Data differs from Header only in Unknown1 and id (3), alignment (2 instead of 5), class
		// (2 instead of 1) and name. Text height, margins and spacing are the same.
		styleCell3.CellContent.Unknown1 = 3;
		styleCell3.CellContent.CellStyleType = 5;
		styleCell3.CellContent.DataFlags = 1;
		styleCell3.CellContent.PropertyOverrideFlags1 = 0;
		styleCell3.CellContent.MergeFlags = 0;
		styleCell3.CellContent.BackgroundColor = 18;
		styleCell3.CellContent.ContentLayoutFlags = 1;
		styleCell3.CellContent.PropertyFlags = 0;
		styleCell3.CellContent.ValueDataType = 512;
		styleCell3.CellContent.ValueUnitType = 0;
		styleCell3.CellContent.ValueFormatString = string.Empty;
		styleCell3.CellContent.Rotation = 0.0;
		styleCell3.CellContent.BlockScale = 1.0;
		styleCell3.CellContent.CellAlignment = 2;
		styleCell3.CellContent.ContentColor = 0;
		styleCell3.CellContent.TextHeight = 4.5;
		styleCell3.CellContent.MarginFlag = 1;
		styleCell3.CellContent.VerticalMargin = 1.5;
		styleCell3.CellContent.HorizontalMargin = 1.5;
		styleCell3.CellContent.BottomMargin = 1.5;
		styleCell3.CellContent.RightMargin = 1.5;
		styleCell3.CellContent.MarginHorizontalSpacing = 4.5;
		styleCell3.CellContent.MarginVerticalSpacing = 4.5;
		styleCell3.CellContent.CellStyleId = 3;
		styleCell3.CellContent.CellStyleClass = 2;
		styleCell3.CellContent.CellStyleName = "Data";
		styleCell3.CellContent.TextStyleHandle = textStyleObject;
		styleCell3.CellContent.CellBorders = this.CreateCellBorders(cellBordersData);
		// The cells are added in the order Title, Header, Data, matching ids 1 to 3. The
		// table-wide style with id 4 is held in TableStyleContent, not in this list.
		cadTableStyle.TableStyleCellList.Add(styleCell1);
		cadTableStyle.TableStyleCellList.Add(styleCell2);
		cadTableStyle.TableStyleCellList.Add(styleCell3);
		return cadTableStyle;
	}

	/// <summary>
	/// Returns a new list on every call, with three entries of key name, byte and CadLayout. For
	/// the paper layouts the key carries a "_PS_" prefix that LayoutName lacks; for "Model" the two
	/// match. The tuple byte and the layout's TabOrder differ: Model has 1 and 1, A3 has 2 and 0,
	/// A4 has 0 and 2. Code reading tabOrder therefore gets a different number from TabOrder.
	/// </summary>
	private List<(string layoutName, byte tabOrder, CadLayout layout)> GetDefaultLayouts()
	{
		// The Model and A3 layouts share MaxLimits of 420 x 297 and the inverted 1E+20 / -1E+20
		// extents used for EXTMIN/EXTMAX, while the A4 layout has zero limits and zero extents.
		// Only the A3 layout has the ModelType flag and non-zero side margins: 6.35 left and
		// bottom, 6.35000508 right and top.
		return new List<(string, byte, CadLayout)>()
      {
        (
          "Model",
          (byte) 1,
          new CadLayout()
          {
            LayoutName = "Model",
            PlotLayoutFlag = CadPlotLayoutFlag.UseStandardScale | CadPlotLayoutFlag.PlotPlotStyles | CadPlotLayoutFlag.PrintLineWeights | CadPlotLayoutFlag.DrawViewportsFirst,
            TabOrder = 1,
            MaxLimits = new Cad2DPoint(420.0, 297.0),
            PaperSize = string.Empty,
            PlotPaperSize = new CadSize(0.0, 0.0),
            PlotType = CadPlotType.LayoutInformation,
            StandardScaleType = CadPlotStandardScaleType.Scale1To1,
            MinExtents = new Cad3DPoint(1E+20, 1E+20, 1E+20),
            MaxExtents = new Cad3DPoint(-1E+20, -1E+20, -1E+20)
          }
        ),
        (
          "_PS_A3_LPortrait",
          (byte) 2,
          new CadLayout()
          {
            LayoutName = "A3_LPortrait",
            PlotLayoutFlag = CadPlotLayoutFlag.UseStandardScale | CadPlotLayoutFlag.PlotPlotStyles | CadPlotLayoutFlag.PrintLineWeights | CadPlotLayoutFlag.DrawViewportsFirst | CadPlotLayoutFlag.ModelType,
            TabOrder = 0,
            MaxLimits = new Cad2DPoint(420.0, 297.0),
            PaperSize = "A3 (297.00 x 420.00 MM)",
            PlotPaperSize = new CadSize(215.89999999999998, 279.4),
            PlotType = CadPlotType.LastScreenDisplay,
            StandardScaleType = CadPlotStandardScaleType.ScaledToFit,
            LeftSideSize = 6.35,
            BottomSize = 6.35,
            RightSideSize = 6.35000508,
            TopSize = 6.35000508,
            MinExtents = new Cad3DPoint(1E+20, 1E+20, 1E+20),
            MaxExtents = new Cad3DPoint(-1E+20, -1E+20, -1E+20)
          }
        ),
        (
          "_PS_A4_LPortrait_-_Color",
          (byte) 0,
          new CadLayout()
          {
            LayoutName = "A4_LPortrait_-_Color",
            PlotLayoutFlag = CadPlotLayoutFlag.UseStandardScale | CadPlotLayoutFlag.PlotPlotStyles | CadPlotLayoutFlag.PrintLineWeights | CadPlotLayoutFlag.DrawViewportsFirst,
            TabOrder = 2,
            MaxLimits = new Cad2DPoint(0.0, 0.0),
            PaperSize = string.Empty,
            PlotPaperSize = new CadSize(0.0, 0.0),
            PlotType = CadPlotType.LayoutInformation,
            StandardScaleType = CadPlotStandardScaleType.Scale1To1,
            MinExtents = new Cad3DPoint(0.0, 0.0, 0.0),
            MaxExtents = new Cad3DPoint(0.0, 0.0, 0.0)
          }
        )
      };
	}

	/// <summary>
	/// Returns a new list of 17 unit names, each with two integers. The first twelve keep unitScale
	/// at 1 and raise unitConversion from 1 to 100. The last five keep unitConversion at 1 and
	/// raise unitScale from 2 to 100. Names are used exactly as written.
	/// </summary>
	private List<(string name, int unitScale, int unitConversion)> GetUnits()
	{
		// No entry has both values above 1, and Millimeter is the only entry where both equal 1.
		return new List<(string, int, int)>()
      {
        ("Millimeter", 1, 1),
        ("Centimeter", 1, 2),
        ("Meter", 1, 4),
        ("Kilometer", 1, 5),
        ("Microinch", 1, 8),
        ("Mil", 1, 10),
        ("Inch", 1, 16),
        ("Foot", 1, 20),
        ("Yard", 1, 30),
        ("Mile", 1, 40),
        ("Angstrom", 1, 50),
        ("Nanometer", 1, 100),
        ("Micron", 2, 1),
        ("Decimeter", 4, 1),
        ("DecameterD", 8, 1),
        ("Hectometer", 10, 1),
        ("Gigameter", 100, 1)
      };
	}
}
