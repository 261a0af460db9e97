/*
 * A lazily created singleton on a GameObject named "iOSReceiver" that survives scene loads.
 * GetUniqueID forwards to PlatformManager's native call, and SetDeviceID stores the id string it
 * is given in deviceID.
 */
using UnityEngine;

public class iOSReceiver : MonoBehaviour
{
	public string deviceID;

	private static iOSReceiver instance = null;
	private static GameObject container = null;
	
	public static iOSReceiver Instance
	{
		get
		{
			// Unity's bool conversion treats a destroyed object as false, so if the instance has
			// been destroyed a new container is built.
			if (!instance)
			{
				container = new GameObject();
				container.name = "iOSReceiver";
				DontDestroyOnLoad(container);
				instance = (iOSReceiver)container.AddComponent(typeof(iOSReceiver));
			}
			return instance;
		}
	}
	
	public void SetDeviceID(string uuid)
	{
		this.deviceID = uuid;
	}
	
	public void GetUniqueID()
	{
		PlatformManager.GetUniqueID();
	}
}
