/*
 * Saves objects to XML files and loads them back with XmlSerializer. There are two pairs of
 * overloads: one pair passes a default XML namespace to the serializer and the other pair uses
 * none. Saving creates the target file or truncates an existing one.
 */
using System.IO;
using System.Xml.Serialization;

namespace Sense.Algorithm.FSI
{
    public class APSerializer
    {
        /// <summary>
        /// The namespace is given to the XmlSerializer constructor as the default namespace for the
        /// root type T. Deserializing such a file needs the matching overload with the same
        /// namespace.
        /// </summary>
        public static void XmlSerialize<T>(T obj, string filePath, string nameSpace)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T), nameSpace);
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                StreamWriter streamWriter = new StreamWriter(fileStream);
                xmlSerializer.Serialize(streamWriter, obj);
            }
        }

        public static T XmlDeserialize<T>(string filePath, string nameSpace)
        {
            // This StreamReader opens the file by path with default sharing, so the open fails if
            // another process holds the file for writing.
            using (StreamReader streamReader = new StreamReader(filePath))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T), nameSpace);
                return (T)(xmlSerializer.Deserialize(streamReader));
            }
        }
        #region 无NameSpace  (增加无命名空间的解析)
        public static void XmlSerialize<T>(T obj, string filePath)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                StreamWriter streamWriter = new StreamWriter(fileStream);
                xmlSerializer.Serialize(streamWriter, obj);
            }
        }

        public static T XmlDeserialize<T>(string filePath)
        {
            // FileShare.ReadWrite lets the file be read even while another process has it open for
            // reading or writing.
            using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader streamReader = new StreamReader(file))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                return (T)(xmlSerializer.Deserialize(streamReader));
            }
        }
        #endregion
    }
}
