/*
 * Describes a merchant: owner and shop contact data, coordinates, bonus and credit figures, a
 * referral contact and a gallery of photos. When a shop coordinate is stored as zero, the owner's
 * coordinate is returned in its place. The bonus helpers choose between the base bonus and the
 * time-limited bonus using the current local time. The image helpers build picture addresses from
 * Immagine, Logo and the Gallery paths, prefixing the paths with the configured BaseImageUrl.
 * Distanza is kept out of the SQLite table mapping and exists only in memory.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace QuaveVan
{
    public class Esercente : Base
    {
        /// <summary>
        /// Backing fields for the shop coordinates and the in-memory distance. The coordinates are
        /// read through LatitudineNegozio and LongitudineNegozio, so the zero fallback applies.
        /// </summary>
        private decimal? _lat;
        private decimal? _lng;
        private double? _distanza;
        public string Codice { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string RagioneSociale { get; set; }
        public int? IdEsercenteCategoria { get; set; }
        public string EsercenteCategoriaNote { get; set; }
        public string CategoriaNome { get; set; }
        public int? IdEsercenteStato { get; set; }
        public int? IdComune { get; set; }
        public int? IdCliente { get; set; }
        public bool isPreferito { get; set; }
        public string IdComune_Nome { get; set; }
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        public string Telefono { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string PIVA { get; set; }
        public string CF { get; set; }
        public string REA { get; set; }
        public DateTime? DataNascita { get; set; }
        public int? IdSesso { get; set; }
        public int? IdTitolo { get; set; }
        public string IdTitolo_Nome { get; set; }
        public string Email { get; set; }
        public string EmailPec { get; set; }
        public string SitoWeb { get; set; }
        public string Immagine { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public decimal? Latitudine { get; set; }
        public decimal? Longitudine { get; set; }

        public string Logo { get; set; }

        public string NomeNegozio { get; set; }

        public string IndirizzoNegozio { get; set; }

        public int? IdComuneNegozio { get; set; }

        public string IdComuneNegozio_Nome { get; set; }

        public string CAPNegozio { get; set; }

        public string TelefonoNegozio { get; set; }

        public string FaxNegozio { get; set; }

        public string EmailNegozio { get; set; }

        public string SitoWebNegozio { get; set; }

        public string NoteNegozio { get; set; }

        public string DescrizioneNegozio { get; set; }

        public decimal BonusBase { get; set; }

        public decimal BonusBenvenuto { get; set; }

        public decimal Bonus { get; set; }

        public decimal CambioPunti { get; set; }

        public DateTime? BonusDataInizio { get; set; }

        public DateTime? BonusDataFine { get; set; }

        public decimal BonusAccredito { get; set; }

        public decimal BonusAccreditoSoglia { get; set; }

        public decimal BonusAccreditoSogliaMassima { get; set; }

        public decimal Royalty { get; set; }

        public decimal CreditiAcquisto { get; set; }

        public decimal SaldoCrediti { get; set; }

        public decimal Saldo { get; set; }

        public decimal PuntiFidelity { get; set; }

        public string CodiceReferrer { get; set; }

        public string ReferenteNome { get; set; }

        public string ReferenteCognome { get; set; }

        public string ReferenteTelefono { get; set; }

        public string ReferenteMobile { get; set; }

        public string ReferenteMail { get; set; }

        public string ReferenteDescrizione { get; set; }

        public string ReferenteNote { get; set; }

        public string Pubblicato { get; set; }
        
        public string ComuneNome { get; set; }

        public string ComuneNegozioNome { get; set; }

        /// <summary>
        /// A stored value of exactly 0 is treated as unset, and the owner's Latitudine is returned
        /// instead. A null value is returned as null, with no fallback.
        /// </summary>
        public decimal? LatitudineNegozio
        {
            get
            {
                if (this._lat == 0 && this._lat != null)
                {
                    return Latitudine;
                }
                else
                {
                    return this._lat;
                }
            }
            set
            {
                this._lat = value;
            }
        }

        /// <summary>
        /// Same rule as LatitudineNegozio: 0 falls back to Longitudine, and null stays null.
        /// </summary>
        public decimal? LongitudineNegozio
        {
            get
            {
                if (this._lng == 0 && this._lng != null)
                {
                   return Longitudine;
                }
                else
                {
                    return this._lng;
                }
            }
            set
            {
                this._lng = value;
            }
        }

        /// <summary>
        /// SQLite's Ignore attribute keeps this property out of the table, so the distance is not
        /// stored locally and is lost when the object is reloaded from the database.
        /// </summary>
        [Ignore]
        public double? Distanza
        {
            get
            {
                return _distanza;
            }
            set
            {
                _distanza = value;
            }
        }

        /// <summary>
        /// Only null falls back to Logo. An empty Immagine is returned as it is, and the result is
        /// null when both are null.
        /// </summary>
        public string getImmagine()
        {
            if (Immagine == null)
            {
                return getLogo();
            }else{
                return Immagine;
            }
        }

        public string getLogo()
        {

            return Logo;
        }

        /// <summary>
        /// Returns Bonus when the current local time lies inside the window given by
        /// BonusDataInizio and BonusDataFine, with both ends inclusive; a missing end leaves that
        /// side open. Otherwise returns BonusBase. With both dates null the window never applies
        /// and BonusBase is returned. Example: start set, end null and now after start gives Bonus.
        /// </summary>
        public decimal prendiBonus()
        {
            decimal bonus = this.BonusBase;
            DateTime currentTime = DateTime.Now;
            if ((this.BonusDataInizio != null && this.BonusDataFine != null && (currentTime >= this.BonusDataInizio.Value && currentTime <= this.BonusDataFine.Value)) ||
                (this.BonusDataInizio == null && this.BonusDataFine != null && currentTime <= this.BonusDataFine.Value) ||
                (this.BonusDataInizio != null && this.BonusDataFine == null && currentTime >= this.BonusDataInizio.Value))
            {
                bonus = this.Bonus;
            }
            return bonus;
        }
        /// <summary>
        /// Applies the same date-window rule as prendiBonus and returns the same value.
        /// </summary>
        public decimal prendiBonusCOG()
        {
            decimal bonus = this.BonusBase;
            DateTime currentTime = DateTime.Now;
            if ((this.BonusDataInizio != null && this.BonusDataFine != null && (currentTime >= this.BonusDataInizio.Value && currentTime <= this.BonusDataFine.Value)) ||
                (this.BonusDataInizio == null && this.BonusDataFine != null && currentTime <= this.BonusDataFine.Value) ||
                (this.BonusDataInizio != null && this.BonusDataFine == null && currentTime >= this.BonusDataInizio.Value))
            {
                bonus = this.Bonus;
            }
            return bonus;
        }
        public List<Photo> Gallery { get; set; }
        /// <summary>
        /// The first entry is always getImmagine(), which may be null. Each photo then adds
        /// BaseImageUrl followed by its FilePath, joined with no separator. With a null or empty
        /// gallery the list holds only that first entry.
        /// </summary>
        public List<string> GetGallery()
        {
            if (this.Gallery == null || this.Gallery.Count == 0)
            {
                List<string> single = new List<string>();
                single.Add(getImmagine());
                return single;
            }
            List<string> images = new List<string>();
            images.Add(this.getImmagine());
            foreach(Photo p in this.Gallery)
            {
                images.Add(ConfigurazioneBase<ConfigCliente, ConfigClienteData>.Instance.GetData().BaseImageUrl + p.FilePath);
            }
            return images;
        }
    }
}
