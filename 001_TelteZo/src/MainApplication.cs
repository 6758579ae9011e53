/*
 * Android application class that builds the MAUI app through MauiProgram.CreateMauiApp and passes
 * its JNI handle to the base class.
 */
using Android.App;
using Android.OS;
using Android.Runtime;

namespace TelteZo;

[Application]
public class MainApplication : MauiApplication
{
	public MainApplication(IntPtr handle, JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override Microsoft.Maui.Hosting.MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
