// Stand-in for the platform SDK's callback receiver: each callback keeps the response text it was
// handed and which callback got it, for the host to read.
using System.Runtime.CompilerServices;

public class MobageCallback
{
	public static string LastResponse;
	public static string LastCallback;

	static void Keep(string response, [CallerMemberName] string callback = null)
	{
		LastCallback = callback;
		LastResponse = response;
	}

	public void AuthorizeTokenSuccess(string response) => Keep(response);
	public void GetItemCompleteSuccess(string response) => Keep(response);
	public void GetvcNameStr(string response) => Keep(response);
	public void JPOnGetBalanceCompleteSuccess(string response) => Keep(response);
	public void LogoutComp(string response) => Keep(response);
	public void OnCheckBlacklistCompleteSuccess(string response) => Keep(response);
	public void OnCheckProfanityCompleteSuccess(string response) => Keep(response);
	public void OnDeleteEntriesCompleteSuccess(string response) => Keep(response);
	public void OnDeleteUserScoreCompleteSuccess(string response) => Keep(response);
	public void OnDialogComplete(string response) => Keep(response);
	public void OnFriendPickerCompleteDismiss(string response) => Keep(response);
	public void OnFriendPickerCompletePicked(string response) => Keep(response);
	public void OnGetAllLeaderBoardsCompleteSuccess(string response) => Keep(response);
	public void OnGetEntriesCompleteSuccess(string response) => Keep(response);
	public void OnGetFriendScorelistCompleteSuccess(string response) => Keep(response);
	public void OnGetLeaderBoardCompleteSuccess(string response) => Keep(response);
	public void OnGetLeaderBoardsCompleteSuccess(string response) => Keep(response);
	public void OnGetScoreCompleteSuccess(string response) => Keep(response);
	public void OnGetTopScorelistCompleteSuccess(string response) => Keep(response);
	public void OnGetUserCompleteSuccess(string response) => Keep(response);
	public void OnGetUsersCompleteSuccess(string response) => Keep(response);
	public void OnPushGetEnableCompleteSuccess(string response) => Keep(response);
	public void OnPushHandleReceivedComplete(string response) => Keep(response);
	public void OnPushSendCompleteSuccess(string response) => Keep(response);
	public void OnPushSetEnableCompleteSuccess(string response) => Keep(response);
	public void OnTextDataCreateEntriesCompleteSuccess(string response) => Keep(response);
	public void OnTextDataGetEntriesCompleteSuccess(string response) => Keep(response);
	public void OnTextDataUpdateEntriesCompleteSuccess(string response) => Keep(response);
	public void OnUpdateEntriesCompleteSuccess(string response) => Keep(response);
	public void OnUpdateUserScoreCompleteSuccess(string response) => Keep(response);
	public void TransactionCompleteSuccess(string response) => Keep(response);
	public void TransactionWithDialogCompleteSuccess(string response) => Keep(response);
}
