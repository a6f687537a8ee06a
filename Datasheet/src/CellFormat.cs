namespace Datasheet
{
    /// <summary>
    /// Aanduiding van de in de sheet gebruikte cell formats
    /// </summary>
    public enum CellFormat
    {
        /// <summary>
        /// Values follow declaration order starting at zero, so reordering changes any stored
        /// numbers.
        /// </summary>
        cfString,
        cfInteger,
        cfPercent,
        cfDecimal,
        cfCurrency,
        cfDate,
    }

    /// <summary>
    /// Het type chart
    /// </summary>
    public enum ChartType
    {
        Line,
        Bar,
        Pie,
        Doughnut,
    }
}
