/*
 * Android-only helpers called from Unity through its Java bridge: a short toast, and a date picker
 * whose choice is kept in selectedDate. Both fetch the current activity from UnityPlayer and post
 * their work to its UI thread with runOnUiThread, since Android widgets must be created there.
 */
using UnityEngine;
using System;

public class NativeTools : MonoBehaviour {
	
	static DateTime selectedDate = DateTime.Now;

	void Start () {
	}
	
	void Update () {
	}
	

		
	public static void doToast(string inString) {

		AndroidJavaClass androidPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaClass toastie = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject stringie = new AndroidJavaObject("java.lang.String",inString);

		activity.Call( "runOnUiThread", new AndroidJavaRunnable(() => {
			// The last argument, 0, is Toast.LENGTH_SHORT.
			AndroidJavaObject toast = toastie.CallStatic<AndroidJavaObject>("makeText", activity, stringie,0);
			toast.Call("show");
		}));

	}
		
		
		public static void getDate() {
			
			AndroidJavaClass androidPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = androidPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			
			activity.Call( "runOnUiThread", new AndroidJavaRunnable(() => {
				// Android months run from 0 to 11 and .NET months from 1 to 12, hence the -1 here
				// and the +1 in onDateSet.
				AndroidJavaObject dialog = new AndroidJavaObject("android.app.DatePickerDialog", activity, new DateCallback(), selectedDate.Year, selectedDate.Month - 1, selectedDate.Day );
				dialog.Call("show");
			}));	
					
		}
		
		/// <summary>
		/// Implements the Java OnDateSetListener; the bridge invokes onDateSet by name, so the
		/// method need not be public.
		/// </summary>
		class DateCallback : AndroidJavaProxy {
			public DateCallback() : base("android.app.DatePickerDialog$OnDateSetListener") {}
			
			void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth ) {
				
				selectedDate = new DateTime( year, monthOfYear + 1, dayOfMonth );
				
			}
		}	
		
}
