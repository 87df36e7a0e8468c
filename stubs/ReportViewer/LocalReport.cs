// Stands in for Microsoft ReportViewer, not served here: Render raises SubreportProcessing per Subreport of
// the .rdlc and writes each data source row as a PDF paragraph.

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Reporting.WinForms
{
    public class Warning
    {
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }

    public class SubreportProcessingEventArgs : EventArgs
    {
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();
    }

    public class LocalReport : IDisposable
    {
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public string ReportEmbeddedResource { get; set; }

        public event EventHandler<SubreportProcessingEventArgs> SubreportProcessing;

        public void Refresh()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Unlike ReportViewer, format and deviceInfo are ignored, the result is always PDF with no
        /// warnings, and the definition is read from the calling assembly's resources.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            warnings = new Warning[0];
            var fontes = DataSources.ToList();
            XDocument definicao = XDocument.Load(Assembly.GetCallingAssembly().GetManifestResourceStream(ReportEmbeddedResource));
            foreach (XElement subreport in definicao.Descendants().Where(x => x.Name.LocalName == "Subreport"))
            {
                var args = new SubreportProcessingEventArgs();
                // Raised once per Subreport element, where ReportViewer raises it for each
                // subreport instance it renders.
                SubreportProcessing?.Invoke(this, args);
                fontes.AddRange(args.DataSources);
            }

            MemoryStream pdf = new MemoryStream();
            Document documento = new Document();
            PdfWriter.GetInstance(documento, pdf);
            documento.Open();
            foreach (ReportDataSource fonte in fontes)
            {
                foreach (object linha in (IEnumerable)fonte.Value)
                {
                    Paragraph paragrafo = new Paragraph(fonte.Name + ":");
                    foreach (PropertyInfo propriedade in linha.GetType().GetProperties())
                    {
                        object valor = propriedade.GetValue(linha);
                        paragrafo.Add(valor is byte[] imagem ? new Chunk(Image.GetInstance(imagem), 0, 0) : new Chunk(" " + valor));
                    }

                    documento.Add(paragrafo);
                }
            }

            documento.Close();
            return pdf.ToArray();
        }
    }
}
