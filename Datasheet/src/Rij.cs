/*
 * Describes a sheet row. Its Key is always the lower-cased Naam and cannot be set directly.
 */
using System;
namespace Datasheet
{
    public class Rij
    {
        public string Key { get => Naam.ToLower(); }
        public string Naam { get; set; } = "";
        public string Achtergrondkleur { get; set; } = "";
    }
}
