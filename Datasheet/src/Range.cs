/*
 * Plain holder for a rectangular cell range, given by its start and end row and column numbers.
 */
using System;
namespace Datasheet
{
    public class Range
    {
        public int FromRow { get; set; }
        public int FromCol { get; set; }
        public int ToRow { get; set; }
        public int ToCol { get; set; }
    }
}
