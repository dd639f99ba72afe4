// Stand-in for mshtml, Microsoft's HTML object library (a COM interop assembly that no registry
// serves), through which the sign-in and video windows read the IE WebBrowser's page. IE is a
// renderer and is not rebuilt: these are plain holders of the members the add-on calls.
using System.Collections;
using System.Collections.Generic;

namespace mshtml
{
    public interface IHTMLStyle
    {
        string overflow { get; set; }
    }

    public interface IHTMLElement
    {
        IHTMLStyle style { get; }
        string innerText { get; set; }
        string innerHTML { get; set; }
    }

    public interface IHTMLElementCollection : IEnumerable
    {
    }

    public class HTMLStyle : IHTMLStyle
    {
        public string overflow { get; set; }
    }

    public class HTMLElement : IHTMLElement
    {
        public HTMLElement(string tagName, string id)
        {
            this.tagName = tagName;
            this.id = id;
        }

        public IHTMLStyle style { get; } = new HTMLStyle();
        public string id { get; }
        public string tagName { get; }
        public string innerText { get; set; }
        public string innerHTML { get; set; }
    }

    public class HTMLElementCollection : IHTMLElementCollection
    {
        private readonly List<HTMLElement> _elements;

        public HTMLElementCollection(List<HTMLElement> elements)
        {
            _elements = elements;
        }

        public IEnumerator GetEnumerator()
        {
            return _elements.GetEnumerator();
        }
    }

    /// <summary>A loaded page: its address and its elements, in document order.</summary>
    public class HTMLDocumentClass
    {
        public HTMLDocumentClass(string url)
        {
            this.url = url;
        }

        public string url { get; }
        public IHTMLElement documentElement { get; } = new HTMLElement("html", null);
        public IHTMLElement body { get; } = new HTMLElement("body", null);
        public List<HTMLElement> Elements { get; } = new List<HTMLElement>();

        public IHTMLElementCollection getElementsByTagName(string tagName)
        {
            return new HTMLElementCollection(Elements.FindAll(e => string.Equals(e.tagName, tagName, System.StringComparison.OrdinalIgnoreCase)));
        }

        public IHTMLElement getElementById(string id)
        {
            return Elements.Find(e => e.id == id);
        }
    }
}
