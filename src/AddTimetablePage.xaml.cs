/*
 * Tabbed page that loads its XAML layout, then binds it to a fresh view model.
 */
using ZalvaTra.UI.ViewModels;
using Xamarin.Forms;

namespace ZalvaTra.UI.Views
{
    public partial class AddTimetablePage : TabbedPage
    {
        public AddTimetablePage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no state is shared.
            BindingContext = new AddTimetableViewModel();
        }
    }
}
