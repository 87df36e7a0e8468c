/*
 * Plain data classes for the report input. EntradaLaudoSCLV gathers the document status, the
 * parties, the services and the inspected groups. Documento carries the two status flags and the
 * status image bytes, which the generator fills in. ECV, Proprietario, Veiculo, Vistoria and
 * Servico have no members, so here they only occupy their slots in the input.
 */
using System.Collections.Generic;

namespace GeradorLaudoSclvDominio
{
    public class EntradaLaudoSCLV
    {
        public Documento Documento { get; set; }

        public ECV ECV { get; set; }

        public Proprietario Proprietario { get; set; }

        public Veiculo Veiculo { get; set; }

        public Vistoria Vistoria { get; set; }

        public List<Servico> Servicos { get; set; }

        public List<GrupoTeste> ItensVistoriados { get; set; }
    }

    public class Documento
    {
        public bool Aprovado { get; set; }

        /// <summary>
        /// Read together with Aprovado; the tests cover true/false, false/true and false/false.
        /// </summary>
        public bool AprovadoComApontamentos { get; set; }

        /// <summary>
        /// Null until set; the tests read it only after Gerar has run.
        /// </summary>
        public byte[] IcoStatusVistoria { get; set; }
    }

    public class GrupoTeste
    {
        public int Cod_GrupoTeste { get; set; }

        public string NomeGrupo { get; set; }

        public string Codigo { get; set; }

        public List<ItemTeste> ItensTeste { get; set; }
    }

    public class ItemTeste
    {
        public int Cod_GrupoTeste { get; set; }

        public string NomeGrupo { get; set; }

        public string CodigoGrupo { get; set; }
    }

    public class ECV
    {
    }

    public class Proprietario
    {
    }

    public class Veiculo
    {
    }

    public class Vistoria
    {
    }

    public class Servico
    {
    }
}
