namespace ZalvaTra.UI.Views.Info;

public partial class DlWelvedorLogin
{
    public DlWelvedorLogin()
    {
        // Builds the markup-defined controls before the binding context is set.
        InitializeComponent();
        // Each page gets its own fresh view model for bindings.
        BindingContext = new UI.ViewModels.DlWelvedorLoginViewModel();
    }
}
