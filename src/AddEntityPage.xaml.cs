/*
 * Content page whose list handler clears the selection after each tap, so no row stays selected.
 */
using Xamarin.Forms;

namespace ZalvaTra.UI.Views
{
	public partial class AddEntityPage : ContentPage
	{
		public AddEntityPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Expects sender to be a ListView, since the as-cast gives null for anything else.
		/// </summary>
		void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			(sender as ListView).SelectedItem = null;
		}
	}
}
