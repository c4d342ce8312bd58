// Stand-in for the AdMob ad plugin, which no registry serves: fetches and shows no ad, only counts the calls.
public class Singletone<T> where T : new() { public static T instance = new T(); }
public class AndroidAdMobController {
	public int loaded, shown;
	public void LoadInterstitialAd() { loaded++; }
	public void ShowInterstitialAd() { shown++; }
}
