/*
 * Shows a PDF file from disk in the window's pdfViewer and reports whether loading worked.
 */
using System;
using System.IO;
using System.Windows;
using Telerik.Windows.Documents.Fixed.FormatProviders;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;

namespace Ipc600
{
    /// <summary>
    /// Логика взаимодействия для HowTo.xaml
    /// </summary>
    public partial class HowTo : Window
    {
        public HowTo()
        {
            InitializeComponent();
       }
        /// <summary>
        /// Returns true only when the file exists and the import succeeds. A missing file, or any
        /// exception during reading or import, is reported through MainWindow.PrintLogError and
        /// yields false.
        /// </summary>
        public bool UpdateCurrPdf(string pathfile)
        {
            bool OperationResult = false;

            if (System.IO.File.Exists(pathfile))
            {
                try
                {
                    // The file is copied into memory so its handle is released at the end of the
                    // using block. The memory stream handed to the provider stays open, because
                    // with OnDemand reading the provider may keep reading from it after Import
                    // returns.
                    MemoryStream ms = new MemoryStream();
                    using (FileStream fs = System.IO.File.OpenRead(pathfile))
                    {
                        fs.CopyTo(ms);
                    }

                    FormatProviderSettings settings = new FormatProviderSettings(ReadingMode.OnDemand);
                    PdfFormatProvider provider = new PdfFormatProvider(ms, settings);
                    pdfViewer.Document = provider.Import();

                    OperationResult = true;
                }
                catch (Exception e)
                {
                    OperationResult = false;
                    MainWindow.PrintLogError("не открыл потомучто"+e.Message);

                }
            }
            else
            {
                MainWindow.PrintLogError("Не проводилось тестирование, файл не найден");
                OperationResult = false;
            }

            return OperationResult;
            

        }
    }
}
