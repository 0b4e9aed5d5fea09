namespace FenviVia.Entities
{
    /// <summary>
    /// The kinds of chart item, with the same values as TipoChartItem.
    /// </summary>
    public enum ChartItemsIds
    {
        Nota = 1,
        Archivos = 2,
        Checkbox = 3,
        Dropdown = 4,
        Range = 5
    }
}
