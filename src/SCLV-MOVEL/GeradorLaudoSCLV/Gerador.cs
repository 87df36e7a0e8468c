/*
 * Turns an EntradaLaudoSCLV input into an inspection report built on the embedded RDLC and
 * rendered to PDF bytes with Microsoft Reporting's LocalReport. Gerador keeps one BindingSource
 * per report dataset. Gerar empties these sources, fills them from the input, picks the status
 * icon, flattens the grouped test items and attaches the sources to the report. The subreport
 * handler reads bdsItensVistoriados, so it serves whatever the latest Gerar call loaded. GerarPDF
 * either renders a report the caller already prepared or creates, fills, renders and disposes its
 * own.
 */
#region Usings

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GeradorLaudoSCLV.Properties;
using GeradorLaudoSclvDominio;
using Microsoft.Reporting.WinForms;
using System.Drawing.Imaging;

#endregion

namespace GeradorLaudoSCLV
{
    public class Gerador
    {
        public BindingSource bdsDocumento { get; set; }

        public BindingSource bdsProprietario { get; set; }

        public BindingSource bdsVeiculo { get; set; }

        public BindingSource bdsVistoria { get; set; }

        public BindingSource bdsECV { get; set; }

        public BindingSource bdsItensVistoriados { get; set; }

        public BindingSource bdsServico { get; set; }

        public Gerador()
        {
            //Configura os dataSources de cada objeto
            bdsDocumento = new BindingSource();
            bdsECV = new BindingSource();
            bdsItensVistoriados = new BindingSource();
            bdsProprietario = new BindingSource();
            bdsServico = new BindingSource();
            bdsVeiculo = new BindingSource();
            bdsVistoria = new BindingSource();

            // Giving each binding source a type sets its item schema before any rows are added, so
            // each starts with the shape of its dataset class.
            bdsDocumento.DataSource = typeof (Documento);
            bdsECV.DataSource = typeof (ECV);
            bdsItensVistoriados.DataSource = typeof (ItemTeste);
            bdsProprietario.DataSource = typeof (Proprietario);
            bdsServico.DataSource = typeof (Servico);
            bdsVeiculo.DataSource = typeof (Veiculo);
            bdsVistoria.DataSource = typeof (Vistoria);
        }

        /// <summary>
        /// Always encodes as JPEG, whatever the source format; Gerar uses it to turn the status
        /// icon resources into bytes stored on Documento.
        /// </summary>
        public static Byte[] GetBytesFromImage(Image imageIn)
        {
            using (MemoryStream mStream = new MemoryStream())
            {
                //Salva a imagem como Jpeg
                imageIn.Save(mStream, ImageFormat.Jpeg);

                return mStream.ToArray();
            }
        }

    	/// <summary>
    	/// Expects a report already filled, for example by Gerar; mime type, encoding, extension
    	/// and warnings are discarded, and the caller keeps ownership of localReport.
    	/// </summary>
    	public byte[] GerarPDF(LocalReport localReport)
    	{
    		String mimeType;
    		String encoding;
    		String extension;
    		String[] streams;
    		Warning[] warnings;

    		return localReport.Render("PDF", null, out mimeType, out encoding, out extension,
    		                          out streams, out warnings);
    		
    	}

		/// <summary>
		/// Unlike the overload above, this one owns the LocalReport: it fills it through Gerar,
		/// renders it to PDF and disposes it before returning the bytes.
		/// </summary>
		public byte[] GerarPDF(EntradaLaudoSCLV entradaLaudo)
		{
			Warning[] warnings;
			String[] streamIds;
			String mimeType;
			String encoding;
			String extension;

			LocalReport localReport = new LocalReport();

			Gerar(localReport, entradaLaudo);

			Byte[] mybytes = localReport.Render("PDF", null, out mimeType, out encoding, out extension, out streamIds, out warnings);
            
			localReport.Dispose();

			return mybytes;
		
		}

		/// <summary>
		/// Prepara o relatório do Laudo de acordo com a entrada
		/// </summary>
		public void Gerar(LocalReport localReport, EntradaLaudoSCLV entradaLaudo)
		{
			//Limpa os DataSources para evitar duplicidade
			localReport.DataSources.Clear();
			// The same binding sources serve every call on this instance, so without this step
			// rows from an earlier input would pile up in the next report.
			foreach (BindingSource bds in new[] { bdsDocumento, bdsECV, bdsProprietario, bdsVeiculo, bdsVistoria, bdsServico, bdsItensVistoriados })
				bds.Clear();

			//Adiciona ao Datasource
			bdsDocumento.Add(entradaLaudo.Documento);
		    bdsECV.Add(entradaLaudo.ECV);
			bdsProprietario.Add(entradaLaudo.Proprietario);
			bdsVeiculo.Add(entradaLaudo.Veiculo);
			bdsVistoria.Add(entradaLaudo.Vistoria);

		    // Aprovado wins over AprovadoComApontamentos; when both are false the rejected icon is
		    // chosen.
		    if (entradaLaudo.Documento.Aprovado)
            {

                entradaLaudo.Documento.IcoStatusVistoria = GetBytesFromImage(Resources.icoAprovado);
		    }
		    else if (entradaLaudo.Documento.AprovadoComApontamentos)
		    {

		        entradaLaudo.Documento.IcoStatusVistoria = GetBytesFromImage(Resources.icoApontamento);


		    }
		    else
            {


                entradaLaudo.Documento.IcoStatusVistoria = GetBytesFromImage(Resources.icoReprovado);
            }


			foreach (Servico itemServico in entradaLaudo.Servicos)
			{
				bdsServico.Add(itemServico);
			}



			// Flattens the groups into one list in which each item carries its group's
			// Cod_GrupoTeste, NomeGrupo and Codigo; two groups with 3 and 2 items give 5 rows.
			foreach (GrupoTeste itemGrupoTeste in entradaLaudo.ItensVistoriados)
			{
				foreach (ItemTeste itemTeste in itemGrupoTeste.ItensTeste)
				{
					itemTeste.Cod_GrupoTeste = itemGrupoTeste.Cod_GrupoTeste;
					itemTeste.NomeGrupo = itemGrupoTeste.NomeGrupo;
					itemTeste.CodigoGrupo = itemGrupoTeste.Codigo;
					bdsItensVistoriados.Add(itemTeste);
				}
			}
		    
		    //Carrega o relatório que está em anexo
            localReport.ReportEmbeddedResource = "GeradorLaudoSCLV.Reports.rptLaudoSCLV.rdlc";

            //Evento da implemenetação do Datasource do subreport
            localReport.SubreportProcessing += localReport_SubreportProcessing;
			


			localReport.Refresh();

			//Popula o relatório
			if (!localReport.DataSources.Any(x => x.Name == "Documento"))
				localReport.DataSources.Add(new ReportDataSource("Documento", bdsDocumento));

			// DataSources was cleared at the start, so none of these six names is present yet and
			// each source is added once; ItensVistoriados is not added here and reaches the report
			// only through the subreport handler.
			if (!localReport.DataSources.Any(x => x.Name == "ECV"))
				localReport.DataSources.Add(new ReportDataSource("ECV", bdsECV));

			if (!localReport.DataSources.Any(x => x.Name == "Proprietario"))
				localReport.DataSources.Add(new ReportDataSource("Proprietario", bdsProprietario));

			if (!localReport.DataSources.Any(x => x.Name == "Servico"))
				localReport.DataSources.Add(new ReportDataSource("Servico", bdsServico));

			if (!localReport.DataSources.Any(x => x.Name == "Veiculo"))
				localReport.DataSources.Add(new ReportDataSource("Veiculo", bdsVeiculo));

			if (!localReport.DataSources.Any(x => x.Name == "Vistoria"))
				localReport.DataSources.Add(new ReportDataSource("Vistoria", bdsVistoria));

		    localReport.Refresh();
		}

		/// <summary>
		/// Gerar attaches this handler on every call. Clearing e.DataSources first means a repeated
		/// subscription still leaves a single ItensVistoriados source. Every subreport instance
		/// gets the full flattened item list.
		/// </summary>
		void localReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
		{
			e.DataSources.Clear();
			e.DataSources.Add(new ReportDataSource("ItensVistoriados", bdsItensVistoriados));
		}
    }
}
