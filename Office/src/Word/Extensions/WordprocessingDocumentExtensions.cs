using Codeuctivity.OpenXmlToHtml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using OpenXmlPowerTools;
using System.Xml.Linq;

namespace Office.Word.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="WordprocessingDocument"/>.
    /// Includes functionality for document assembly, merging, 
    /// section manipulation, content transformation, and writing output.
    /// </summary>
    public static class WordprocessingDocumentExtensions
    {
        /// <summary>
        /// Converts a WordprocessingDocument to HTML content using a specified conversion library.
        /// </summary>
        /// <param name="doc">The WordprocessingDocument to convert.</param>
        /// <param name="pageTitle">The title of the HTML page to be set in the output.</param>
        /// <returns>
        /// A string containing the HTML content generated from the WordprocessingDocument.
        /// </returns>
        public static string ToHtml(this WordprocessingDocument doc, string pageTitle, bool asBody = false)
        {
            // Title should be part of document properties not inside of content so check properties first
            var coreFilePropertiesPart = doc.CoreFilePropertiesPart;
            // A dc:title in the core properties wins over the passed title; the passed title is
            // used only when the part or the element is missing.
            if (coreFilePropertiesPart is not null)
            {
                pageTitle = (string)coreFilePropertiesPart.GetXDocument()
                    .Descendants(DC.title)
                    .FirstOrDefault() ?? pageTitle;
            }

            MemoryStream memoryStream = new();

            // Copies the parts into a fresh in-memory package so the converter reads a stream
            // positioned at 0 without touching the source document.
            using (WordprocessingDocument copy = WordprocessingDocument.Create(memoryStream, doc.DocumentType))
            {
                foreach (var item in doc.Parts)
                {
                    copy.AddPart(item.OpenXmlPart, item.RelationshipId);
                }
            }

            // The copy must be disposed, which flushes the package, before rewinding, or the
            // converter reads an incomplete stream.
            memoryStream.Position = 0;

            var openXmlHtmlConvert = new OpenXmlToHtml();

            // Blocks on the async conversion with Result.
            StreamReader reader = new(openXmlHtmlConvert.ConvertToHtmlAsync(memoryStream, pageTitle).Result);
            string html = reader.ReadToEnd();
            memoryStream.Dispose();
            return html;
        }

        /// <summary>
        /// Retrieves all merge fields from a Word document, searching document body,
        /// headers, and footers. Optionally filters to a specific merge field name.
        /// </summary>
        /// <param name="doc">The WordprocessingDocument to inspect.</param>
        /// <param name="mergeFieldName">
        /// Optional name of a specific merge field. If null or empty, all merge fields are returned.
        /// </param>
        /// <returns>An <see cref="IEnumerable{FieldCode}"/> containing found merge fields.</returns>
        public static IEnumerable<FieldCode> GetMergeFields(this WordprocessingDocument doc, string? mergeFieldName = null)
        {
            if (doc is null)
            {
                return null;
            }

            // Body, header and footer fields are gathered into one list, so a filtered call
            // searches all three.
            var fieldCodes = doc.MainDocumentPart.RootElement.Descendants<FieldCode>().ToList();

            foreach (var headerPart in doc.MainDocumentPart.HeaderParts)
            {
                fieldCodes.AddRange(headerPart.RootElement.Descendants<FieldCode>());
            }

            foreach (var footerPart in doc.MainDocumentPart.FooterParts)
            {
                fieldCodes.AddRange(footerPart.RootElement.Descendants<FieldCode>());
            }

            // With no name the full list is returned, including when it is empty.
            if (!string.IsNullOrWhiteSpace(mergeFieldName) && fieldCodes is not null && fieldCodes.Count() > 0)
            {
                return fieldCodes.WhereNameIs(mergeFieldName);
            }
            return fieldCodes;
        }

        /// <summary>
        /// Returns true as soon as any field for the first key that yields a sequence has a match;
        /// an empty dictionary gives false.
        /// </summary>
        public static bool MergeFieldsMatch(this WordprocessingDocument doc, Dictionary<string, object> mailMergeVelden)
        {
            var mergeFields = doc.GetMergeFields();

            foreach (var veld in mailMergeVelden)
            {
                var mergeFieldsFound = mergeFields.WhereNameIs(veld.Key);

                if (mergeFieldsFound is null)
                {
                    return false;
                }
                foreach (var foundField in mergeFieldsFound)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every field whose name matches a key is replaced with the value's ToString, so a null
        /// value throws.
        /// </summary>
        public static void VulMergefieldsIn(this WordprocessingDocument doc, Dictionary<string, object> mailMergeVelden)
        {
            var mergeFields = doc.GetMergeFields();

            foreach (var veld in mailMergeVelden)
            {
                var mergeFieldsFound = mergeFields.WhereNameIs(veld.Key);

                if (mergeFieldsFound is not null)
                {
                    mergeFieldsFound.ReplaceWithText(veld.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Moves section properties from the first paragraph into the document body as a clone.
        /// </summary>
        /// <param name="doc">The Word document.</param>
        /// <returns>The cloned <see cref="SectionProperties"/>, or null if none were found.</returns>
        public static SectionProperties MoveSectionProperties(this WordprocessingDocument doc)
        {
            SectionProperties sectionProperties = null;
            SectionProperties docSectionPropertiesOrg = null;

            var body = doc.MainDocumentPart.Document.Body;

            // Keeps the last paragraph-level section properties in the body, since the break only
            // leaves the innermost loop.
            foreach (var docParagraph in body.Elements<Paragraph>())
            {
                foreach (var paragraphProperties in docParagraph.Elements<ParagraphProperties>())
                {
                    foreach (var sectionProperty in paragraphProperties.Elements<SectionProperties>())
                    {
                        docSectionPropertiesOrg = sectionProperty;
                        break;
                    }
                }
            }
            if (docSectionPropertiesOrg is not null)
            {
                docSectionPropertiesOrg.AddPageNumberType(1);
                docSectionPropertiesOrg.RemoveSectionType();
            }
            // The body-level section properties describe the final section; they are cloned before
            // being moved to the last paragraph.
            var docSectionProperties = body.Elements<SectionProperties>()
                .FirstOrDefault();

            if (docSectionProperties is not null)
            {
                sectionProperties = (SectionProperties)docSectionProperties.CloneNode(true);

                foreach (HeaderReference headerReference in sectionProperties.Elements<HeaderReference>())
                {
                    // Each header is cloned into a new part so the returned clone refers to its
                    // own copy rather than the shared original.
                    var headerPart = (HeaderPart)doc.MainDocumentPart.GetPartById(headerReference.Id);
                    if (headerPart is not null)
                    {
                        var newHeader = doc.MainDocumentPart.AddNewPart<HeaderPart>();
                        newHeader.Header = (Header)headerPart.Header.CloneNode(true);
                        var newId = doc.MainDocumentPart.GetIdOfPart(newHeader);
                        headerReference.Id = newId;

                        foreach (ImagePart imagePart in headerPart.ImageParts)
                        {
                            string imagePartId = headerPart.GetIdOfPart(imagePart);
                            // Images are added under the same relationship id, so drawing
                            // references inside the cloned header keep resolving.
                            newHeader.AddPart(imagePart, imagePartId);
                        }
                    }
                }

                // The body section properties are detached first so the same element can be
                // appended to the last paragraph.
                body.RemoveAllChildren<SectionProperties>();
                var lastParagraph = body.Elements<Paragraph>()?.LastOrDefault();

                if (lastParagraph is not null)
                {
                    // A last paragraph without paragraph properties gets them, so it can carry the
                    // section properties.
                    lastParagraph.ParagraphProperties ??= new ParagraphProperties();
                    foreach (var paragraphProperties in lastParagraph.Elements<ParagraphProperties>())
                    {
                        paragraphProperties.AppendChild(docSectionProperties);
                    }
                }
            }

            return sectionProperties;
        }

        /// <summary>
        /// Adds the given section properties to the end of the document body.
        /// </summary>
        /// <param name="doc">The Word document.</param>
        /// <param name="sp">The section properties to append.</param>
        public static void AddSectionPropertiesToBody(this WordprocessingDocument doc, SectionProperties sp)
        {
            // Makes the appended section continuous so the merged content does not start a new
            // page.
            var st = sp.Elements<SectionType>()
                .FirstOrDefault();

            if (st is null)
            {
                st = new();
                var hrs = sp.Elements<HeaderReference>().FirstOrDefault();
                if (hrs is null)
                {
                    sp.AppendChild(st);
                }
                else
                {
                    // The section type goes right after the first header reference when there is
                    // one, otherwise at the end.
                    sp.InsertAfter(st, hrs);
                }
            }
            st.Val = SectionMarkValues.Continuous;

            doc.MainDocumentPart.Document.Body.AppendChild(sp);
        }

        /// <summary>
        /// Removes all <see cref="Paragraph"/> elements from the document body.
        /// </summary>
        /// <param name="doc">The Word document.</param>
        /// <returns>The modified document.</returns>
        public static WordprocessingDocument ClearParagraphs(this WordprocessingDocument doc)
        {
            doc.MainDocumentPart.Document.Body.RemoveAllChildren<Paragraph>();
            return doc;
        }

        public static WordprocessingDocument FixMerge(this WordprocessingDocument doc)
        {
            // Header drawings are renumbered before the body paragraphs lose their bookmarks.
            doc.FixIds();
            doc.MainDocumentPart.Document.Body.Elements<Paragraph>().ToList().RemoveBookmarks().FixIds();
            return doc;
        }

        /// <summary>
        /// Assigns unique IDs to drawings in all header parts.
        /// </summary>
        /// <param name="doc">The Word document.</param>
        /// <returns>The modified document with updated IDs.</returns>
        public static WordprocessingDocument FixIds(this WordprocessingDocument doc)
        {
            // Ids restart at 1 and run across all header parts in order, e.g. two headers with 2
            // and 3 drawings get ids 1–5.
            uint newId = 1;
            foreach (var part in doc.MainDocumentPart.HeaderParts)
            {
                foreach (var drawingProperties in part.Header.Descendants<DocProperties>().ToList())
                {
                    drawingProperties.Id = newId;
                    newId++;
                }
            }
            return doc;
        }

        /// <summary>
        /// Copies paragraphs, headers, and footers from another document into the target document.
        /// </summary>
        /// <param name="dst">The destination document.</param>
        /// <param name="src">The source document.</param>
        /// <returns>The updated destination document.</returns>
        public static WordprocessingDocument CopyParagraphs(this WordprocessingDocument dst, WordprocessingDocument src)
        {
            MainDocumentPart dstMainDocumentPart = dst.MainDocumentPart;
            MainDocumentPart srcMainDocumentPart = src.MainDocumentPart;
            Dictionary<string, string> relationshipIdMap = [];

            // Headers and footers are copied first so the map from old to new relationship ids is
            // ready before references are rewritten.
            foreach (var srcHeaderPart in srcMainDocumentPart.HeaderParts)
            {
                HeaderPart dstHeaderPart = dstMainDocumentPart.AddNewPart<HeaderPart>();
                dstHeaderPart.Header = (Header)srcHeaderPart.Header.CloneNode(true);

                foreach (ImagePart imagePart in srcHeaderPart.ImageParts)
                {
                    string imagePartId = srcHeaderPart.GetIdOfPart(imagePart);
                    // Images keep their source relationship id so drawing references in the cloned
                    // header still resolve.
                    dstHeaderPart.AddPart(imagePart, imagePartId);
                }

                string oldId = srcMainDocumentPart.GetIdOfPart(srcHeaderPart);
                string newId = dstMainDocumentPart.GetIdOfPart(dstHeaderPart);
                relationshipIdMap[oldId] = newId;
            }
            foreach (var srcFooterPart in srcMainDocumentPart.FooterParts)
            {
                FooterPart dstFooterPart = dstMainDocumentPart.AddNewPart<FooterPart>();
                dstFooterPart.Footer = (Footer)srcFooterPart.Footer.CloneNode(true);

                foreach (ImagePart imagePart in srcFooterPart.ImageParts)
                {
                    // Like the header images, under their source relationship id.
                    dstFooterPart.AddPart(imagePart, srcFooterPart.GetIdOfPart(imagePart));
                }

                string oldId = srcMainDocumentPart.GetIdOfPart(srcFooterPart);
                string newId = dstMainDocumentPart.GetIdOfPart(dstFooterPart);
                relationshipIdMap[oldId] = newId;
            }

            var docSectionProperties = dstMainDocumentPart.Document.Body.Elements<SectionProperties>().FirstOrDefault();

            List<Paragraph> srcParagraphs = srcMainDocumentPart.Document.Body.Elements<Paragraph>()
                .Select(p => (Paragraph)p.CloneNode(true)).ToList();

            // Images and hyperlinks in the body are relationships of the source main part; they are
            // added to the destination and the cloned paragraphs get the new ids.
            foreach (var blip in srcParagraphs.SelectMany(p => p.Descendants<DocumentFormat.OpenXml.Drawing.Blip>()).Where(b => b.Embed is not null))
            {
                if (!relationshipIdMap.TryGetValue(blip.Embed!, out string? newId))
                {
                    newId = dstMainDocumentPart.GetIdOfPart(dstMainDocumentPart.AddPart(srcMainDocumentPart.GetPartById(blip.Embed!)));
                    relationshipIdMap[blip.Embed!] = newId;
                }
                blip.Embed = newId;
            }
            foreach (var hyperlink in srcParagraphs.SelectMany(p => p.Descendants<Hyperlink>()).Where(h => h.Id is not null))
            {
                var relationship = srcMainDocumentPart.HyperlinkRelationships.Single(r => r.Id == hyperlink.Id);
                hyperlink.Id = dstMainDocumentPart.AddHyperlinkRelationship(relationship.Uri, relationship.IsExternal).Id;
            }

            // The source's final section properties are attached to its last cloned paragraph so
            // its page setup survives the copy.
            SectionProperties docSectionPropertiesSrc = src.MainDocumentPart.Document.Body.Elements<SectionProperties>().FirstOrDefault();

            if (docSectionPropertiesSrc is not null)
            {
                SectionProperties sectionProperties = (SectionProperties)docSectionPropertiesSrc.CloneNode(true);
                var lastParagraph = srcParagraphs.LastOrDefault();

                if (lastParagraph is not null)
                {
                    lastParagraph.ParagraphProperties ??= new ParagraphProperties();
                    foreach (var paragraphProperties in lastParagraph.Elements<ParagraphProperties>())
                    {
                        paragraphProperties.AppendChild(sectionProperties);
                    }
                }
            }

            bool firstSectionPropertiesProcessed = false;

            foreach (var docParagraph in srcParagraphs)
            {
                foreach (ParagraphProperties paragraphProperties in docParagraph.Elements<ParagraphProperties>())
                {
                    foreach (SectionProperties sectionProperty in paragraphProperties.Elements<SectionProperties>())
                    {
                        foreach (HeaderReference headerReference in sectionProperty.Elements<HeaderReference>())
                        {
                            // References with no mapped id keep their source id as it is.
                            if (relationshipIdMap.ContainsKey(headerReference.Id))
                            {
                                headerReference.Id = relationshipIdMap[headerReference.Id];
                            }
                        }
                        foreach (FooterReference footerReference in sectionProperty.Elements<FooterReference>())
                        {
                            if (relationshipIdMap.ContainsKey(footerReference.Id))
                            {
                                footerReference.Id = relationshipIdMap[footerReference.Id];
                            }
                        }
                        // Only the first copied section restarts page numbering at 1.
                        if (!firstSectionPropertiesProcessed)
                        {
                            sectionProperty.AddPageNumberType(1);
                            firstSectionPropertiesProcessed = true;
                        }
                        sectionProperty.RemoveSectionType();
                    }
                }

                // Paragraphs go in before the destination body's section properties, which must
                // stay the last child of the body.
                if (docSectionProperties is not null)
                {
                    dstMainDocumentPart.Document.Body.InsertBefore(docParagraph, docSectionProperties);
                }
                else
                {
                    dstMainDocumentPart.Document.Body.Append(docParagraph);
                }
            }

            return dst;
        }
    }

}
