using System;
using System.Collections.Generic;
using System.Linq;

namespace Tmds.MDns
{
    /// <summary>
    /// A DNS name as its labels, for example "_nanoleafapi", "_tcp", "local". Names compare
    /// without regard to case.
    /// </summary>
    class Name : IEquatable<Name>
    {
        public readonly List<string> Labels;

        public Name(IEnumerable<string> labels)
        {
            Labels = labels.ToList();
        }

        public Name(string name) : this(name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
        {
        }

        public bool Equals(Name other) => other != null && string.Equals(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as Name);

        public override int GetHashCode() => ToString().ToLowerInvariant().GetHashCode();

        public override string ToString() => string.Join(".", Labels);
    }
}
