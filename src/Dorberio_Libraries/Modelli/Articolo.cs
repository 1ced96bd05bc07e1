/*
 * Defines the product record returned by the catalog calls and a bare product category, both built
 * on Base. Articolo holds shop, price, VAT, stock, size and bonus data, with nullable types
 * wherever a value may be missing. It also has flags for what can be bought or booked with or
 * without stock. Its own lists of Articolo let one product carry ingredients, selected ingredients
 * and base ingredients as nested products.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace QuaveVan
{
    public class Articolo : Base
    {
        public string Codice { get; set; }
        public int? IdArticoloCategoria { get; set; }
        public string CategoriaNome { get; set; }
        public string NomeNegozio { get; set; }
        public bool isPreferito { get; set; }
        public string Nome { get; set; }
        public string NomeBreve { get; set; }
        public string Descrizione { get; set; }
        public decimal? Disponibilita { get; set; }
        public string UnitaDiMisura { get; set; }
        public decimal? Peso { get; set; }
        public decimal? Altezza { get; set; }
        public decimal? Larghezza { get; set; }
        public decimal? Lunghezza { get; set; }
        public string CodiceIVA { get; set; }
        public decimal? AliquotaIVA { get; set; }
        public decimal? PrezzoIvato { get; set; }
        public decimal? PrezzoOffertaImponibile { get; set; }
        /// <summary>
        /// The offer price may be null, and the example prints 0 in that case.
        /// </summary>
        public decimal? PrezzoOffertaIvato { get; set; }
        public decimal? CostoSpedizione { get; set; }
        public string Immagine { get; set; }
        public int? IdEsercente { get; set; }
        public decimal? Bonus { get; set; }
        public int? EsercenteIdCliente { get; set; }
        public decimal? EsercenteBonus { get; set; }
        public decimal? EsercenteBonusBase { get; set; }
        public decimal? EsercenteBonusBenvenuto { get; set; }
        public decimal? EsercenteBonusAccredito { get; set; }
        public decimal? EsercenteBonusAccreditoSogliaMassima { get; set; }
        public DateTime? EsercenteBonusDataInizio { get; set; }
        public DateTime? EsercenteBonusDataFine { get; set; }
        public string Note { get; set; }
        public bool Prenotabile { get; set; }
        public bool Acquistabile { get; set; }
        public bool PrenotabileSenzaDisponibilita { get; set; }
        public bool AcquistabileSenzaDisponibilita { get; set; }
        public bool EsercenteAbilitataVetrina { get; set; }
        public bool EsercenteAbilitataPrenotazione { get; set; }
        public bool EsercenteAbilitataVendita { get; set; }
        /// <summary>
        /// SQLite's Ignore attribute keeps Distanza out of the table mapping, so sqlite-net creates
        /// no column for it.
        /// </summary>
        [Ignore]
        public double? Distanza { get; set; }
        public List<Photo> Gallery { get; set; }
        public List<Caratteristica> Caratteristiche { get; set; }
        public float FeedbackMedia { get; set; }
        public int FeedbackCount { get; set; }
        /// <summary>
        /// Articolo padre di cui questo e' una variante
        /// </summary>
        public int? IdArticolo { get; set; }
        public int Ingrediente { get; set; }
        /// <summary>
        /// These nested lists are public properties, so a JSON serialization of the product
        /// includes them too. This also happens in the round trip that builds a cart line in the
        /// example.
        /// </summary>
        public List<Articolo> Ingredienti { get; set; }
        public int NumeroCategorieVarianti { get; set; }
        public bool isChecked { get; set; }
        public List<Articolo> IngredientiSelezionati { get; set; }
        public List<Articolo> IngredientiBase { get; set; }
        public Recapito recapito { get; set; }
        public bool IsRegalo { get; set; }
        public string MessaggioPersonalizzato { get; set; }
    }

    public class ArticoloCategoria : Base
    {
        public string Nome { get; set; }
    }
}
