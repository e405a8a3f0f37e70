/// <summary>
/// Holds a label's owner credentials, name, description and kind, each behind a get and set pair.
/// Both constructors set the kind to the default ResponseFormat value. The three-argument
/// constructor first runs the parameterless one and then stores the owner, name and description as
/// given, without null checks.
/// </summary>
internal sealed class LabelEntry
{
        private Credentials _owner;
        private string _name;
        private string _description;
        private ResponseFormat _kind;

        public LabelEntry()
        {
                SetKind(default(ResponseFormat));
        }

        public LabelEntry(Credentials owner, string name, string description) : this()
        {
                SetOwner(owner);
                SetName(name);
                SetDescription(description);
        }

        public Credentials GetOwner()
        {
                return _owner;
        }

        public void SetOwner(Credentials value)
        {
                _owner = value;
        }

        public string GetName()
        {
                return _name;
        }

        public void SetName(string value)
        {
                _name = value;
        }

        public string GetDescription()
        {
                return _description;
        }

        public void SetDescription(string value)
        {
                _description = value;
        }

        public ResponseFormat GetKind()
        {
                return _kind;
        }

        public void SetKind(ResponseFormat value)
        {
                _kind = value;
        }
}
