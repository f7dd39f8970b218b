/*
 * Builds a PDF from image files and reads text back out of a PDF using iTextSharp. imgsToPdf
 * writes to one output file and, for each image, sizes a new page to that image's pixel width and
 * height, then draws the image on it. ExtractText reads every page in order and joins the text
 * into one string.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace PdfTools
{
    /// <summary>
    /// PDF帮助类
    /// </summary>
    internal class PdfConverter
    {
        /// <summary>
        /// 根据格式化参数将图片列表转为PDF
        /// </summary>
        private void imgsToPdf(List<string> imageList, string filepath)
        {
            //实例化Document类和PdfWriter类的对象
            //设置页面尺寸，以像素来衡量，PageSize.A4类型还有A3/A2/A1/A0
            Document document = new Document(PageSize.A4, 9, 18, 36, 36);
            PdfWriter writer = PdfWriter.GetInstance(
                document, new FileStream(filepath, FileMode.Create));
            document.Open();
            PdfContentByte pcb = writer.DirectContent;
            int length = imageList.Count;
            for (int i = 0; i < length; ++i)
            {
                //取得图片的绝对路径
                System.Drawing.Image image = System.Drawing.Image.FromFile(imageList[i]);
                //获取每张图片列表的宽度和高度
                int width = image.Width;
                int height = image.Height;
                // The image is loaded only to get its size and is disposed at once, so its file is
                // released before iTextSharp opens the same path.
                image.Dispose();
                //需要把图片的尺寸一页一页地传进构造方法中，值为每张图片的宽高
                Rectangle rectangle = new Rectangle(width, height);
                //SetPageSize()方法来指定当前页的大小
                document.SetPageSize(rectangle);
                iTextSharp.text.Image image2 = iTextSharp.text.Image.GetInstance(imageList[i]);
                image2.SetAbsolutePosition(0, 0);
                // NewPage comes after SetPageSize so the new page takes this image's size; for
                // example, an 800×600 image gets an 800×600 page.
                document.NewPage();
                pcb.AddImage(image2);
            }
            document.Close();
        }

        /// <summary>
        /// 读取PDF内容
        /// </summary>
        /// <param name="fileUrl"></param>
        /// <returns></returns>
        public string ExtractText(string fileUrl)
        {
            StringBuilder reText = new StringBuilder();
            // A path with no file returns an empty string instead of throwing.
            if (System.IO.File.Exists(fileUrl))
            {
                PdfReader reader = new PdfReader(fileUrl);
                try
                {
                    // PdfReader numbers pages from 1, so the loop runs from 1 through
                    // NumberOfPages inclusive.
                    for (var page = 1; page <= reader.NumberOfPages; page++)
                    {
                        // Each page gets a fresh strategy so text from one page does not carry
                        // into the next.
                        ITextExtractionStrategy strategy = new SimpleTextExtractionStrategy();
                        var currentText = PdfTextExtractor.GetTextFromPage(reader, page, strategy);
                        reText.Append(currentText);
                    }
                }
                finally
                {
                    // Closing the reader in finally releases the file even if extraction throws.
                    reader.Close();
                }
            }
            return reText.ToString();
        }
    }
}
