/*
 * Describes a transaction between merchant and client, with amounts split by payment source. The
 * empty constructors leave the amounts at 0 and ModalitaPagamento null until assigned.
 */
namespace QuaveVan
{
    public class Transazione
    {
        public Transazione()
        {
        }

        public int IdEsercente { get; set; }
        public int IdCliente { get; set; }
        public decimal Importo { get; set; }
        public decimal ImportoFinale { get; set; }
       
        /// <summary>
        /// Null unless set, so code reading the breakdown must check it first.
        /// </summary>
        public ModalitaPagamento ModalitaPagamento { get; set; }
    }

    public class ModalitaPagamento
    {
        /// <summary>
        /// Per-source amounts default to 0; nothing here checks that they add up to the transaction
        /// amounts.
        /// </summary>
        public decimal Wallet { get; set; }
        public decimal MonetaComplementare { get; set; }
        public decimal CashBack { get; set; }
        public decimal Punti { get; set; }

        public ModalitaPagamento()
        {
        }
    }
}
