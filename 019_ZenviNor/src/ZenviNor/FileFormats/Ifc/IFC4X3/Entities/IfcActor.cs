namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System;
    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;The actor is the representation (subtype) of the provider of an object or service. Specific types of actors could be identified using agent or person. Once the actor is a product resource, then it may be associated to a construction product resource representing worker, staff or other human resource, along with any addition properties that may be associated with the actor. The object playing the role may be identified with a contact assignment, e.g. for authentication purpose.&lt;/p&gt;&lt;p&gt;Note that actors are associated to an actor role, which defines the responsibility of the actor, but not the nature of the actor as such. The actor is referring to an object that could be either an organization or a person.&lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActor : IfcObject
    {
        private IfcActorSelect theActor;

        /// <summary>contains either IfcOrganization - only AggregationType=3 (usage as a type, not as an instance with values) is allowed or IfcPerson</summary>
        [EntityAttribute]
        public IfcActorSelect TheActor
        {
            get => this.theActor;
            set => this.theActor = value;
        }

        private bool IsRelatingActor(IfcRelAssignsToActor relation)
        {
            if (relation.RelatingActor != null)
            {
                return relation.RelatingActor.Equals(this);
            }

            return false;
        }
    }
}
