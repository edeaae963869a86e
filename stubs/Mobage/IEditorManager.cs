// Stand-in for the platform SDK's editor manager interface: the calls its editor-side data source
// (dummydataForIDEEditor) answers in place of the device SDK.
namespace Mobage
{
	public interface IEditorManager
	{
		void AddLoginListener();
		void Initialize(int region, int serverMode, string consumerKey, string consumerSecret, string appId);
		void CheckLoginStatus();
		void ShowLoginDialog(bool cancelable);
		void GetEntries(string keys);
		void UpdateEntries(string keys);
		void DeleteEntries(string keys);
		void GetCurrentUser(string keys);
		void GetFriends(string keys);
		void GetFriendsWithGame(string keys);
		void GetUser(string keys);
		void GetUsers(string keys);
		void CheckBlackList(string keys);
		void CheckProfanity(string keys);
		void OpenUserProfile(string keys);
		void OpenFriendPicker(string keys);
		void ShowBankUI();
		void ShowCommunityUI();
		void OpenDocument(int keys);
		void ShareMessage(string keys);
		void BankInventorygetItem(string keys);
		void CreateTransaction(string keys);
		void ShowLogoutDialog();
		void GetvcNameStr();
		void TextDataGetEntries(string keys);
		void TextDataCreateEntries(string groupName, string entry);
		void TextDataUpdateEntries(string groupName, string entryId, string entry);
		void TextDataDeleteEntries(string keys);
		void PushSend(string recipientId, string data);
		void GetPushEnabled();
		void SetPushEnabled(bool enabled);
		void HandleListener();
		void GetLeaderboard(string leaderboardId, string fields);
		void GetLeaderboards(string leaderboardIds, string fields);
		void GetAllLeaderboards(string keys);
		void GetTopScoresList(string leaderboardId, string fields, string opts);
		void GetFriendsScoresList(string leaderboardId, string fields, string opts);
		void GetScore(string leaderboardId, string userId, string fields);
		void UpdateCurrentUserScore(string leaderboardId, double value);
		void DeleteCurrentUserScore(string keys);
		void ShowCommunityButton(int gravity, string theme);
		void HideCommunityButton();
	}
}
