/*
 * Gives XmlNode a lookup that scans only its direct children, in document order, and returns the
 * first whose Name matches exactly, or null.
 */
using System.Xml;

namespace Extensions
{
    public static class XmlNodeExtensions
    {
        // the first child with that name
        public static XmlNode FindChildWithName(this XmlNode _node, string _name)
        {
            foreach (XmlNode child in _node.ChildNodes)
            {
                if (child.Name == _name)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
