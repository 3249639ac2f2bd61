// Stand-in for the outside Additionals library: the XML helpers the viewer calls.
using System.Xml;

namespace Additionals
{
    public static class XmlHelper
    {
        public static XmlDocument LoadDocument(string path)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(path);
            return document;
        }

        /// <summary>The document holds only its root element, so FirstChild is the root.</summary>
        public static XmlDocument CreateDocument(string rootName)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement(rootName));
            return document;
        }

        public static void SetAttributeValueForNode(XmlNode node, string name, string value)
        {
            ((XmlElement)node).SetAttribute(name, value);
        }

        public static string GetStringFromAttributeValue(XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }
    }
}
