/*
 * Exercises the report generator from outside. A helper builds a minimal input, and one test
 * searches the first PDF page for the inspected groups. The other test renders three status
 * outcomes and compares the status image the generator sets on the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GeradorLaudoSclvDominio;
using iTextSharp.text.pdf;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace GeradorLaudoSCLV.Testes
{
    public class GeradorTeste
    {
        /// <summary>
        /// Only the two status flags vary. Each group holds one empty item, and the group names and
        /// codes are what the first test looks for.
        /// </summary>
        private static EntradaLaudoSCLV Entrada(bool aprovado, bool comApontamentos)
        {
            return new EntradaLaudoSCLV
            {
                Documento = new Documento { Aprovado = aprovado, AprovadoComApontamentos = comApontamentos },
                ECV = new ECV(),
                Proprietario = new Proprietario(),
                Veiculo = new Veiculo(),
                Vistoria = new Vistoria(),
                Servicos = new List<Servico>(),
                ItensVistoriados = new List<GrupoTeste>
                {
                    new GrupoTeste { NomeGrupo = "Freios", Codigo = "G1", ItensTeste = new List<ItemTeste> { new ItemTeste() } },
                    new GrupoTeste { NomeGrupo = "Luzes", Codigo = "G2", ItensTeste = new List<ItemTeste> { new ItemTeste() } }
                }
            };
        }

        [Fact]
        public void GerarPDFTrazOsItensVistoriadosComSeusGrupos()
        {
            byte[] pdf = new Gerador().GerarPDF(Entrada(true, false));

            // The raw content stream of page 1 is read as ASCII, so each group name and its code
            // must appear there as adjacent text separated by one space.
            string conteudo = Encoding.ASCII.GetString(new PdfReader(pdf).GetPageContent(1));
            Assert.Contains("Freios G1", conteudo);
            Assert.Contains("Luzes G2", conteudo);
        }

        [Fact]
        public void CadaResultadoTemSeuIconeDeStatus()
        {
            var icones = new List<byte[]>();
            var gerador = new Gerador();
            foreach (var entrada in new[] { Entrada(true, false), Entrada(false, true), Entrada(false, false) })
            {
                var localReport = new LocalReport();
                gerador.Gerar(localReport, entrada);

                Assert.StartsWith("%PDF", Encoding.ASCII.GetString(gerador.GerarPDF(localReport)));
                // After Gerar, the first entry of bdsDocumento is read as the Documento, and its
                // status image is collected for the checks below.
                icones.Add(((Documento)gerador.bdsDocumento[0]).IcoStatusVistoria);
            }

            // Every image needs 0xD8 as its second byte. Three distinct Base64 strings mean the
            // three flag combinations gave three different images.
            Assert.All(icones, icone => Assert.Equal(0xD8, icone[1]));
            Assert.Equal(3, icones.Select(Convert.ToBase64String).Distinct().Count());
        }
    }
}
