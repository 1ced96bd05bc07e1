/*
 * Extends Articolo with a quantity Num whose setter turns 0 into 1, so the stored value is never
 * zero; negative values pass unchanged.
 */
namespace QuaveVan
{
    public class Prenotazione:Articolo
    {
		#region Attributi
		private int _num { get; set; }
		public int Num
		{
			get { return _num; }
			set
			{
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
        #endregion
    }
}
