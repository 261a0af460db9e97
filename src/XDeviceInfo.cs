/*
 * Reads device details and screen rectangles once and caches them in static fields, so later calls
 * return the stored values. Initialize must run before the GetDeviceID, GetDeviceModel,
 * GetDeviceName, GetOSName and GetIPAddress getters, which return null until then; it fills each
 * field through its private underscore reader. The two screen rectangles are computed on first
 * request and reused after that.
 */
using UnityEngine;

public static class XDeviceInfo
{
	public static void Initialize()
	{
		deviceUUID = _GetDeviceID();
		deviceModel= _GetDeviceModel();
		deviceName = _GetDeviceName();
		deviceOS = _GetOSName();
		deviceIPAddress = _GetIPAddress();
	}

	public static Vector2 ScreenSizeScreenCoordinate()
	{
		Vector2 result;
		result.x = Screen.width;
		result.y = Screen.height;
		return result;
	}

	/// <summary>
	/// Once this flag is set, later changes to Screen.width or Screen.height are not picked up,
	/// because the rectangle is never rebuilt.
	/// </summary>
	static bool screenRectScreenCoordinateValid = false;
	static XRect2D screenRectScreenCoordinate;
	public static XRect2D ScreenRectScreenCoordinate()
	{
		if (screenRectScreenCoordinateValid == false)
		{
			XRect2D screenRect;
			screenRect.leftBottom = Vector2.zero;
			screenRect.size = ScreenSizeScreenCoordinate();
			screenRectScreenCoordinate = screenRect;
			screenRectScreenCoordinateValid = true;
		}

		return screenRectScreenCoordinate;
	}

	static bool screenRectWorldCoordinateValid = false;
	static XRect2D screenRectWorldCoordinate;
	public static XRect2D ScreenRectWorldCoordinate()
	{
		if (screenRectWorldCoordinateValid == false)
		{
			// Getting the screen-space rectangle here also builds its cache if needed. XRect2D is
			// a value type, since its fields are assigned without construction, so converting this
			// local copy leaves the cached screen-space rectangle unchanged.
			XRect2D screenRect = ScreenRectScreenCoordinate();
			screenRect.ConvertToWorldCoordinate();
			screenRectWorldCoordinate = screenRect;
			screenRectWorldCoordinateValid = true;
		}
		
		return screenRectWorldCoordinate;
	}

	public static string SystemLanguage()
	{
		// Returns the enum member name, for example "English" or "Korean".
		return Application.systemLanguage.ToString();
	}

	//---

	static string deviceUUID;
	static string _GetDeviceID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static string GetDeviceID()
	{
		return deviceUUID;
	}

	static string deviceModel;
	static string _GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}

	public static string GetDeviceModel()
	{
		return deviceModel;
	}

	//---

	static string deviceName;
	static string _GetDeviceName()
	{
		return SystemInfo.deviceName;
	}

	public static string GetDeviceName()
	{
		return deviceName;
	}

	//---

	static string deviceOS;
	static string _GetOSName()
	{
		return SystemInfo.operatingSystem;
	}

	public static string GetOSName()
	{
		return deviceOS;
	}

	//---

	static string deviceIPAddress;
	static string _GetIPAddress()
	{
		return Network.player.ipAddress;
	}

	public static string GetIPAddress()
	{
		return deviceIPAddress;
	}

	public static string GetCountry()
	{
		return string.Empty;
	}
}
