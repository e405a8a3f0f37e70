/*
 * A tree node that holds a name, an attribute data type and a list of child nodes. The
 * two-argument constructor leaves the children list null. The three-argument constructor and
 * SetChildren store the given list reference itself, so later changes to that list show through
 * GetChildren.
 */
using System.Collections.Generic;

    internal sealed class NamedNode4
    {
        private string _name;
        private AttributeKind _dataType;
        private List<NamedNode4> _children;

        public NamedNode4(string name, AttributeKind dataType)
        {
            SetName(name);
            SetDataType(dataType);
        }

        public NamedNode4(string name, AttributeKind dataType, List<NamedNode4> children) : this(name, dataType)
        {
            SetChildren(children);
        }

        public string GetName()
        {
            return _name;
        }

        public void SetName(string value)
        {
            _name = value;
        }

        public AttributeKind GetDataType()
        {
            return _dataType;
        }

        public void SetDataType(AttributeKind value)
        {
            _dataType = value;
        }

        public List<NamedNode4> GetChildren()
        {
            return _children;
        }

        public void SetChildren(List<NamedNode4> value)
        {
            _children = value;
        }
    }
