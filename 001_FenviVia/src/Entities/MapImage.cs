using System.Globalization;

namespace FenviVia.Entities
{
    /// <summary>
    /// The address of a static map picture centred on a point, with a marker on it.
    /// </summary>
    public class MapImage
    {
        private readonly double latitud;
        private readonly double longitud;

        public MapImage(double latitud, double longitud)
        {
            this.latitud = latitud;
            this.longitud = longitud;
        }

        public string GetUri() => string.Format(CultureInfo.InvariantCulture,
            "https://staticmap.openstreetmap.de/staticmap.php?center={0},{1}&zoom=15&size=600x300&markers={0},{1}", latitud, longitud);
    }
}
