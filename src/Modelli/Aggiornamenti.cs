/*
 * Holds inserted, deleted and updated counts as text and reports whether any of them is non-zero.
 */
namespace QuaveVan
{
	public class Aggiornamenti
	{
		public string Inserted { get; set; }
		public string Deleted { get; set; }
		public string Updated { get; set; }

		/// <summary>
		/// All three are parsed before comparing, so a null or non-numeric count throws; e.g. "0",
		/// "0", "3" returns true.
		/// </summary>
		public bool Aggiornare()
		{
			var numInserted = int.Parse(Inserted);
			var numDeleted = int.Parse(Deleted);
			var numUpdated = int.Parse(Updated);
			return numInserted != 0 || numDeleted != 0 || numUpdated != 0;
		}
	}
}
