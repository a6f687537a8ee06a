/*
 * These tests cover the protocol types: parsing and rebuilding the pipe-separated protocol line,
 * the open/display URI forms, clean-up of the data URL's query, putting a token into a file name,
 * progress records, printer and scanner lookups, token generation, and Result messages. Each test
 * builds its objects from literals, so the expected strings can be traced field by field.
 */
using ZalriRixInterface.Koppelingen.Types;
using ZalriRixInterface.Koppelingen.Types.Protocol;
using ZalriRixInterface.Koppelingen.Types.Tokens;

namespace Tests;

public class TypesTests
{
    /// <summary>
    /// The fields are command with two switches, user, file name, data URL, return URL, device and
    /// token; the data URL holds '&amp;' and '?', which the later asserts check are kept.
    /// </summary>
    private const string Regel = "Print --Debug --dummy-printen|jan|Brief.DOCX|https://srv/data?id=1&id=2|https://srv/terug|printer1|ABC123";

    [Fact]
    public void ProtocolArgument_LeestDeZevenVeldenEnSchrijftZeTerug()
    {
        var argument = new ProtocolArgument(Regel);

        // The command is lowercased, and switches match without case and with or without leading
        // dashes, as "DEBUG" and "--stil" show.
        Assert.Equal("print", argument.Commando);
        Assert.True(argument.HasSwitch("DEBUG"));
        Assert.True(argument.HasSwitch(ProtocolSwitches.DUMMY_PRINTEN));
        Assert.False(argument.HasSwitch(ProtocolSwitches.DUMMY_SCANNEN));
        Assert.Equal("jan", argument.User);
        // The extension is taken from the file name, lowercased and without the dot.
        Assert.Equal("docx", argument.Extensie);
        Assert.Equal("https://srv/data?id=1&id=2", argument.DataUrl);
        Assert.Equal("https://srv/terug", argument.ReturnUrl);
        Assert.Equal("printer1", argument.Device);
        Assert.Equal("jan", argument.UserToken.User);
        Assert.Equal("ABC123", argument.UserToken.Token);
        // Rebuilding lowercases the command and switches but keeps the case of the file name and
        // the URLs.
        Assert.Equal("print --debug --dummy-printen|jan|Brief.DOCX|https://srv/data?id=1&id=2|https://srv/terug|printer1|ABC123", argument.ToString());
        argument.SetSwitch("-Stil");
        Assert.True(argument.HasSwitch("--stil"));
    }

    [Fact]
    public void ProtocolArgument_DisplayUriEnDataUrl()
    {
        // The return URL and device are empty and the token field is absent; parsing still fills
        // the first fields.
        var argument = new ProtocolArgument("display|jan|a b+c.docx|file:///C:/data/a.pdf?x=1||");

        Assert.StartsWith("open|jan|", argument.ToString());
        // The URI puts the protocol scheme before the line and percent-encodes the file name:
        // space becomes %20 and '+' becomes %2B.
        Assert.StartsWith("zalririx-protocol:open|jan|a%20b%2Bc.docx|file:///C:/data/a.pdf?x=1|", argument.Uri);
        // For a file: URL, the scheme and query are dropped, leaving the local path.
        Assert.Equal("C:/data/a.pdf", argument.GetFilename());
        // With StartHandler off, the command stays "display" and Uri is just the data URL.
        argument.StartHandler = false;
        Assert.StartsWith("display|", argument.ToString());
        Assert.Equal("file:///C:/data/a.pdf?x=1", argument.Uri);
        argument.DataUrl = "file:///C:/data/b.pdf";
        Assert.Equal("C:/data/b.pdf", argument.GetFilename());

        argument.DataUrl = "https://srv/a.pdf?x=1&y&x=2?z=3";
        // Setting the query keeps the last value per key (x=2), drops keys without a value (y) and
        // treats the second '?' as a separator (z=3).
        Assert.Equal("https://srv/a.pdf?x=2&z=3", argument.DataUrl);
        Assert.Equal("https://srv/a.pdf?x=2&z=3", argument.GetFilename());
        argument.DataUrl = "https://srv/a.pdf?y";
        // A query with only valueless keys is removed along with its '?'.
        Assert.Equal("https://srv/a.pdf", argument.DataUrl);
    }

    [Fact]
    public void ProtocolArgument_InsertTokenIntoFilename()
    {
        var argument = new ProtocolArgument { UserToken = new UserToken("jan", "T1"), DataUrl = "https://srv/map/a.pdf?x=1" };
        // The token marker goes before the extension of the last path segment, and the query is
        // kept; User is taken from UserToken.
        argument.InsertTokenIntoFilename();
        Assert.Equal("https://srv/map/a---token-T1---.pdf?x=1", argument.DataUrl);
        Assert.Equal("jan", argument.User);

        argument.DataUrl = "https://srv/data";
        argument.InsertTokenIntoFilename();
        // With no extension, the marker is appended to the end.
        Assert.Equal("https://srv/data---token-T1---", argument.DataUrl);
    }

    [Fact]
    public void ProtocolVoortgang_UitTekstEnDictionary()
    {
        var voortgang = new ProtocolVoortgang("scanner", "k1", "3", "veel");
        Assert.Equal(3, voortgang.Index);
        // "veel" is not a number, so Aantal becomes 0 while Index parses to 3.
        Assert.Equal(0, voortgang.Aantal);
        Assert.Equal("zender=scanner&key=k1&index=3&aantal=0", voortgang.ToString());

        // ToDict and the dictionary constructor round-trip all four fields.
        var terug = new ProtocolVoortgang(new ProtocolVoortgang("scanner", "k1", "3", "7").ToDict());
        Assert.Equal(("scanner", "k1", 3, 7), (terug.Zender, terug.Key, terug.Index, terug.Aantal));
    }

    [Fact]
    public void PrintersEnScanners_ZoekenOpNaamEnId()
    {
        var printers = new Printers { Items = [new() { Name = "A" }, new() { Name = "B", IsDefault = true }, new() { Name = "C", IsDefault = true }] };
        // Default is the first item with IsDefault set, so B wins over C.
        Assert.Equal("B", printers.Default?.Name);
        Assert.True(printers.Contains("C"));
        // Contains compares Name exactly, so case matters.
        Assert.False(printers.Contains("c"));
        Assert.Null(new Printers { Items = [new() { Name = "A" }] }.Default);

        var scanners = new Scanners { Items = [new() { Id = "s1", Name = "Scan" }] };
        Assert.Equal("Scan", scanners.Get("s1")?.Name);
        // Scanners are looked up and matched by Id, not by Name.
        Assert.False(scanners.Contains("Scan"));
    }

    [Fact]
    public void UserToken_CreateTokenGeeftHexInHoofdletters()
    {
        // CreateToken(n) gives 2n uppercase hex digits, so 4 bytes make 8 characters and the
        // default of 64 characters means 32 bytes.
        Assert.Matches("^[0-9A-F]{8}$", UserToken.CreateToken(4));
        Assert.Equal(64, UserToken.CreateToken().Length);
        Assert.NotEqual(UserToken.CreateToken(), UserToken.CreateToken());
    }

    [Fact]
    public void Result_AddMessageGeeftEenBerichtPerRegel_ZonderToevoegingenHetGezetteBericht()
    {
        var result = new Result { Message = "Niet gebruikt" };
        result.AddMessage("Printer niet gevonden");
        result.AddMessage("Scanner niet gevonden");
        // Added messages replace the initially set Message and are joined with CRLF.
        Assert.Equal("Printer niet gevonden\r\nScanner niet gevonden", result.Message);

        var enkel = new Result { Code = ResultCode.Error, Message = "Printer niet gevonden" };
        // ToString writes the code in lowercase, then a colon and the message.
        Assert.Equal("error: Printer niet gevonden", enkel.ToString());
    }
}
