/*
 * Reads a PDF's page count with iTextSharp's PdfReader; errors opening the file propagate to the
 * caller.
 */
using iTextSharp.text.pdf;

namespace PdfMerger
{
    class PDFInfoHelper
    {
        public static int getPageCount(string pdfPath)
        {
            int pageCount = 0;
            PdfReader reader = new PdfReader(pdfPath);
            pageCount = reader.NumberOfPages;
            reader.Close();
            return pageCount;
        }
    }
}
