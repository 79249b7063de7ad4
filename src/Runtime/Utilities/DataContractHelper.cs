using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace OEMFDTContainer.Runtime.Utilities
{
    /// <summary>
    /// Helper for data contract serialization.
    /// </summary>
    public static class DataContractHelper
    {
        /// <summary>
        /// Reads an object of type T from its data contract XML.
        /// </summary>
        /// <param name="xml">Data contract XML of the object</param>
        /// <returns>The object read</returns>
        public static T Deserialize<T>(String xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
