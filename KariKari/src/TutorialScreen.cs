/*
 * Tutorial ids of the feeding screen (indexes into UserData.tutorialFlag).
 */
public static class TutorialScreen
{
	public const int TUTORIAL_KARIKARI_01 = 0;
	public const int TUTORIAL_KARIKARI_04 = 3;
}
