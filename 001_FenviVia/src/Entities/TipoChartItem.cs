/*
 * Integer codes 1 to 5 kept as constants, so nothing restricts an int to these values.
 */
namespace FenviVia.Entities
{
    public class TipoChartItem
    {
        public const int Nota = 1;
        public const int Archivos = 2;
        public const int CheckBox = 3;
        public const int DropDown = 4;
        public const int Range = 5;
    }
}
