/*
 * Represents a cart entry: an Articolo plus a quantity and a list of Incaricato entries. Num
 * substitutes 1 when assigned zero, and the copy constructor builds a separate entry from another
 * one by copying the quantity and the inherited fields.
 */
using System.Collections.Generic;

namespace QuaveVan
{
    // per il carrello
    public class Acquisto:Articolo
    {
		#region Attributi
		/// <summary>
		/// Backing value for Num; it stays 0 on a default-constructed instance, because the
		/// zero-to-one rule only runs inside the setter.
		/// </summary>
		private int _num { get; set; }
		public int Num
		{
			get { return _num; }
			set
			{
				// Assigning 0 stores 1, so Num = 0 reads back as 1; any other value is stored
				// unchanged.
				if (value == 0)
				{
					_num = 1;
				}
				else
				{
					_num = value;
				}
			}
		}
		public List<Incaricato> Incaricati = new List<Incaricato>();
		#endregion

		#region Costruttori
		public Acquisto()
		{
		} 

		/// <summary>
		/// Runs the base constructor first, then copies the source's values field by field.
		/// </summary>
		public Acquisto(Acquisto item):base()
		{
			// Goes through the setter, so a source reporting 0 yields a copy reporting 1.
			Num = item.Num;
			// A new list holding the same Incaricato references, so adding or removing on the copy
			// leaves the source's list untouched.
			Incaricati = new List<Incaricato>(item.Incaricati);

			NomeNegozio = item.NomeNegozio;
			CategoriaNome = item.CategoriaNome;

			Codice = item.Codice;
			IdArticoloCategoria = item.IdArticoloCategoria;
			isPreferito = item.isPreferito;
			Nome = item.Nome;
			NomeBreve = item.NomeBreve;
			Descrizione = item.Descrizione;
			Disponibilita = item.Disponibilita;
			UnitaDiMisura = item.UnitaDiMisura;
			Peso = item.Peso;
			Altezza = item.Altezza;
			Larghezza = item.Larghezza;
			Lunghezza = item.Lunghezza;
			CodiceIVA = item.CodiceIVA;
			AliquotaIVA = item.AliquotaIVA;
			PrezzoIvato = item.PrezzoIvato;
			PrezzoOffertaImponibile = item.PrezzoOffertaImponibile;
			PrezzoOffertaIvato = item.PrezzoOffertaIvato;
			CostoSpedizione = item.CostoSpedizione;
			Immagine = item.Immagine;
			IdEsercente = item.IdEsercente;
			Bonus = item.Bonus;
			EsercenteIdCliente = item.EsercenteIdCliente;
			EsercenteBonus = item.EsercenteBonus;
			EsercenteBonusBase = item.EsercenteBonusBase;
			EsercenteBonusBenvenuto = item.EsercenteBonusBenvenuto;
			EsercenteBonusAccredito = item.EsercenteBonusAccredito;
			EsercenteBonusAccreditoSogliaMassima = item.EsercenteBonusAccreditoSogliaMassima;
			Note = item.Note;
			Prenotabile = item.Prenotabile;
			Acquistabile = item.Acquistabile;
			Distanza = item.Distanza;
			EsercenteAbilitataVetrina = item.EsercenteAbilitataVetrina;
			EsercenteAbilitataPrenotazione = item.EsercenteAbilitataPrenotazione;
			EsercenteAbilitataVendita = item.EsercenteAbilitataVendita;
			PrenotabileSenzaDisponibilita = item.PrenotabileSenzaDisponibilita;
			AcquistabileSenzaDisponibilita = item.AcquistabileSenzaDisponibilita;
			EsercenteBonusDataInizio = item.EsercenteBonusDataInizio;
			EsercenteBonusDataFine = item.EsercenteBonusDataFine;
			// Plain assignments, with no new collection built as there is for Incaricati.
			Gallery = item.Gallery;
			Caratteristiche = item.Caratteristiche;
			FeedbackMedia = item.FeedbackMedia;
			FeedbackCount = item.FeedbackCount;
			IdArticolo = item.IdArticolo;
			Ingrediente = item.Ingrediente;
			Ingredienti = item.Ingredienti;
			NumeroCategorieVarianti = item.NumeroCategorieVarianti;
			isChecked = item.isChecked;
			IngredientiSelezionati = item.IngredientiSelezionati;
			IngredientiBase = item.IngredientiBase;
			recapito = item.recapito;
			IsRegalo = item.IsRegalo;
			MessaggioPersonalizzato = item.MessaggioPersonalizzato;
        }
        #endregion
    }
}
