/*
 * Creates the application and shows MainPage as its root page.
 */
namespace TelteZo;

public partial class App : Application
{
	public App()
	{
		InitializeComponent();

		MainPage = new MainPage();
	}
}
