using ZalriRixInterface.Koppelingen.Types;

namespace Tests;

public class TypesTests
{
    [Fact]
    public void Result_AddMessageGeeftEenBerichtPerRegel_ZonderToevoegingenHetGezetteBericht()
    {
        var result = new Result { Message = "Niet gebruikt" };
        result.AddMessage("Printer niet gevonden");
        result.AddMessage("Scanner niet gevonden");
        Assert.Equal("Printer niet gevonden\r\nScanner niet gevonden", result.Message);

        var enkel = new Result { Code = ResultCode.Error, Message = "Printer niet gevonden" };
        Assert.Equal("error: Printer niet gevonden", enkel.ToString());
    }
}
