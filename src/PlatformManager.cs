using UnityEngine;
using System.Runtime.InteropServices;

public class PlatformManager
{
	#if UNITY_IOS

		[ DllImport("__Internal", EntryPoint = "GetUniqueID") ]
		private static extern void NativeGetUniqueID();
		
	#endif
	
	public static void GetUniqueID()
	{
		#if !UNITY_EDITOR
			#if UNITY_IOS
				NativeGetUniqueID();
			#endif
		#endif
	}
}
