// Stand-in for the Android permissions plug-in (a device): an asked permission is granted, unless
// a test has put it in Refused.
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
	internal Action<string> onGranted, onDenied;
	public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
	{
		this.onGranted = onGranted;
		this.onDenied = onDenied;
	}
}

public static class AndroidPermissionsManager
{
	public static readonly HashSet<string> Granted = new HashSet<string>(), Refused = new HashSet<string>();

	public static bool IsPermissionGranted(string permissionName) => Granted.Contains(permissionName);

	public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
	{
		foreach (var name in permissionNames)
		{
			if (Refused.Contains(name))
				callback.onDenied(name);
			else
			{
				Granted.Add(name);
				callback.onGranted(name);
			}
		}
	}
}
