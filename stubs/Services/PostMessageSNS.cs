// Stand-in for the native share sheet: the last post handed to it is recorded instead of shown.
public static class PostMessageSNS
{
	public static string LastTitle;
	public static string LastMessage;
	public static string LastUrl;
	public static string LastImagePath;
	public static int PostCount;

	public static void PostMessage2Chooser(string title, string message, string url, string imagePath)
	{
		LastTitle = title;
		LastMessage = message;
		LastUrl = url;
		LastImagePath = imagePath;
		PostCount++;
	}
}
