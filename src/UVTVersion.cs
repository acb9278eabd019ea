/*
 * Wraps a four-part version number of the form major.minor.hotfix.build, parsed and checked by
 * Make. Make validates the text against UVT_VERSION_PATTERN and fills the four numeric properties.
 * The VersionString setter routes through Make, so building from a string and XML deserialization
 * both keep the parts in step with the text. CompareTo orders versions part by part, and the
 * relational operators, Equals and GetHashCode all agree with that numeric order. PvtVersionInfo
 * builds an instance from the executing assembly's version.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Only VersionString is serialized, because the numeric parts are XmlIgnore and are rebuilt
    /// when the serializer assigns VersionString.
    /// </summary>
    [XmlType(AnonymousType = false, TypeName = "UVTVersion")]
    public class UVTVersion : Serializeable, IComparable<UVTVersion>
    {
        /// <summary>
        /// Source name passed with every exception this class throws.
        /// </summary>
        private const string THIS_MODULE = "UVTVersion.cs";
 
        private string _versionString;
        private const string UVT_VERSION_PATTERN = @"^([0-9]){1,2}\.([0-9]){1,2}\.([0-9]){1,2}\.([0-9]){1,4}$";
        public UVTVersion()
        {
        }

        public UVTVersion(string versionString)
        {
            // Goes through the setter, so a bad string throws InvalidUvtFormatException from Make.
            VersionString = versionString;
        }

        /// <summary>
        /// Null, empty or non-matching input throws InvalidUvtFormatException; otherwise returns a
        /// new instance whose parts are parsed from the trimmed text.
        /// </summary>
        public static UVTVersion Make(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                throw new InvalidUvtFormatException("UVTVersion, null value", THIS_MODULE);
            }
            var normalized = version.Trim();
            var regex_test = new Regex(UVT_VERSION_PATTERN);

            if (!regex_test.IsMatch(normalized))
            {
                throw new InvalidUvtFormatException("Invalid UVT Version Format: ", THIS_MODULE);
            }

            var ver = new UVTVersion();
            ver._versionString = normalized;
            // The regex has already guaranteed exactly four dot-separated digit groups, so parts
            // always has four entries.
            var parts = normalized.Split('.');
            ver.MajorReleaseNumber = uint.Parse(parts[0]);
            ver.MinorReleaseNumber = uint.Parse(parts[1]);
            ver.HotFixNumber = uint.Parse(parts[2]);
            ver.BuildNumber = uint.Parse(parts[3]);

            return ver;
        }

        [XmlElement(ElementName = "VersionString")]
        public string VersionString
        {
            get { return _versionString; }
            // Parses into a temporary instance first, so a value that fails validation throws
            // before any field of this instance changes.
            set { var version = Make(value);
                MajorReleaseNumber = version.MajorReleaseNumber;
                MinorReleaseNumber = version.MinorReleaseNumber;
                HotFixNumber = version.HotFixNumber;
                BuildNumber = version.BuildNumber;
                _versionString = version.VersionString;
            }
        }

        [XmlIgnore]
        public uint MajorReleaseNumber { get; private set; }

        [XmlIgnore]
        public uint MinorReleaseNumber { get; private set; }

        [XmlIgnore]
        public uint HotFixNumber { get; private set; }

        [XmlIgnore]
        public uint BuildNumber { get; private set; }

        /// <summary>
        /// Formats the parsed numbers rather than returning VersionString, so the two can differ in
        /// leading zeros.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", MajorReleaseNumber, MinorReleaseNumber, HotFixNumber, BuildNumber);
        }

        public int CompareTo(UVTVersion other)
        {
            if (ReferenceEquals(other, null))
            {
                throw new InvalidValueException("UVTVersion comparison - null version value.", THIS_MODULE);
            }

            if (MajorReleaseNumber < other.MajorReleaseNumber)
            {
                return -1;
            }

            if (MajorReleaseNumber > other.MajorReleaseNumber)
            {
                return 1;
            }

            if (MinorReleaseNumber < other.MinorReleaseNumber)
            {
                return -1;
            }
            if (MinorReleaseNumber > other.MinorReleaseNumber)
            {
                return 1;
            }

            if (HotFixNumber < other.HotFixNumber)
            {
                return -1;
            }

            if (HotFixNumber > other.HotFixNumber)
            {
                return 1;
            }

            if (BuildNumber < other.BuildNumber)
            {
                return -1;
            }

            if (BuildNumber > other.BuildNumber)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// A null left operand throws here, and a null right operand throws inside CompareTo; the
        /// same holds for &gt;, and for &gt;= and &lt;=, which are built on them.
        /// </summary>
        public static bool operator <(UVTVersion v1, UVTVersion v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new InvalidValueException("UVTVersion comparison - null version value.", THIS_MODULE);
            }
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator >(UVTVersion v1, UVTVersion v2)
        {
            if (ReferenceEquals(v1, null))
            {
                throw new InvalidValueException("UVTVersion comparison - null version value.", THIS_MODULE);
            }
            return v1.CompareTo(v2) > 0;
        }

        /// <summary>
        /// Unlike the ordering operators, == accepts nulls: two nulls are equal, and one null is
        /// unequal.
        /// </summary>
        public static bool operator ==(UVTVersion v1, UVTVersion v2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(v1, v2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (ReferenceEquals(v1, null))
            {
                return false;
            }
            if (ReferenceEquals(v2, null))
            {
                return false;
            }
            return v1.CompareTo(v2) == 0;
        }

        public static bool operator !=(UVTVersion v1, UVTVersion v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// Derived by negating &lt;, so equal versions give true.
        /// </summary>
        public static bool operator >=(UVTVersion v1, UVTVersion v2)
        {
            return !(v1 < v2);
        }

        public static bool operator <=(UVTVersion v1, UVTVersion v2)
        {
            return !(v1 > v2);
        }

        /// <summary>
        /// Requires the exact same runtime type, so an instance of a derived class is never equal
        /// to a plain UVTVersion with the same parts.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter is the same instance, return true
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // If parameter cannot be cast to UVTVersion return false. 
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((UVTVersion)obj);
        }

        /// <summary>
        /// Hashes the numeric parts that Equals compares, so equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Compares the numeric parts, as CompareTo and the operators do.
        /// </summary>
        protected bool Equals(UVTVersion other)
        {
            return CompareTo(other) == 0;
        }

        // Return the version of this assembly
        public static UVTVersion PvtVersionInfo()
        {
            // ReSharper disable once PossibleNullReferenceException
            var version = Assembly.GetExecutingAssembly().GetName().Version;

            // Each component of the assembly version must fit the pattern, or Make throws
            // InvalidUvtFormatException; a build component of 100, for example, has three digits
            // and fails.
            return Make(version.Major.ToString(PvtConstants.AppCulture) + "." +
                                version.Minor.ToString(PvtConstants.AppCulture) + "." +
                                version.Build.ToString(PvtConstants.AppCulture) + "." +
                                version.Revision.ToString(PvtConstants.AppCulture));
        }
    } 
}
