using DocumentFormat.OpenXml.Wordprocessing;
using Office.Word.Extensions;
using static Tests.Docx;

namespace Tests;

public class WordTests
{
    [Fact]
    public void VulMergefieldsIn_VervangtAlleenVeldenMetPreciesDieNaam()
    {
        using var doc = Maak(new MemoryStream(), P([R("Beste "), .. Veld("Naam", bold: true), R(", "), .. Veld("Naamgeving")]));

        doc.VulMergefieldsIn(new Dictionary<string, object> { ["Naam"] = "Jan  de Vries" });

        Assert.Equal("Beste Jan  de Vries, «Naamgeving»", Tekst(doc));
        var body = doc.MainDocumentPart!.Document.Body!;
        Assert.Single(body.Descendants<FieldCode>());
        var run = body.Descendants<Run>().Single(r => r.InnerText == "Jan  de Vries");
        Assert.NotNull(run.RunProperties?.Bold);
        Assert.Equal(2, body.Descendants<FieldChar>().Count(fc => fc.FieldCharType! == FieldCharValues.Begin || fc.FieldCharType! == FieldCharValues.End));
    }

    [Fact]
    public void ToHtml_NeemtTitelUitCorePropertiesEnTekstPerAlinea()
    {
        var stream = new MemoryStream();
        using var doc = Maak(stream, P(R("Geachte <heer>")), P([R("Totaal: "), .. Veld("Bedrag")]));
        using (var writer = new StreamWriter(doc.AddCoreFilePropertiesPart().GetStream()))
        {
            writer.Write("<cp:coreProperties xmlns:cp='http://schemas.openxmlformats.org/package/2006/metadata/core-properties' xmlns:dc='http://purl.org/dc/elements/1.1/'><dc:title>Offerte &amp; co</dc:title></cp:coreProperties>");
        }

        doc.Save();

        var html = doc.ToHtml("Standaard");

        Assert.Contains("<title>Offerte &amp; co</title>", html);
        Assert.Contains("<p>Geachte &lt;heer&gt;</p>", html);
        Assert.Contains("<p>Totaal: &#171;Bedrag&#187;</p>", html);
        Assert.DoesNotContain("MERGEFIELD", html);
    }
}
