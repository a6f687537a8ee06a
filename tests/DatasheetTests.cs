using System.Text;

namespace Tests;

public class DatasheetTests
{
    [Fact]
    public void CsvWriter_QuotetVeldenVolgensRfc4180()
    {
        var sheet = new Datasheet.Datasheet("omzet");
        sheet.Schrijf(0, "Naam", "Jansen, J.");
        sheet.Schrijf(0, "Opmerking", "zei \"ja\"");
        sheet.Schrijf(1, "Naam", "Pietersen");
        sheet.Schrijf(1, "Opmerking", "regel1\nregel2");
        var stream = new MemoryStream();

        new Datasheet.CsvDatasheetWriter().Write(sheet, stream);

        var bytes = stream.ToArray();
        Assert.NotEqual(0xEF, bytes[0]);
        Assert.Equal("Naam,Opmerking\r\n\"Jansen, J.\",\"zei \"\"ja\"\"\"\r\nPietersen,\"regel1\nregel2\"\r\n", Encoding.UTF8.GetString(bytes));
        Assert.True(stream.CanWrite);
        var ex = Assert.Throws<Exception>(() => new Datasheet.CsvDatasheetWriter().Write([sheet, sheet], new MemoryStream()));
        Assert.Equal("CsvDatasheetWriter kan maar 1 sheet verwerken", ex.Message);
    }
}
