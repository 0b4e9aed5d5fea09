/*
 * Wraps a single long IdSede value in a settable property.
 */
namespace FenviVia.DataAccess.Responses
{
    public class Request
    {
        public long IdSede { get; set; }
    }
}
