/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML, binds a new
 * ManageEntitiesViewModel, and clears list selection after each tap.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalvaTra.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageEntitiesPage
    {
        public ManageEntitiesPage()
        {
            InitializeComponent();
            BindingContext = new ViewModels.ManageEntitiesViewModel();
        }

        /// <summary>
        /// Resetting SelectedItem stops the tapped row from staying highlighted.
        /// </summary>
        private void EntitiesList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
