/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace ZalvaTra.UI.Views {
    public partial class LessonInfoPage : ContentPage {
        public LessonInfoPage() {
            // Builds the XAML-defined content; named elements exist only afterwards.
            InitializeComponent ();
        }
    }
}
