/*
 * Merges one print job's files into a single PDF. GDLCallCenterPDF picks the source files by job
 * number and extension, has ImageToPdf turn each image into a one-page A4 PDF in the result
 * folder, and then copies every page of every file into the result in ordinal name order. The
 * static fields must be set before a call: the two paths locate the folders, and the four
 * coordinate strings size and place each image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace VDO3_GDL_Generator
{
    public class VDO3_PDF_Generator_CLS
    {
        public static string DocumentsPath;
        public static string OriginalPath;
        /// <summary>
        /// Each of these four strings is read with float.Parse for every image, so a value that is
        /// not a number makes ImageToPdf throw.
        /// </summary>
        public static string oXCoordinate;
        public static string oYCoordFromBottom;
        public static string oWidthPicMinus;
        public static string oHeightPicMinus;

        /// <summary>
        /// Merges the documents of OriginalPath/folder/docFolder that match printJobNo + ".*" (PDFs,
        /// and PNG/JPG/TIF images turned into one-page PDFs) into DocumentsPath/folder/docFolder/pdfName.pdf.
        /// </summary>
        public static void GDLCallCenterPDF(string folder, string docFolder, string pdfName, string printJobNo)
        {
            string sourceFolder = Path.Combine(OriginalPath, folder, docFolder);
            string resultFolder = Path.Combine(DocumentsPath, folder, docFolder);
            string[] types = { "pdf", "png", "jpg", "tif" };
            // The name pattern only narrows by job number, and the extension filter then keeps the
            // four types in any letter case. Ordinal order puts 7.jpg before 7.pdf before 7.png.
            List<string> documents = Directory.GetFiles(sourceFolder, printJobNo + ".*")
                .Where(f => types.Contains(Extension(f)))
                .OrderBy(f => f, StringComparer.Ordinal).ToList();
            // With no matching file nothing is written, not even the result folder.
            if (documents.Count == 0)
            {
                return;
            }
            Directory.CreateDirectory(resultFolder);
            int imageNo = 0;
            for (int i = 0; i < documents.Count; i++)
            {
                string ext = Extension(documents[i]);
                if (ext != "pdf")
                {
                    imageNo++;
                    // The number counts images only, so for docFolder D a png that is the second
                    // image becomes D_zpng2.pdf. The list entry is replaced by that PDF, so the
                    // merge loop reads only PDFs.
                    string imagePdf = Path.Combine(resultFolder, docFolder + "_z" + ext + imageNo + ".pdf");
                    ImageToPdf(documents[i], imagePdf);
                    documents[i] = imagePdf;
                }
            }

            Document merged = new Document();
            using (FileStream output = new FileStream(Path.Combine(resultFolder, pdfName + ".pdf"), FileMode.Create))
            {
                PdfCopy copy = new PdfCopy(merged, output);
                merged.Open();
                foreach (string document in documents)
                {
                    // Because the bytes are read up front, the source file is not held open while
                    // its pages are copied.
                    PdfReader reader = new PdfReader(File.ReadAllBytes(document));
                    // iText numbers pages from 1, so the loop runs up to NumberOfPages inclusive.
                    for (int page = 1; page <= reader.NumberOfPages; page++)
                    {
                        copy.AddPage(copy.GetImportedPage(reader, page));
                    }
                }
                merged.Close();
            }
        }

        // the file's extension without its dot, in lower case
        static string Extension(string path)
        {
            return Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
        }

        // one A4 page holding the image, scaled to fit and placed by the settings
        static void ImageToPdf(string imagePath, string pdfPath)
        {
            Document page = new Document(PageSize.A4);
            using (FileStream output = new FileStream(pdfPath, FileMode.Create))
            {
                PdfWriter.GetInstance(page, output);
                page.Open();
                Image image = Image.GetInstance(File.ReadAllBytes(imagePath));
                // ScaleToFit keeps the aspect ratio. A4 is 595 points wide, so with oWidthPicMinus
                // set to 40 the image is at most 555 points wide.
                image.ScaleToFit(PageSize.A4.Width - float.Parse(oWidthPicMinus), PageSize.A4.Height - float.Parse(oHeightPicMinus));
                // The position is the image's lower-left corner in points, measured from the
                // page's bottom-left corner.
                image.SetAbsolutePosition(float.Parse(oXCoordinate), float.Parse(oYCoordFromBottom));
                page.Add(image);
                page.Close();
            }
        }
    }
}
