/*
 * Root page whose content is defined in its XAML.
 */
namespace TelteZo;

public partial class MainPage : ContentPage
{
    public MainPage()
    {
        InitializeComponent();
    }

   private void ContentPage_Loaded(object sender, EventArgs e)
        {
        }
}
