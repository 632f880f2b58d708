/*
 * Holds one page of search results: the returned entries and an overall result count.
 */
using System.Collections.Generic;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class SearchResponse
    {
        public List<Entry> Entries { get; set; }

        public int TotalResults { get; set; }
    }
}
