using UnityEngine;


public class AndroidPermissionsUsage
{
    private const string WRITE_STORAGE_PERMISSION = "android.permission.WRITE_EXTERNAL_STORAGE";
    private const string READ_STORAGE_PERMISSION = "android.permission.READ_EXTERNAL_STORAGE";

    /// <summary>
    /// Both permissions go in one request, although only the write permission is checked before
    /// asking.
    /// </summary>
    private string[] permissionNames = { WRITE_STORAGE_PERMISSION, READ_STORAGE_PERMISSION };

    private static AndroidPermissionsUsage _instance;

    public static AndroidPermissionsUsage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidPermissionsUsage();
            }
            return _instance;
        }
    }

    private AndroidPermissionsUsage() { }

    public void InitiatePermissionsUsage()
    {
        // On platforms other than Android the check always passes, so a request is only made on
        // Android when write access is missing.
        if (!CheckPermissions())
        {
            AskForGrantPermissions();
        }
    }

    private bool CheckPermissions()
    {
        // check if app was running on Android platform
        if (Application.platform != RuntimePlatform.Android)
        {
            // if application is not running on Android platform, then we don't need to ask for permissions at all
            return true;
        }

        // otherwise, we need to check, if necessary permissions were allowed
        return AndroidPermissionsManager.IsPermissionGranted(WRITE_STORAGE_PERMISSION);
    }

    private void AskForGrantPermissions()
    {
        AndroidPermissionsManager.RequestPermission(
            permissionNames,
            new AndroidPermissionCallback(
                (string grantedPermission) =>
                {
                    // The granted and denied handlers ignore which permission their argument names
                    // and log the same message.
                    Debug.Log("permissions granted");
                },
                (string deniedPermission) =>
                {
                    Debug.Log("permissions denied");
                }
            )
        );
    }
}
