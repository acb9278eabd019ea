// Stand-in for the System.Management members Intel.PVT.Common calls; queries are answered from
// the XML repository (see Repository.cs) instead of the WMI service.
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementScope
    {
        /// <summary>
        /// The path is ignored; in System.Management it names the namespace to connect to.
        /// </summary>
        public ManagementScope(string path)
        {
        }
    }

    /// <summary>
    /// Takes a class name or a query of the form "SELECT ... FROM class".
    /// </summary>
    public class SelectQuery
    {
        private static readonly Regex Select =
            new Regex(@"^\s*select\s+.+?\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);

        internal string ClassName { get; private set; }

        public SelectQuery(string queryOrClassName)
        {
            Match match = Select.Match(queryOrClassName);
            if (match.Success)
            {
                // Only the class name is kept, so every property of each instance comes back even
                // when the query selects only a few.
                ClassName = match.Groups[1].Value;
            }
            else if (Regex.IsMatch(queryOrClassName, @"^\w+$"))
            {
                ClassName = queryOrClassName;
            }
            else
            {
                // A WHERE clause or any other WQL form throws here, while System.Management's
                // SelectQuery accepts full WQL.
                throw new NotSupportedException("Only a class name or SELECT ... FROM class is supported: " + queryOrClassName);
            }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly SelectQuery _query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query)
        {
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(Repository.GetInstances(_query.ClassName));
        }

        public void Dispose()
        {
        }
    }

    public class ManagementClass : IDisposable
    {
        private readonly string _className;

        public ManagementClass(string path)
        {
            _className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(Repository.GetInstances(_className));
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        internal ManagementObject(IDictionary<string, object> properties)
        {
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; private set; }
    }

    /// <summary>
    /// A property that the instance does not carry reads as null.
    /// </summary>
    public class PropertyDataCollection
    {
        private readonly IDictionary<string, object> _properties;

        internal PropertyDataCollection(IDictionary<string, object> properties)
        {
            _properties = properties;
        }

        public PropertyData this[string propertyName]
        {
            get
            {
                object value;
                // System.Management throws a ManagementException for a property the object lacks.
                _properties.TryGetValue(propertyName, out value);
                return new PropertyData(value);
            }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
