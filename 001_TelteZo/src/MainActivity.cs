/*
 * Android launcher activity that hosts the MAUI app and connects it to Firebase Cloud Messaging.
 * When created, it asks for the notification permission if it has not been granted. It then passes
 * the launching intent to the messaging plugin. On Android 8.0 or later it also registers a
 * notification channel and gives that channel's id to the plugin. Intents that arrive later, while
 * the activity is running, take the same forwarding path.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Tasks;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Google.Android.Material.FloatingActionButton;
using Plugin.Firebase.CloudMessaging;
using Task = System.Threading.Tasks.Task;

namespace TelteZo;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
    internal static readonly string CHANNEL_ID = "my_notification_channel";

    protected override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Request the POST_NOTIFICATIONS permission
        if (ContextCompat.CheckSelfPermission(
            this,
            "android.permission.POST_NOTIFICATIONS")
            != Android.Content.PM.Permission.Granted)
        {
            ActivityCompat.RequestPermissions(
                this,
                new string[] { "android.permission.POST_NOTIFICATIONS" },
                0);
        }

        // Handle intent created by tapping notification
        HandleIntent(Intent);
        CreateNotificationChannelIfNeeded();
    }

    protected override void OnNewIntent(Android.Content.Intent? intent)
    {
        base.OnNewIntent(intent);
        HandleIntent(intent);
    }

    private static void HandleIntent(Android.Content.Intent? intent)
    {
        // OnCreate and OnNewIntent both route here, so a notification tap reaches the plugin
        // whether it starts the activity or arrives while the activity is already running.
        FirebaseCloudMessagingImplementation.OnNewIntent(intent);
    }

    private void CreateNotificationChannelIfNeeded()
    {
        // Notification channels exist only from API 26, so earlier versions skip channel setup
        // entirely.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
        {
            CreateNotificationChannel();
        }
    }

    private void CreateNotificationChannel()
    {
        // The id is the package name plus ".general", so a package x.y gets the channel
        // x.y.general.
        var id = PackageName + ".general";

        var notificationManager = (NotificationManager)GetSystemService(
            NotificationService)!;

        var notificationChannel = new NotificationChannel(id, "General",
            NotificationImportance.Default);

        notificationManager.CreateNotificationChannel(notificationChannel);

        // The plugin is given this id so that the notifications it posts use the channel
        // registered above.
        FirebaseCloudMessagingImplementation.ChannelId = id;
    }
}
