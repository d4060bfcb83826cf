// Stands in for the Google Mobile Ads Unity plug-in: the Api types that src's plug-in
// interfaces (src/GoogleMobileAds/Common) name. src uses no member of them.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize { }

	public class AdRequest { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }
}
