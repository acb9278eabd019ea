/*
 * Stores a raw byte array that XML serialization writes as an indented hex dump and reads back by
 * stripping offsets, whitespace and comments before parsing hex pairs. Equality and hashing
 * compare byte contents, not array identity. Tabs affects only the written indentation; ReadXml
 * ignores it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Intel.PVT.Detection
{
    public class TableData: IXmlSerializable, IEquatable<TableData>
    {
        public Byte[] Bytes { get; set; }
        public String Tabs { get; set; }

        public TableData()
        {
            // Parameterless construction leaves Tabs null, so WriteXml writes no indent.
            Bytes = new byte[0];
        }

        public TableData(byte[] bytes)
        {
            Bytes = bytes;
            Tabs = "\t\t\t\t";
        }

        public void WriteXml(XmlWriter writer)
        {
            // An empty array writes only the Not Found marker, which ReadXml later strips as a
            // comment and turns back into an empty array.
            if (Bytes.Length == 0)
            {
                writer.WriteString(Tabs + "// Not Found!");
                return;
            }

            var strbuilder = new StringBuilder(Bytes.Length * 3);
            for (int i = 0; i < Bytes.Length; i++)
            {
                // Each row holds 16 bytes after a four-digit hex offset, with two extra spaces
                // before each group of 8. For example, 18 bytes give row [0000] with 16 values and
                // row [0010] with 2.
                if (i % 16 == 0)
                {
                    strbuilder.Append(Environment.NewLine);
                    strbuilder.Append(Tabs);
                    strbuilder.Append(string.Format("[{0}] ", i.ToString("X4")));
                }
                if (i % 8 == 0)
                {
                    strbuilder.Append("  ");
                }
                strbuilder.Append(Bytes[i].ToString("X2") + " ");
            }
            strbuilder.Append(Environment.NewLine);
            // The last line drops one indent character, so the closing element sits one level
            // further out.
            strbuilder.Append(string.IsNullOrEmpty(Tabs) ? Tabs : Tabs.Substring(1));
            writer.WriteString(strbuilder.ToString());
        }

        public void ReadXml(XmlReader reader)
        {
            var content = reader.ReadElementContentAsString();

            //Check for even number of '[' and ']'
            if (content.Count(c => c == '[') != content.Count(c => c == ']'))
            {
                throw new Exception("Unbalanced number of delimiters in the raw byte tabledata");
            }
                
            //first, remove the bracked addresses [xxxx]
            //next, remove spaces, CR, LF & TAB and comments
            content = Regex.Replace(content, @"(\s|\[.*\]|//.*)", string.Empty);

            //if string is now empty, tabledata object should be an empty array
            if (content.Length == 0)
            {
                Bytes = new byte[0];
                return;
            }

            // Each pair of characters becomes one byte; for example, [0000]  0A 1B reduces to 0A1B
            // and yields {0x0A, 0x1B}. An odd character count makes the last Substring throw
            // ArgumentOutOfRangeException.
            var bytes = new byte[content.Length/2];
            for (int i = 0; i < content.Length; i += 2)
            {
                byte val;
                var result = byte.TryParse(content.Substring(i, 2), NumberStyles.HexNumber, null, out val);
                if (result)
                {
                    bytes[i/2] = val;
                }
                else
                {
                    throw new FormatException("Invalid hex character in the raw byte tabledata");
                }
            }
            Bytes = bytes;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }


        /// <summary>
        /// Compares byte by byte; arrays of different length are unequal at once.
        /// </summary>
        public bool Equals(TableData other)
        {
            if (this.Bytes.Length != other.Bytes.Length)
                return false;

            for (int indx=0;indx<this.Bytes.Length;indx++)
            {
                if (this.Bytes[indx]!=other.Bytes[indx])
                    return false;
            }            
            return true;
        }

        public override bool Equals(object obj)
        {
            return  ((obj!=null) && (obj is TableData) && this.Equals(obj as TableData));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                foreach (var b in this.Bytes)
                {
                    // The hash wraps without overflow checks. For {1, 2}: 17*31+1 = 528, then
                    // 528*31+2 = 16370.
                    hash = hash * 31 + b;
                }
                return hash;
            }
        }
    }
}
