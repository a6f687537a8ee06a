/*
 * Describes a sheet column with a display name, a width Breedte that defaults to 1, and a Key.
 * When Key is unset or empty it falls back to the lower-cased Naam, so "Omzet" gives "omzet".
 */
using System;
namespace Datasheet
{
    public class Kolom
    {
        public string Naam { get; set; } = "";
        private string _key = "";

        public string Key
        {
            get
            {
                if (string.IsNullOrEmpty(_key))
                {
                    return Naam.ToLower();
                }
                return _key;
            }
            set => _key = value;
        }
        public int Breedte { get; set; } = 1;

        public Kolom()
        {
        }

        public Kolom(string naam)
        {
            Naam = naam;
        }
    }
}
