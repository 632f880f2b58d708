/*
 * An immutable category tag for an entry. The four strings are set once through the constructor,
 * have only private setters, and none is checked for null.
 */
namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Category
    {
        public string Id { get; private set; }
        public string Label { get; private set; }
        public string Scheme { get; private set; }
        public string Term { get; private set; }

        public Category(string id, string label, string scheme, string term)
        {
            Id = id;
            Label = label;
            Scheme = scheme;
            Term = term;
        }
    }
}
