using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

namespace Datasheet;

public class Datasheet {

    public string Naam { get; set; } = "";

    public List<Rij> Rijen = new();

    private List<Kolom> _kolommen = new();
    private Dictionary<string, int> _kolomindex = new();
    private Dictionary<string, int> _rijindex = new();
    /// <summary>
    /// Cells are keyed by Point with X as the column number and Y as the row number. Only written
    /// cells are stored, so a sheet with many empty cells stays small.
    /// </summary>
    private Dictionary<Point, Cell> _cellen = new();
    /// <summary>
    /// OrderedDictionary keeps headers in insertion order, so HeaderKeys and Headers list them in
    /// the order they were first set. Setting an existing name again replaces its value but keeps
    /// its position.
    /// </summary>
    private OrderedDictionary _headers = new();
    public List<Chart> Charts { get; set; } = new();

    /// <summary>
    /// Betekenis assen afbeelden: Ja/Nee
    /// </summary>
    public bool VerbergAssen { get; set; }
    /// <summary>
    /// Betekenis Y As (ordinaat) afbeelden Ja/Nee
    /// </summary>

    public bool VerbergYAs { get; set; }
    /// <summary>
    /// The Y axis is shown only when neither flag hides it. VerbergAssen therefore hides both axes,
    /// while VerbergYAs hides only the Y axis.
    /// </summary>
    public bool YAsAfbeelden => VerbergAssen == false && VerbergYAs == false;
    public bool XAsAfbeelden => VerbergAssen == false;

    public Datasheet(string naam, bool verbergAssen = false, bool verbergYAs = false) {
        Naam = naam;

        VerbergAssen = verbergAssen;
        VerbergYAs = verbergYAs;
    }

    public void SetHeader(string naam, string waarde) {
        // The indexer adds a new header or overwrites an existing one, so it never throws on a
        // duplicate name.
        _headers[naam] = waarde;
    }

    public string GetHeader(string naam) {
        if (_headers.Contains(naam)) {
            return (string)_headers[naam]!;
        }
        // A missing header gives an empty string rather than null.
        return "";
    }

    public List<Kolom> Kolommen {
        get { return _kolommen; }
        // Assigning this property appends each given column through MaakKolom instead of replacing
        // the list. Null is ignored.
        set {
            if (value is null) {
                return;
            }
            foreach (var kolom in value) {
                MaakKolom(kolom);
            }
        }
    }

    /// <summary>
    /// Maakt een lijst van rijen aan met rijnamen, de rijen kunnen wel een lege lijst van cellen bevatten.
    /// </summary>
    public void MaakRijen(IEnumerable<string> rijen) {
        // Both the row list and the name index are cleared, so that row numbers start again at 0.
        Rijen.Clear();
        _rijindex.Clear();
        int rijnr = 0;
        foreach (var r in rijen) {
            var rij = new Rij {
                Naam = r,
            };
            Rijen.Add(rij);
            // The index maps rij.Key to the row's position. A duplicate name overwrites the
            // earlier entry, and lookups by name then find the later row.
            _rijindex[rij.Key] = rijnr;
            rijnr++;
        }
    }

    public void MaakRijen(IEnumerable<Rij> rijen) {
        Rijen.Clear();
        _rijindex.Clear();
        int rijnr = 0;
        foreach (Rij rij in rijen) {
            Rijen.Add(rij);
            _rijindex[rij.Key] = rijnr;
            rijnr++;

        }
    }

    public void MaakRij(string rijnaam) {
        int rijnr = Rijen.Count;
        var rij = new Rij {
            Naam = rijnaam
        };
        Rijen.Add(rij);
        // The new row's number is the count before adding, which is its position in Rijen.
        _rijindex[rij.Key] = rijnr;
    }

    /// <summary>
    /// Maak een lijst van kolommen met kolomnamen, de kolomobjecten hebben de 
    /// standaard breedte en fontgrootte. De kolomobjecten zijn threadsafe van elkaar.
    /// </summary>
    public void MaakKolommen(IEnumerable<string> kolommen) {
        // Existing columns are replaced, but cells already written keep their column numbers in
        // _cellen.
        Kolommen.Clear();
        _kolomindex.Clear();
        int ix = 0;
        foreach (string k in kolommen) {
            Kolom kol = new Kolom() { Naam = k };
            Kolommen.Add(kol);
            _kolomindex[kol.Key] = ix;
            ix++;
        }
    }

    /// <summary>
    /// Maak een lijst van kolommen uit de gegeven kolomobjecten.
    /// </summary>
    public void MaakKolommen(IEnumerable<Kolom> kolommen) {
        Kolommen.Clear();
        _kolomindex.Clear();
        int ix = 0;
        foreach (var kolom in kolommen) {
            Kolommen.Add(kolom);
            _kolomindex[kolom.Key] = ix;
            ix++;
        }
    }

    /// <summary>
    /// Voegt de gegeven kolom toe aan de datasheet.
    /// </summary>
    public void MaakKolom(Kolom kolom) {
        int ix = Kolommen.Count;
        Kolommen.Add(kolom);
        _kolomindex[kolom.Key] = ix;
    }


    public void MaakKolom(string kolomnaam, int breedte) {
        MaakKolom(new Kolom { Naam = kolomnaam, Breedte = breedte });
    }

    public void MaakKolom(string kolomnaam) {
        MaakKolom(new Kolom { Naam = kolomnaam });
    }

    public Cell Get(int rijnummer, string kolomnaam, object? defaultwaarde = null) {
        // Name lookups use the lowercased name, so index keys have to be in that form for them to
        // match.
        if (_kolomindex.TryGetValue(kolomnaam.ToLower(), out int kolomnummer) == false) {
            // An unknown column gives a new Cell holding the default value, not null. Changes to
            // that Cell are not stored in the sheet.
            return new Cell { Waarde = defaultwaarde };
        }
        return Get(rijnummer, kolomnummer, defaultwaarde);
    }

    public Cell Get(int rijnummer, int kolomnummer, object? defaultwaarde = null) {
        if (_cellen.TryGetValue(new Point(kolomnummer, rijnummer), out var cell) == false) {
            return new Cell { Waarde = defaultwaarde };
        }
        return cell;
    }

    public object? Lees(int rijnummer, string kolomnaam, object? defaultwaarde = null) {
        // Any row number at or beyond Rijen.Count returns the default value, even if a cell exists
        // for it.
        if (rijnummer > Rijen.Count - 1) {
            return defaultwaarde;
        }
        if (_kolomindex.TryGetValue(kolomnaam.ToLower(), out int kolomnummer) == false) {
            return defaultwaarde;
        }
        if (_cellen.TryGetValue(new Point(kolomnummer, rijnummer), out var cell) == false) {
            return defaultwaarde;
        }
        return cell.Waarde;
    }

    public object? Lees(string rijnaam, string kolomnaam, dynamic? defaultwaarde = null) {
        if (_rijindex.TryGetValue(rijnaam.ToLower(), out int rijnummer) == false) {
            return defaultwaarde;
        }
        return Lees(rijnummer, kolomnaam, defaultwaarde);


    }

    /// <summary>
    /// Schrijft waarde naar de cell. Maakt de datasheet zo nodig groter. Geeft het regelnummer
    /// van de volgende rij in de datasheet terug.
    /// </summary>
    public int Schrijf(int rijnummer, string kolomnaam, object waarde, CellAttr? attr = null) {
        // DateTime values are stored as "yyyy-MM-dd" text, so reading the cell back returns a
        // string.
        if (waarde is DateTime dt) {
            waarde = dt.ToString("yyyy-MM-dd");
        }

        // Missing rows are added up to the requested number and named by their 1-based position.
        // For example, writing row 2 into an empty sheet adds rows "1", "2" and "3".
        while (rijnummer > Rijen.Count - 1) {
            var rij = new Rij { Naam = $"{Rijen.Count + 1}" };
            _rijindex[rij.Key] = Rijen.Count;
            Rijen.Add(rij);
        }
        // An unknown column is added at the end, so writing never fails on a new column name.
        if (_kolomindex.TryGetValue(kolomnaam.ToLower(), out int kolomnummer) == false) {
            var kol = new Kolom { Naam = kolomnaam, };
            kolomnummer = Kolommen.Count;
            _kolomindex[kol.Key] = kolomnummer;
            Kolommen.Add(kol);
        }

        if (attr is null) {
            attr = new CellAttr();
        }
        var cell = new Cell { Waarde = waarde, Attr = attr };
        // Writing replaces the whole cell, including its attributes. With no attr given, the cell
        // gets default attributes rather than keeping its old ones.
        _cellen[new Point(kolomnummer, rijnummer)] = cell;
        // The return value is the next row number, so callers can chain writes down one column.
        return rijnummer + 1;
    }

    /// <summary>
    /// Schrijft waarde naar de cell. Maakt de datasheet zo nodig groter, en maakt bij niet bestaande
    /// rijnaam of kolomnaam de rij of kolom aan.
    /// </summary>
    public void Schrijf(string rijnaam, string kolomnaam, dynamic waarde, CellAttr? attr = null) {
        if (_rijindex.TryGetValue(rijnaam.ToLower(), out int rijnummer) == false) {
            // A new row is appended and its number is then read back from the index.
            MaakRij(rijnaam);
            rijnummer = _rijindex.GetValueOrDefault(rijnaam.ToLower(), -1);
        }
        if (_kolomindex.ContainsKey(kolomnaam.ToLower()) == false) {
            MaakKolom(kolomnaam);
        }
        Schrijf(rijnummer, kolomnaam, waarde, attr);
    }

    /// <summary>
    /// Verhoogt waarde van de cel met waarde. Als de te verhogen waarde niet gezet
    /// is, wordt verhogen met 1. Geeft de nieuwe waarde terug.
    /// </summary>
    /// <returns>De nieuwe waarde na verhogen.</returns>
    public object Inc(int rijnummer, string kolomnaam, dynamic? waarde = null, CellAttr? attr = null) {
        // When no amount is given, the cell is increased by 1.
        if (waarde == null) {
            waarde = 1;
        }
        // A missing cell reads as 0, so the first increment stores the amount itself.
        dynamic celwaarde = Lees(rijnummer, kolomnaam, 0);
        if (celwaarde is string) {
            // An empty string or "-" counts as zero. Any other text throws instead of being
            // concatenated.
            if (string.IsNullOrEmpty(celwaarde) || celwaarde == "-") {
                celwaarde = 0;
            } else {
                throw new Exception($"Rij {rijnummer} kolom {kolomnaam}: '{celwaarde}' kan niet worden verhoogd met '{waarde}'");
            }
        }
        try {
            // The addition is dynamic, so the result type follows the operands. For example, an
            // int 2 plus 1.5 gives 3.5. If the addition or the write fails, the error is rethrown
            // with the row and column in the message.
            celwaarde += waarde;
            Schrijf(rijnummer, kolomnaam, celwaarde, attr: attr);
        } catch {
            throw new Exception($"Rij {rijnummer} kolom {kolomnaam}: '{celwaarde}' kan niet worden verhoogd met '{waarde}'");
        }

        return celwaarde;
    }

    /// <summary>
    /// Verhoogt waarde van de cel met waarde. Als de te verhogen waarde niet gezet
    /// is, wordt verhogen met 1. Geeft de nieuwe waarde terug.
    /// </summary>
    /// <returns>De nieuwe waarde na verhogen.</returns>
    public object Inc(string rijnaam, string kolomnaam, dynamic? waarde = null, CellAttr? attr = null) {
        if (waarde == null) {
            waarde = 1;
        }
        if (_rijindex.TryGetValue(rijnaam.ToLower(), out int rijnummer) == false) {
            MaakRij(rijnaam);
            rijnummer = _rijindex.GetValueOrDefault(rijnaam.ToLower(), -1);
        }
        if (_kolomindex.TryGetValue(kolomnaam.ToLower(), out int kolomnummer) == false) {
            MaakKolom(kolomnaam);
            kolomnummer = _kolomindex.GetValueOrDefault(kolomnaam.ToLower(), -1);
        }
        // If the cell does not exist, the amount is written directly and returned, without going
        // through addition.
        if (_cellen.TryGetValue(new Point(kolomnummer, rijnummer), out var cell) == false) {
            Schrijf(rijnummer, kolomnaam, waarde, attr);
            return waarde;
        } else {
            return Inc(rijnummer, kolomnaam, waarde, attr);
        }
    }

    /// <summary>
    /// Schrijft waarde naar de cell. Maakt de datasheet zo nodig groter. Geeft het regelnummer
    /// van de volgende rij in de datasheet terug
    /// </summary>
    /// <returns>Het volgende rijnummer voor een volgende schrijf actie.</returns>
    public int Schrijf(string kolomnaam, dynamic waarde, CellAttr? attr = null) {
        // Writing at Rijen.Count always appends a new row at the bottom of the sheet.
        return Schrijf(Rijen.Count, kolomnaam, waarde, attr);
    }

    public List<Dictionary<string, string>> ToDictList() {
        var dictlist = new List<Dictionary<string, string>>();

        foreach (var rijcellen in Cellen) {
            var rijdict = new Dictionary<string, string>();
            for (int i = 0; i < Kolommen.Count; i++) {
                Kolom? k = Kolommen[i];
                // Each row from Cellen has an entry for each column index up to the last written
                // cell (plus colspan fillers); a column past that, or a null value, gives "".
                rijdict[k.Naam] = i < rijcellen.Count ? Convert.ToString(rijcellen[i].Waarde) ?? "" : "";
            }
            dictlist.Add(rijdict);
        }
        return dictlist;
    }

    public List<string> HeaderKeys => _headers.Keys.Cast<string>().ToList();

    public List<DatasheetHeader> Headers => _headers.Keys.Cast<object>().Select(key =>
        new DatasheetHeader { Name = (string)key, Value = (string)_headers[key] })
        .ToList();

    public override string ToString() {
        return $"Datasheet [{Naam}]";
    }

    /// <summary>
    /// Geef de dataset terug als een lijst van rijen, van kolommmen.
    /// </summary>
    public List<List<Cell>> Cellen {
        get {
            // Kijk hoeveel rijen we nodig hebben
            int maxrij = _cellen.Keys.Select(point => point.Y).DefaultIfEmpty(0).Max();

            // rijen array maken
            var rijen = new List<List<Cell>>();
            while (rijen.Count < maxrij + 1) {
                rijen.Add(new List<Cell>());
            }

            // loop alle cellen langs
            foreach (var point in (from key in _cellen.Keys select key).OrderBy(x => x.Y).ThenBy(x => x.X)) {
                var cell = _cellen[point];

                var rij = rijen[point.Y];
                int teMaken = 0;
                // Gaps before a cell are padded with empty cells. For example, a single cell at
                // X=3 gives a row of four cells.
                if (rij.Count < point.X + 1) {
                    teMaken = point.X + 1 - rij.Count;
                    while (teMaken-- > 0) {
                        rij.Add(new Cell());
                    }
                }
                rij[point.X] = cell;
                // A cell spanning n columns is followed by n-1 filler cells with Colspan 0. For
                // example, Colspan 3 adds two fillers after the cell.
                if (cell.Attr.Colspan >= 0) {
                    for (int i = cell.Attr.Colspan - 1; i > 0; i--) {
                        var c = new Cell();
                        c.Attr.Colspan = 0;
                        rij.Add(c);

                    }
                }
            }
            return rijen;
        }
        set {
            // The setter replaces all cells. A null value leaves the sheet empty.
            _cellen.Clear();

            if (value is null) {
                return;
            }
            for (int y = 0; y < value.Count; y++) {
                var rij = value[y];
                for (int x = 0; x < rij.Count; x++) {
                    var cell = rij[x];
                    _cellen[new Point { X = x, Y = y }] = cell;
                }
            }
        }
    }

    /// <summary>
    /// Geef de dataset terug als een lijst van rijen, van kolommmen
    /// Met inclusief de rij en/of kolomnamen als eerste rij en kolom
    /// </summary>
    public List<List<Cell>> GetCellen(bool inclusiefRijnamen, bool inclusiefKolomnamen = false) {
        // Kijk hoeveel rijen en kolommen we nodig hebben
        int maxkolom = _cellen.Keys.Select(point => point.X).DefaultIfEmpty(0).Max();
        // With row names, every cell moves one column to the right, and column 0 holds the row
        // name.
        if (inclusiefRijnamen) {
            maxkolom++;
        }
        int maxrij = _cellen.Keys.Select(point => point.Y).DefaultIfEmpty(0).Max();
        if (inclusiefKolomnamen) {
            maxrij++;
        }
        // rijen array maken
        var rijen = new List<List<Cell>>();
        // With column names, every cell moves one row down, and row 0 holds the column names.
        while (rijen.Count < maxrij + 1) {
            rijen.Add(new List<Cell>());
        }

        // loop alle cellen langs
        foreach (var point in (from key in _cellen.Keys select key).OrderBy(x => x.Y).ThenBy(x => x.X)) {
            var cell = _cellen[point];
            int rijIndex = point.Y;
            if (inclusiefKolomnamen) {
                rijIndex++;
            }
            var rij = rijen[rijIndex];
            int teMaken = 0;
            int kolomindex = point.X + 1;
            if (inclusiefRijnamen) {
                kolomindex++;
            }
            if (rij.Count < kolomindex) {
                teMaken = point.X + 1 - rij.Count;
                if (inclusiefRijnamen) {
                    teMaken++;
                }
                while (teMaken-- > 0) {
                    rij.Add(new Cell());
                }
            }
            int c = point.X;
            if (inclusiefRijnamen) {
                c++;
            }
            rij[c] = cell;
            if (cell.Attr.Colspan >= 0) {
                for (int i = cell.Attr.Colspan - 1; i > 0; i--) {
                    var d = new Cell();
                    d.Attr.Colspan = 0;
                    rij.Add(d);

                }
            }
        }
        // Alle rijen aanvullen met lege cellen
        foreach (var rij in rijen) {
            // All rows are padded to the same width, so the result is rectangular apart from
            // colspan fillers.
            if (rij.Count < maxkolom + 1) {
                int teMaken = (maxkolom + 1) - rij.Count;
                while (teMaken-- > 0) {
                    rij.Add(new Cell());
                }
            }
        }

        if (inclusiefRijnamen) {
            int kolomOffset = 0;
            if (inclusiefKolomnamen) {
                kolomOffset = 1;
            }
            for (int r = kolomOffset; r < rijen.Count; r++) {
                var rijnaam = "";
                // Rows without a matching entry in Rijen get an empty name.
                if ((r - kolomOffset) >= 0 && (r - kolomOffset) < Rijen.Count) {
                    rijnaam = Rijen[r - kolomOffset].Naam;
                }
                rijen[r][0].Waarde = rijnaam;
            }

        }
        if (inclusiefKolomnamen) {
            var rij = rijen[0];
            int rijOffset = 0;
            if (inclusiefRijnamen) {
                rijOffset = 1;
            }

            for (int i = rijOffset; i < rij.Count; i++) {
                var cell = rij[i];
                cell.Waarde = "";
                if ((i - rijOffset) >= 0 && (i - rijOffset) < Kolommen.Count) {
                    cell.Waarde = Kolommen[i - rijOffset].Naam;
                }
            }

        }
        if (inclusiefKolomnamen && inclusiefRijnamen) {
            // The top-left cell belongs to neither a row nor a column, so it gets a fixed marker
            // text.
            rijen[0][0].Waarde = "[-Origin-]";
        }
        return rijen;
    }
    /// <summary>
    /// Geef de dataset terug als een lijst van kolommen, van rijen.
    /// </summary>
    public List<List<Cell>> GetCellenInKolommen(bool inclusiefKolomnamen = false) {
        // Kijk hoeveel rijen en kolommen we nodig hebben
        int maxkolom = _cellen.Keys.Select(point => point.X).DefaultIfEmpty(0).Max();
        int maxrij = _cellen.Keys.Select(point => point.Y).DefaultIfEmpty(0).Max();
        if (inclusiefKolomnamen) {
            maxrij++;
        }
        // kolommen array maken
        var kolommen = new List<List<Cell>>();
        while (kolommen.Count < maxkolom + 1) {
            kolommen.Add(new List<Cell>());
        }

        // loop alle cellen langs
        foreach (var point in (from key in _cellen.Keys select key).OrderBy(x => x.X).ThenBy(x => x.Y)) {
            var cell = _cellen[point];
            int kolomIndex = point.X;
            var kolom = kolommen[kolomIndex];

            int teMaken = 0;
            int rijindex = point.Y + 1;
            if (inclusiefKolomnamen) {
                rijindex++;
            }
            if (kolom.Count < rijindex) {
                teMaken = point.Y + 1 - kolom.Count;
                if (inclusiefKolomnamen) {
                    teMaken++;
                }
                while (teMaken-- > 0) {
                    kolom.Add(new Cell());
                }
            }
            int c = point.Y;
            if (inclusiefKolomnamen) {
                c++;
            }
            kolom[c] = cell;
        }
        // Alle kolommen aanvullen met lege cellen
        foreach (var kolom in kolommen) {
            if (kolom.Count < maxrij + 1) {
                int teMaken = (maxrij + 1) - kolom.Count;
                while (teMaken-- > 0) {
                    kolom.Add(new Cell());
                }
            }
        }
        // Kolomnamen zetten
        if (inclusiefKolomnamen) {
            int kolomOffset = 0;
            for (int c = kolomOffset; c < kolommen.Count; c++) {
                var kolomnaam = "";
                if ((c - kolomOffset) >= 0 && (c - kolomOffset) < Kolommen.Count) {
                    kolomnaam = Kolommen[c - kolomOffset].Naam;
                }
                kolommen[c][0].Waarde = kolomnaam;
            }
        }
        return kolommen;
    }

    /// <summary>
    /// This method replaces all cells. With inclusiefRijnamen, the first cell of each row renames
    /// the matching row and is not stored as data, and the other cells move one column to the left.
    /// </summary>
    public void SetCellen(ref List<List<Cell>> rijen, bool inclusiefRijnamen) {
        _cellen.Clear();

        if (rijen is null) {
            return;
        }
        for (int y = 0; y < rijen.Count; y++) {
            var rij = rijen[y];
            int rijOffset = 0;
            if (inclusiefRijnamen == true) {
                if (y < Rijen.Count) {
                    Rij r = Rijen[y];
                    var value = rij[0].Waarde;
                    // The old name leaves the index, unless it already belongs to another row.
                    if (_rijindex.GetValueOrDefault(r.Key, -1) == y) {
                        _rijindex.Remove(r.Key);
                    }
                    r.Naam = Convert.ToString(value);
                }

                rijOffset = 1;
                if (y < Rijen.Count) {
                    _rijindex[Rijen[y].Key] = y;
                }
            }
            for (int x = rijOffset; x < rij.Count; x++) {
                var cell = new Cell();
                cell.Waarde = rij[x].Waarde;
                // The attributes are copied field by field, so later changes to the input cells do
                // not affect this sheet.
                cell.Attr = new CellAttr()
                {
                    Achtergrondkleur = rij[x].Attr.Achtergrondkleur,
                    Bold = rij[x].Attr.Bold,
                    Colspan = rij[x].Attr.Colspan,
                    Format = rij[x].Attr.Format,
                    Italic = rij[x].Attr.Italic,
                    Lettergrootte = rij[x].Attr.Lettergrootte,
                    Link = rij[x].Attr.Link,
                    Underline = rij[x].Attr.Underline,
                    Decimals = rij[x].Attr.Decimals
                };
                _cellen[new Point { X = x - rijOffset, Y = y }] = cell;
            }
        }
    }

    /// <summary>
    /// With inclusiefKolomnamen, the first cell of each column renames the matching column, and the
    /// data moves up one row.
    /// </summary>
    public void SetCellenFromKolommen(ref List<List<Cell>> kolommen, bool inclusiefKolomnamen = false) {
        _cellen.Clear();

        if (kolommen is null) {
            return;
        }
        for (int x = 0; x < kolommen.Count; x++) {
            var kolom = kolommen[x];
            int rijOffset = 0;
            if (inclusiefKolomnamen == true) {
                if (x < Kolommen.Count) {
                    Kolom k = Kolommen[x];
                    var value = kolom[0].Waarde;
                    // The old name leaves the index, unless it already belongs to another column.
                    if (_kolomindex.GetValueOrDefault(k.Key, -1) == x) {
                        _kolomindex.Remove(k.Key);
                    }
                    k.Naam = Convert.ToString(value);
                }

                rijOffset = 1;
                if (x < Kolommen.Count) {
                    _kolomindex[Kolommen[x].Key] = x;
                }
            }
            for (int y = rijOffset; y < kolom.Count; y++) {
                var cell = new Cell();
                cell.Waarde = kolom[y].Waarde;
                // The attribute object itself is stored here, not a copy. Later changes to it
                // through the input list also show up in this sheet.
                cell.Attr = kolom[y].Attr;
                _cellen[new Point { X = x, Y = y - rijOffset }] = cell;
            }
        }
    }
}
