/*
 * A plain data holder for an entry's source: its identifier, catalog and title.
 */
namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Source
    {
        public string Id { get; set; }

        public string Catalog { get; set; }

        public string Title { get; set; }
    }
}
