using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace SYRATO.DHSerializer_
{
    /// <summary>
    /// Turns objects into XML text and back with the DataContractSerializer.
    /// </summary>
    public static class DataContractSerialization
    {
        public static string Serialize<T>(T value)
        {
            // Without an XML declaration the text can be placed inside another document as it is.
            using (var stringWriter = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    new DataContractSerializer(typeof(T)).WriteObject(xmlWriter, value);
                }
                return stringWriter.ToString();
            }
        }

        public static T DeSerialize<T>(string serialized)
        {
            using (var xmlReader = XmlReader.Create(new StringReader(serialized)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(xmlReader);
            }
        }
    }
}
