// Plain stand-in for the AdMob ad network's banner plug-in; no ad service is reached. It keeps the
// layout the game asks for, so the host can read where the banner would stand.
public class AdmobAd
{
	public enum AdLayout { kBottom, BOTTOM_RIGHT, BOTTOM_HORIZONTAL }

	static readonly AdmobAd instance = new AdmobAd();

	public AdLayout bannerLayout { get; private set; }

	public static AdmobAd Instance() { return instance; }

	public void RepositionBannerAd(AdLayout layout) { bannerLayout = layout; }
}
