/*
 * Plain data describing a chart: name, title, type, an anchor cell with pixel offsets, a size that
 * defaults to 100 by 100, and a list of series. Each series pairs a Y range with an X range.
 */
using System.Collections.Generic;

namespace Datasheet
{
    public class ChartPosition
    {
        public int Row { get; set; }
        public int RowOffsetPixels { get; set; }
        public int Col { get; set; }
        public int ColOffsetPixels { get; set; }
    }

    public class ChartDimensions
    {
        public int Width { get; set; } = 100;
        public int Height { get; set; } = 100;
    }

    public class Serie
    {
        /// <summary>
        /// Both ranges start as new objects, so a fresh Serie never has null ranges.
        /// </summary>
        public Range YRange { get; set; } = new Range();
        public Range XRange { get; set; } = new Range();
    }

    public class Chart
    {
        public string Name { get; set; } = "";
        public string Title { get; set; } = "";
        public ChartType Type { get; set; }
        public ChartPosition Position { get; set; } = new ChartPosition();
        public ChartDimensions Dimensions { get; set; } = new ChartDimensions();
        public List<Serie> Series { get; set; } = new List<Serie>();
    }
}
