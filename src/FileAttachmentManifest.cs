/*
 * Maps a FileAttachments configuration section onto typed objects. The section exposes a
 * collection of entries, each keyed by its required FileName and carrying an optional Brief. While
 * configuration is read, the collection creates FileAttachmentManifestEntry elements and uses
 * FileName as each element's key.
 */
using System;
using System.Configuration;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Common
{
    public class FileAttachmentManifest : ConfigurationSection
    {
        [ConfigurationProperty("FileAttachments")]
        public FileAttachmentCollection AttachmentManifest
        {
            get
            {
                return this["FileAttachments"] as FileAttachmentCollection;
            }
        }
    }

    public class FileAttachmentCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// BaseGet returns entries created by CreateNewElement, which are
        /// FileAttachmentManifestEntry.
        /// </summary>
        public FileAttachmentManifestEntry this[int index]
        {
            get { return BaseGet(index) as FileAttachmentManifestEntry; }
            // Replaces the element at index: any existing element there is removed first, then
            // value is inserted at that position.
            set
            {
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new FileAttachmentManifestEntry();
        }

        /// <summary>
        /// Supplies FileName as the collection key; any other element type throws
        /// AppConfigException.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            var entry = element as FileAttachmentManifestEntry;
            if (element is FileAttachmentManifestEntry == false)
            {
                throw new AppConfigException("FileAttachmentCollection.GetElementKey failed.", "FileAttachmentManifest.cs");
            }

            return entry.FileName;
        }
    }

    public class FileAttachmentManifestEntry : ConfigurationElement
    {
        /// <summary>
        /// Required key attribute, so a section entry that omits it fails when configuration loads.
        /// </summary>
        [ConfigurationProperty(@"FileName", IsKey = true, IsRequired = true)]
        public string FileName
        {
            get { return (String) this["FileName"]; }
        }

        [ConfigurationProperty(@"Brief", IsKey = false, IsRequired = false)]
        public string Brief
        {
            get { return (String) this["Brief"]; }
        }
    }
}
