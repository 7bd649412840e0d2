// Stand-in for the mobile ads plugin's request and size types, which the plugin's interfaces in src/ name.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdSize
	{
	}
}
