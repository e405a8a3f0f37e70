namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>A sequence denotes a time ordering relationship between two or more processes.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelSequence4 : IfcRelConnects4
{
    private IfcProcess4 relatingProcess;
    private IfcProcess4 relatedProcess;
    private IfcLagTime4 timeLag;
    private IfcSequenceEnum4? sequenceType;
    private IfcLabel4 userDefinedSequenceType;

    /// <summary>
    /// <p>Reference to the IfcProcess that is declared by this relationship to be the predecessor in a time ordering relationship.</p>
    /// </summary>
    [EntityAttribute]
    public IfcProcess4 RelatingProcess
    {
        get
        {
            return this.relatingProcess;
        }
        set
        {
            this.relatingProcess = value;
        }
    }

    /// <summary>
    /// <p>Reference to the IfcProcess that is declared by this relationship to be the successor in a time ordering relationship.</p>
    /// </summary>
    [EntityAttribute]
    public IfcProcess4 RelatedProcess
    {
        get
        {
            return this.relatedProcess;
        }
        set
        {
            this.relatedProcess = value;
        }
    }

    /// <summary>
    /// <p>Optional definition of the delay to be observed when the related process commences.</p>
    /// </summary>
    [EntityAttribute]
    public IfcLagTime4 TimeLag
    {
        get
        {
            return this.timeLag;
        }
        set
        {
            this.timeLag = value;
        }
    }

    /// <summary>
    /// <p>The type of sequential operation, according to the logical sequence of one process commencing after another one finishes.</p>
    /// </summary>
    [EntityAttribute]
    public IfcSequenceEnum4? SequenceType
    {
        get
        {
            return this.sequenceType;
        }
        set
        {
            this.sequenceType = value;
        }
    }

    /// <summary>
    /// <p>User defined description, if IfcSequenceEnum value is USERDEFINED.</p>
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 UserDefinedSequenceType
    {
        get
        {
            return this.userDefinedSequenceType;
        }
        set
        {
            this.userDefinedSequenceType = value;
        }
    }
}
