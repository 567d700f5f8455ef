// Stand-in for WMI's hardware queries (System.Management), which Mono does not implement. There is
// no hardware behind WMI here: every query and class enumeration returns an empty collection.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementException : SystemException
    {
    }

    public class PropertyData
    {
        public string Name { get; internal set; }
        public object Value { get; internal set; }
    }

    public class ManagementObject
    {
        // No object is ever found here, so no instance has properties.
        public object this[string propertyName] { get { throw new ManagementException(); } }

        public PropertyData[] Properties => new PropertyData[0];
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        readonly List<ManagementObject> items = new List<ManagementObject>();

        public int Count => items.Count;

        public IEnumerator<ManagementObject> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString) { }

        public ManagementObjectSearcher(string scope, string queryString) { }

        public ManagementObjectCollection Get() => new ManagementObjectCollection();

        public void Dispose() { }
    }

    public class ManagementClass : IDisposable
    {
        public ManagementClass(string path) { }

        public ManagementObjectCollection GetInstances() => new ManagementObjectCollection();

        public void Dispose() { }
    }
}
