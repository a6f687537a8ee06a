// Stand-in for the NuGet package Codeuctivity.OpenXmlToHtml, which can't be had on this machine.
// Only the member that WordprocessingDocumentExtensions.ToHtml calls is here: a plain HTML page
// with the title and one <p> per paragraph of the document body.
using System.Net;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Codeuctivity.OpenXmlToHtml
{
    public class OpenXmlToHtml
    {
        /// <summary>
        /// Converts a .docx stream to an HTML page, returned as a stream at position 0.
        /// </summary>
        public Task<Stream> ConvertToHtmlAsync(Stream sourceOpenXml, string pageTitle)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head>\n<meta charset=\"utf-8\">\n<title>")
                .Append(WebUtility.HtmlEncode(pageTitle))
                .Append("</title>\n</head>\n<body>\n");
            using (var doc = WordprocessingDocument.Open(sourceOpenXml, false))
            {
                var body = doc.MainDocumentPart?.Document?.Body;
                if (body is not null)
                {
                    foreach (var paragraph in body.Descendants<Paragraph>())
                    {
                        var text = string.Concat(paragraph.Descendants<Text>().Select(t => t.Text));
                        html.Append("<p>").Append(WebUtility.HtmlEncode(text)).Append("</p>\n");
                    }
                }
            }
            html.Append("</body>\n</html>\n");
            Stream result = new MemoryStream(new UTF8Encoding(false).GetBytes(html.ToString()));
            return Task.FromResult(result);
        }
    }
}
