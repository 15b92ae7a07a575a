/*
 * Static wrappers that call static methods of an Android Java class by name for ads, links, more
 * apps, sign-in and leaderboards. Each call builds a new AndroidJavaClass. The first four catch
 * any exception and only log the method name, so they do nothing visible off Android. The sign-in,
 * sign-out, score and leaderboard calls have no try block, so their exceptions reach the caller.
 */
using UnityEngine;
using System;

public class NativeHandler  {
	
	public static void ShowInterstitialAd()
	{
		try{
			AndroidJavaClass activityClass = new
				AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			
			if(activityClass != null){
				activityClass.CallStatic("showInterstitial");
			}
		}catch(Exception e){
			// The caught exception is dropped; only the method name is logged.
			Debug.Log("ShowInterstitialAd");
		}
	}
	
	public static void GoToUrl(string url)
	{
		try{
			AndroidJavaClass activityClass = new
				AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			
			if(activityClass != null){
				// The URL goes across as the single Java argument.
				activityClass.CallStatic("goToUrl", url);
			}
		}catch(Exception e){
			Debug.Log("GoToUrl=" + url);
		}
	}
	
	
	public static void ShowExitInterstitial()
	{
		try{
			AndroidJavaClass activityClass = new
				AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			
			if(activityClass != null){
				activityClass.CallStatic("showExitInterstitial");
			}
		}catch(Exception e){
			Debug.Log("ShowExitInterstitial");
		}
	}

	public static void ShowMoreApps()
	{
		try{
			AndroidJavaClass activityClass = new
				AndroidJavaClass("com.ixmelix.unity.NativeHandler");
			
			if(activityClass != null){
				activityClass.CallStatic("goToMoreApps");
			}
		}catch(Exception e){
			Debug.Log("ShowMoreApps");
		}
	}
	
	public static void signIn()
	{
		AndroidJavaClass activityClass = new
			AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		
		if(activityClass != null){
			activityClass.CallStatic("signIn");
		}
	}
	
	public static void signOut()
	{
		AndroidJavaClass activityClass = new
			AndroidJavaClass("com.ixmelix.unity.NativeHandler");

		if(activityClass != null){
			activityClass.CallStatic("signOut");
		}
	}
	
	public static void submitScore(long score, string leaderboard)
	{
		AndroidJavaClass activityClass = new
			AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		
		if(activityClass != null){
			// Arguments go across as a long and a string in that order, and the Java method is
			// matched on that signature.
			activityClass.CallStatic( "submitScore", score, leaderboard );
		}
	}
	
	public static void showLeaderboard(string leaderboard)
	{
		AndroidJavaClass activityClass = new
			AndroidJavaClass("com.ixmelix.unity.NativeHandler");
		
		if(activityClass != null){
			
			activityClass.CallStatic( "showLeaderboard", leaderboard );
		}
	}
	
	
}
