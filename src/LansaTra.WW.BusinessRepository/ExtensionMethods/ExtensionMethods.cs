/*
 * Adds extension methods that turn any object into an XML string and back with XmlSerializer, and
 * one that splits EntityError entries into real errors versus informational or warning messages.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using System;
using System.IO;
using System.Xml.Serialization;

namespace ExtensionMethods
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Builds the serializer from the runtime type, not T, so a derived object keeps its own
        /// members; a null argument fails at GetType.
        /// </summary>
        public static String SerializeObject<T>(this T toSerialize)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        public static T DeserializeObject<T>(this string objectData)
        {
            return (T)DeserializeObject(objectData, typeof(T));
        }

        public static object DeserializeObject(this string objectData, Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Anything other than Informational or Warning counts, so Error and any other priority
        /// return true.
        /// </summary>
        public static bool IsError(this EntityError e)
        {
            if (e.Priority != Priority.Informational && e.Priority != Priority.Warning)
                return true;
            else
                return false;
        }
    }
}
