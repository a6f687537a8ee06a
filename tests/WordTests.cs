using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using Office.Word.Extensions;
using static Tests.Docx;

namespace Tests;

public class WordTests
{
    [Fact]
    public void VulMergefieldsIn_VervangtAlleenVeldenMetPreciesDieNaam()
    {
        // "Naamgeving" starts with "Naam", so this checks that only the whole name matches; the
        // first field's code run is bold.
        using var doc = Maak(new MemoryStream(), P([R("Beste "), .. Veld("Naam", bold: true), R(", "), .. Veld("Naamgeving")]));

        doc.VulMergefieldsIn(new Dictionary<string, object> { ["Naam"] = "Jan  de Vries" });

        // The double space in the value survives, and the other field keeps its «Naamgeving»
        // result.
        Assert.Equal("Beste Jan  de Vries, «Naamgeving»", Tekst(doc));
        var body = doc.MainDocumentPart!.Document.Body!;
        Assert.Single(body.Descendants<FieldCode>());
        var run = body.Descendants<Run>().Single(r => r.InnerText == "Jan  de Vries");
        // The replacement run copies the bold RunProperties of the field code's run.
        Assert.NotNull(run.RunProperties?.Bold);
        // Two begin/end characters remain, those of the untouched field; all five runs of the
        // filled field were removed.
        Assert.Equal(2, body.Descendants<FieldChar>().Count(fc => fc.FieldCharType! == FieldCharValues.Begin || fc.FieldCharType! == FieldCharValues.End));
    }

    [Fact]
    public void ToHtml_NeemtTitelUitCorePropertiesEnTekstPerAlinea()
    {
        var stream = new MemoryStream();
        using var doc = Maak(stream, P(R("Geachte <heer>")), P([R("Totaal: "), .. Veld("Bedrag")]));
        using (var writer = new StreamWriter(doc.AddCoreFilePropertiesPart().GetStream()))
        {
            // The core properties are written as raw XML; "&amp;" decodes to "&" and must be
            // encoded again in the HTML title.
            writer.Write("<cp:coreProperties xmlns:cp='http://schemas.openxmlformats.org/package/2006/metadata/core-properties' xmlns:dc='http://purl.org/dc/elements/1.1/'><dc:title>Offerte &amp; co</dc:title></cp:coreProperties>");
        }

        doc.Save();

        // The title from the core properties wins over the "Standaard" argument.
        var html = doc.ToHtml("Standaard");

        Assert.Contains("<title>Offerte &amp; co</title>", html);
        Assert.Contains("<p>Geachte &lt;heer&gt;</p>", html);
        // Characters in the 160–255 range come out as numeric entities, so « and » appear as
        // &#171; and &#187;.
        Assert.Contains("<p>Totaal: &#171;Bedrag&#187;</p>", html);
        Assert.DoesNotContain("MERGEFIELD", html);
    }

    [Fact]
    public void GetMergeFields_ZoektInBodyKopEnVoettekst()
    {
        using var doc = Maak(new MemoryStream(), P(Veld("Naam")));
        doc.MainDocumentPart!.AddNewPart<HeaderPart>().Header = new Header(P(Veld("Datum")));
        doc.MainDocumentPart.AddNewPart<FooterPart>().Footer = new Footer(P(Veld("Pagina")));

        // Header and footer parts are searched even though no section references them.
        Assert.Equal(3, doc.GetMergeFields().Count());
        Assert.Single(doc.GetMergeFields("Datum"));
        // A key with a matching field gives true; an unknown key gives false.
        Assert.True(doc.MergeFieldsMatch(new Dictionary<string, object> { ["Pagina"] = 1 }));
        Assert.False(doc.MergeFieldsMatch(new Dictionary<string, object> { ["Onbekend"] = 1 }));
    }

    [Fact]
    public void CopyParagraphs_VoegtBronInVoorDeSectieMetEigenKoptekst()
    {
        // The destination ends with a body-level section, before which the copied paragraphs must
        // go.
        using var dst = Maak(new MemoryStream(), P(R("eerste")), new SectionProperties());
        using var src = Maak(new MemoryStream(), P(R("bron")));
        var srcKop = src.MainDocumentPart!.AddNewPart<HeaderPart>();
        srcKop.Header = new Header(P(R("kop")));
        var srcVoet = src.MainDocumentPart.AddNewPart<FooterPart>();
        // The footer's image is reached only through the footer's own relationship, so copying it
        // needs the footer part as well.
        srcVoet.Footer = new Footer(P(Plaatje(srcVoet.GetIdOfPart(Png(srcVoet.AddImagePart(ImagePartType.Png))))));
        var link = src.MainDocumentPart.AddHyperlinkRelationship(new Uri("https://example.org/"), true);
        var body = src.MainDocumentPart.Document.Body!;
        body.AppendChild(P(new Hyperlink(R("link")) { Id = link.Id }, Plaatje(src.MainDocumentPart.GetIdOfPart(Png(src.MainDocumentPart.AddImagePart(ImagePartType.Png))))));
        // The source's final section references its header; the copy must recreate that header in
        // the destination.
        body.AppendChild(new SectionProperties(new HeaderReference { Id = src.MainDocumentPart.GetIdOfPart(srcKop) }));

        dst.CopyParagraphs(src);

        body = dst.MainDocumentPart!.Document.Body!;
        // Source paragraphs follow the destination's own paragraph, including the one holding the
        // hyperlink and image.
        Assert.Equal(["eerste", "bron", "link"], body.Elements<Paragraph>().Select(p => p.InnerText));
        // Plaatjes in voettekst en tekst en de hyperlink wijzen naar delen van het doel.
        var voet = dst.MainDocumentPart.FooterParts.Single();
        Assert.IsType<ImagePart>(voet.GetPartById(voet.Footer.Descendants<A.Blip>().Single().Embed!));
        Assert.IsType<ImagePart>(dst.MainDocumentPart.GetPartById(body.Descendants<A.Blip>().Single().Embed!));
        // The hyperlink Id must resolve among the destination's relationships to the same external
        // URI.
        Assert.Equal("https://example.org/", dst.MainDocumentPart.HyperlinkRelationships.Single(r => r.Id == body.Descendants<Hyperlink>().Single().Id).Uri.ToString());
        Assert.IsType<SectionProperties>(body.LastChild);
        var sectie = body.Elements<Paragraph>().Last().ParagraphProperties!.GetFirstChild<SectionProperties>()!;
        var kop = (HeaderPart)dst.MainDocumentPart.GetPartById(sectie.GetFirstChild<HeaderReference>()!.Id!);
        Assert.Equal("kop", kop.Header.InnerText);
        // The source section becomes paragraph-level on the last copied paragraph, with its copied
        // header and page numbers restarting at 1.
        Assert.Equal(1, sectie.GetFirstChild<PageNumberType>()?.Start?.Value);
    }

    [Fact]
    public void SectiesVerplaatsenToevoegenEnAlineasWissen()
    {
        var eersteSectie = new SectionProperties(new SectionType { Val = SectionMarkValues.NextPage });
        using var doc = Maak(new MemoryStream(),
            P(new ParagraphProperties(eersteSectie), R("a")),
            P(R("b")),
            new SectionProperties(new PageSize { Width = 11906 }));
        var body = doc.MainDocumentPart!.Document.Body!;

        // The return value is a clone of the body-level section, kept for adding back later.
        var kloon = doc.MoveSectionProperties();

        // The first section loses its section type and gets page numbering starting at 1.
        Assert.Null(eersteSectie.GetFirstChild<SectionType>());
        Assert.Equal(1, eersteSectie.GetFirstChild<PageNumberType>()?.Start?.Value);
        Assert.Empty(body.Elements<SectionProperties>());
        // The body-level section moves into the last paragraph's properties.
        Assert.NotNull(body.Elements<Paragraph>().Last().ParagraphProperties!.GetFirstChild<SectionProperties>());

        doc.AddSectionPropertiesToBody(kloon);
        var laatste = Assert.IsType<SectionProperties>(body.LastChild);
        // The added clone becomes the body's last child with a continuous section type, while its
        // page size is kept.
        Assert.Equal(SectionMarkValues.Continuous, laatste.GetFirstChild<SectionType>()!.Val!.Value);
        Assert.Equal(11906u, laatste.GetFirstChild<PageSize>()!.Width!.Value);

        // Paragraphs are removed, including the one holding the moved section, but the body-level
        // section stays.
        doc.ClearParagraphs();
        Assert.Empty(body.Elements<Paragraph>());
        Assert.Single(body.Elements<SectionProperties>());
    }

    [Fact]
    public void FixMerge_VerwijdertBladwijzersEnNummertTekeningenInKoptekst()
    {
        using var doc = Maak(new MemoryStream(), P(new BookmarkStart { Id = "0", Name = "b" }, R("x"), new BookmarkEnd { Id = "0" }));
        doc.MainDocumentPart!.AddNewPart<HeaderPart>().Header = new Header(P(
            new Run(new Drawing(new Inline(new DocProperties { Id = 7u, Name = "a" }))),
            new Run(new Drawing(new Inline(new DocProperties { Id = 9u, Name = "b" })))));

        doc.FixMerge();

        Assert.Empty(doc.MainDocumentPart.Document.Body!.Descendants<BookmarkStart>());
        Assert.Empty(doc.MainDocumentPart.Document.Body!.Descendants<BookmarkEnd>());
        // Drawing ids in the header are renumbered from 1 in document order, replacing 7 and 9.
        Assert.Equal([1u, 2u], doc.MainDocumentPart.HeaderParts.Single().Header.Descendants<DocProperties>().Select(d => d.Id!.Value));
    }

    private static ImagePart Png(ImagePart deel)
    {
        // The image data is only stored, never read as an image, so a few bytes are enough.
        deel.FeedData(new MemoryStream([0x89, 0x50, 0x4E, 0x47]));
        return deel;
    }

    /// <summary>
    /// A minimal drawing whose Blip carries the relationship id, which is all that
    /// relationship-following code needs.
    /// </summary>
    private static Run Plaatje(string id) => new(new Drawing(new Inline(new A.Graphic(new A.GraphicData(new A.Blip { Embed = id })))));
}
