/*
 * Reads XML for callers: an attribute's value with a fallback, or the first child element with a
 * name; anything missing comes back as the default or null.
 */
using System.Xml;

namespace TELTATRO.XmlKit
{
    public static class XmlNodeWrapper
    {
        /// <summary>The attribute's value, else the default.</summary>
        public static string GetAttributeString(XmlNode node, string name, string defaultValue)
        {
            // Attributes is null for nodes that are not elements, such as text, so those also give
            // the default.
            XmlAttribute attribute = node.Attributes == null ? null : node.Attributes[name];
            return attribute == null ? defaultValue : attribute.Value;
        }

        /// <summary>The first child element of that name, else null.</summary>
        public static XmlNode LookupChild(XmlNode node, string name)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.Name == name)
                    return child;
            }
            return null;
        }
    }
}
