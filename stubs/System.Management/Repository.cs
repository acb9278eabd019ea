// Stand-in for the WMI repository: reads the instances of one class from the XML file named by
// the WMI_REPOSITORY environment variable. Each child of the root is one instance, its element
// name the class and its attributes the properties; names match case-insensitively, as in WMI.
// No variable, no file or no such class gives no instances.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    internal static class Repository
    {
        public const string Variable = "WMI_REPOSITORY";

        public static List<ManagementObject> GetInstances(string className)
        {
            string path = Environment.GetEnvironmentVariable(Variable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new List<ManagementObject>();
            }

            return XDocument.Load(path).Root.Elements()
                .Where(e => string.Equals(e.Name.LocalName, className, StringComparison.OrdinalIgnoreCase))
                .Select(e => new ManagementObject(e.Attributes().ToDictionary(
                    a => a.Name.LocalName, a => (object)a.Value, StringComparer.OrdinalIgnoreCase)))
                .ToList();
        }
    }
}
