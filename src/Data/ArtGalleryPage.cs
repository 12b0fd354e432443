/*
 * Pairs a header string with a list of gallery pieces.
 */
using System.Collections.Generic;

namespace ElysiumSkies.Common.Data
{
    public class ArtGalleryPage
    {
        public string Header { get; set; }
        public List<ArtGalleryPiece> Items { get; set; }

        public ArtGalleryPage()
        {
            // Starts empty, not null, so new pages accept added pieces directly.
            Items = new List<ArtGalleryPiece>();
        }
    }
}
