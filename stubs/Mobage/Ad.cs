// Stand-in for the platform SDK's ad types: the popup frame and the icon list's banner position.
namespace Mobage.Ad
{
	public enum FrameId
	{
		MainView
	}

	public class IconListView
	{
		public enum BannerPosition
		{
			Overlay
		}
	}
}
