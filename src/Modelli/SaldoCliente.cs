/*
 * Carries a customer's balances on top of the empty Mobile base. Wallet and complementary currency
 * each have an accounting figure beside them, and there are also fidelity, credit and per-merchant
 * cashback entries.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    public class SaldoCliente : Mobile
    {
        public decimal SaldoWallet { get; set; }
		
		public decimal SaldoWalletContabile { get; set; }

        public decimal SaldoMonetaComplementare { get; set; }

        public decimal SaldoMonetaComplementareContabile { get; set; }

        public decimal SaldoFidelity { get; set; }

        public decimal SaldoCrediti { get; set; }

        public List<CashBackEsercente> SaldoCashback { get; set; }
    }
}
