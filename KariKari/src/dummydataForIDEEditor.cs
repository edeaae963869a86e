/*
 * Stands in for a native social-platform bridge by answering each request of Mobage.IEditorManager
 * from canned text assets instead of a server. Most request methods follow one path. They log the
 * call and load a TextAsset with a fixed name from a Resources folder. If the asset exists, they
 * hand its whole text to the matching success method on a newly made MobageCallback,
 * synchronously, before returning. Dialog-style methods skip the load and report completion with
 * an empty string, and a few methods only log or do nothing. Arguments such as keys, ids and
 * scores never choose the reply, and no state is kept between calls.
 */
using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets every method, the static ones included, use the inherited static
/// print to write to the Unity console.
/// </summary>
public class dummydataForIDEEditor : MonoBehaviour, Mobage.IEditorManager
{
    /// <summary>
    /// Replays a login by reading the dummydata asset and passing its text to LogoutComp. The same
    /// asset also feeds MobageSocialRequestDispatcherAuth, so editing it changes both replies.
    /// </summary>
    public void AddLoginListener()
    {
        print("Dummytext; at C# MobageaddLoginListener:");
        string mergeText = string.Empty;
        // Resources.Load with a type filter yields either a TextAsset or null, so the cast cannot
        // throw. A missing asset gives null, not an exception.
        TextAsset t = (TextAsset)Resources.Load("dummydata", typeof(TextAsset));
        // When the asset is absent, the method logs and returns without invoking any callback, so
        // nothing downstream is told that the request ended.
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        // The full file text is forwarded unparsed, so whatever shape the callback reads must
        // already be present in the asset.
        mergeText = t.text;

        print("Dummytext; at C# MobageaddLoginListener:" + mergeText);
        // A new callback object is made for each request; nothing is cached or reused across
        // calls.
        MobageCallback cb = new MobageCallback();
        cb.LogoutComp(mergeText);
    }
    /// <summary>
    /// Accepts the setup values but stores none of them, and no later method depends on these
    /// arguments.
    /// </summary>
    public void Initialize(int region, int serverMode, string consumerKey, string consumerSecret, string appId)
    {

    }
    /// <summary>
    /// Does nothing and raises no callback, unlike the request methods below.
    /// </summary>
    public void CheckLoginStatus()
    {

    }
    /// <summary>
    /// Ignores cancelable and shows nothing.
    /// </summary>
    public void ShowLoginDialog(bool cancelable)
    {

    }
    /// <summary>
    /// Returns the contents of Appdata.getEntries no matter which keys are asked for. Keys of any
    /// size, even empty or null, give the same reply, since keys is never read.
    /// </summary>
    public void GetEntries(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Appdata.getEntries", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Reports an update as successful from Appdata.updateEntries without applying the keys. A
    /// following GetEntries still returns its own fixed asset rather than the updated values.
    /// </summary>
    public void UpdateEntries(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherUpdateEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Appdata.updateEntries", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherUpdateEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnUpdateEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Deletes nothing; the success text comes only from Appdata.deleteEntries.
    /// </summary>
    public void DeleteEntries(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherDeleteEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Appdata.deleteEntries", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherDeleteEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnDeleteEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Shares OnGetUserCompleteSuccess with GetUser but reads People.getcurrent, so the two can
    /// describe different users from separate assets.
    /// </summary>
    public void GetCurrentUser(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetCurrentUser:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("People.getcurrent", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetCurrentUser:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetUserCompleteSuccess(mergeText);
    }
    /// <summary>
    /// GetFriends, GetFriendsWithGame and GetUsers all end in OnGetUsersCompleteSuccess, each fed
    /// from its own People asset.
    /// </summary>
    public void GetFriends(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetFriends:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("People.getFriends", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetFriends:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetUsersCompleteSuccess(mergeText);
    }
    public void GetFriendsWithGame(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetFriendsWithGame:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("People.getFriendsWithGame", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetFriendsWithGame:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetUsersCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The requested id in keys is not read, so every user lookup answers with the same
    /// People.getUser record.
    /// </summary>
    public void GetUser(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetUser:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("People.getUser", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetUser:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetUserCompleteSuccess(mergeText);
    }
    public void GetUsers(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherGetUsers:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("People.getUsers", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherGetUsers:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetUsersCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The outcome is whatever Blacklist.checkBlacklist contains, not a check of the ids in keys.
    /// </summary>
    public void CheckBlackList(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherCheckBlackList:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Blacklist.checkBlacklist", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherCheckBlackList:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnCheckBlacklistCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The text to check arrives in keys but is never inspected; the verdict comes only from
    /// Profanity.checkProfanity.
    /// </summary>
    public void CheckProfanity(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchercheckProfanity:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Profanity.checkProfanity", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchercheckProfanity:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnCheckProfanityCompleteSuccess(mergeText);

    }
    /// <summary>
    /// Dialog-style calls load no asset. They complete at once by sending an empty string to
    /// OnDialogComplete, so they have no missing-asset branch and always reach their callback.
    /// </summary>
    public void OpenUserProfile(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcheropenUserProfile:");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// Fires two callbacks in order: first the picked result from Service.friendspick, then the
    /// dismiss notice. If the asset is missing, neither fires.
    /// </summary>
    public void OpenFriendPicker(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcheropenFriendPicker:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Service.friendspick", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcheropenFriendPicker:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnFriendPickerCompletePicked(mergeText);
        // Both are plain synchronous calls, so dismiss runs only after the picked handler has
        // returned.
        cb.OnFriendPickerCompleteDismiss(string.Empty);
    }
    /// <summary>
    /// Completes at once without showing any bank screen, through the same empty OnDialogComplete
    /// path as the other dialog methods.
    /// </summary>
    public void ShowBankUI()
    {
        print("Dummytext; at C# MobageSocialRequestDispatchershowBankUI:");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// Behaves the same as the static MobageSocialRequestDispatchershowCommunityUI further down, so
    /// both must be changed together if the reply should differ.
    /// </summary>
    public void ShowCommunityUI()
    {
        print("Dummytext; at C# MobageSocialRequestDispatchershowCommunityUI");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// The int document id is ignored.
    /// </summary>
    public void OpenDocument(int keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcheropenDocument:");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// The only dialog method that logs its argument. The message shows in the console but is not
    /// sent anywhere.
    /// </summary>
    public void ShareMessage(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchershareMessage:" + keys );
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// Item lookups always return the BankInventory.getItem record, whatever item key is passed.
    /// </summary>
    public void BankInventorygetItem(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherBankInventorygetItem:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("BankInventory.getItem", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherBankInventorygetItem:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.GetItemCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Succeeds straight away from BankDebit.createTransaction via
    /// TransactionWithDialogCompleteSuccess. No dialog or balance change happens, and the static
    /// continueTransaction replays the same asset.
    /// </summary>
    public void CreateTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchercreateTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("BankDebit.createTransaction", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchercreateTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionWithDialogCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Skips any dialog and calls LogoutComp with an empty string, whereas AddLoginListener calls
    /// the same method with the dummydata text.
    /// </summary>
    public void ShowLogoutDialog()
    {
        print("Dummytext; at C# MobageshowLogoutDialog:");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.LogoutComp(mergeText);
    }
    /// <summary>
    /// Hands a fixed literal to the callback instead of loading an asset, so it cannot fail on a
    /// missing file.
    /// </summary>
    public void GetvcNameStr()
    {
        print("Dummytext; at C# GetvcNameStr:");
        MobageCallback cb = new MobageCallback();
        cb.GetvcNameStr("MobaCoin");
    }
    /// <summary>
    /// The only method that returns its result directly instead of through a callback. It always
    /// yields 1, and being static it needs no instance.
    /// </summary>
    static public int GetMarketCode()
    {
        print("Dummytext; at C# GetMarketCode:" + 1);
        return 1;
    }
    /// <summary>
    /// Text data calls read Textdata assets. The group name, entry id and entry body are never sent
    /// or stored, so a get after a create or update does not see the new text.
    /// </summary>
    public void TextDataGetEntries(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataGetEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Textdata.getEntries", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataGetEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnTextDataGetEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// groupName and entry are not read; the created entry reported back is whatever
    /// Textdata.createEntry holds.
    /// </summary>
    public void TextDataCreateEntries(string groupName, string entry)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataCreateEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Textdata.createEntry", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataCreateEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnTextDataCreateEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// None of the three arguments is read; the reply comes only from Textdata.updateEntry.
    /// </summary>
    public void TextDataUpdateEntries(string groupName, string entryId, string entry)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataUpdateEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Textdata.updateEntry", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataUpdateEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnTextDataUpdateEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// keys is not read; the reply text comes from Textdata.deleteEntry.
    /// </summary>
    public void TextDataDeleteEntries(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataDeleteEntries:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Textdata.deleteEntry", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcherTextDataDeleteEntries:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnTextDataUpdateEntriesCompleteSuccess(mergeText);
    }
    /// <summary>
    /// recipientId and data are ignored and nothing is delivered; the reply comes from
    /// RemoteNotification.send.
    /// </summary>
    public void PushSend(string recipientId, string data)
    {
        print("Dummytext; at C# PushSend:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("RemoteNotification.send", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# PushSend:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnPushSendCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The reported setting comes from RemoteNotification.getRemoteNotificationsEnabled, so an
    /// earlier SetPushEnabled(false) does not change what is returned here.
    /// </summary>
    public void GetPushEnabled()
    {
        print("Dummytext; at C# getPushEnabled:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("RemoteNotification.getRemoteNotificationsEnabled", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getPushEnabled:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnPushGetEnableCompleteSuccess(mergeText);
    }
    /// <summary>
    /// enabled is not stored anywhere; success is reported from
    /// RemoteNotification.setRemoteNotificationsEnabled.
    /// </summary>
    public void SetPushEnabled(bool enabled)
    {
        print("Dummytext; at C# setPushEnabled:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("RemoteNotification.setRemoteNotificationsEnabled", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# setPushEnabled:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnPushSetEnableCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Calls OnPushHandleReceivedComplete right away, inside this call, with the
    /// RemoteNotification.setListener text.
    /// </summary>
    public void HandleListener()
    {
        print("Dummytext; at C# HandleListener:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("RemoteNotification.setListener", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# HandleListener:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnPushHandleReceivedComplete(mergeText);
    }
    /// <summary>
    /// Each leaderboard call reads an asset named after its operation under the Leaderboard prefix;
    /// leaderboardId and fields do not filter the result.
    /// </summary>
    public void GetLeaderboard(string leaderboardId, string fields)
    {
        print("Dummytext; at C# getLeaderboard:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getLeaderboard", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getLeaderboard:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetLeaderBoardCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The list of ids is not split or read, so asking for one board or many returns the same
    /// Leaderboard.getLeaderboards text.
    /// </summary>
    public void GetLeaderboards(string leaderboardIds, string fields)
    {
        print("Dummytext; at C# getLeaderboards:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getLeaderboards", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getLeaderboards:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetLeaderBoardsCompleteSuccess(mergeText);
    }
    public void GetAllLeaderboards(string keys)
    {
        print("Dummytext; at C# getAllLeaderboards:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getAllLeaderboards", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getAllLeaderboards:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetAllLeaderBoardsCompleteSuccess(mergeText);
    }
    /// <summary>
    /// opts is not read either, so repeated calls with different options return the same list.
    /// </summary>
    public void GetTopScoresList(string leaderboardId, string fields, string opts)
    {
        print("Dummytext; at C# getTopScoresList:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getTopScoresList", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getTopScoresList:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetTopScorelistCompleteSuccess(mergeText);
    }
    public void GetFriendsScoresList(string leaderboardId, string fields, string opts)
    {
        print("Dummytext; at C# getFriendsScoresList:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getFriendsScoresList", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getFriendsScoresList:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetFriendScorelistCompleteSuccess(mergeText);
    }
    /// <summary>
    /// userId does not pick the score; every call returns the Leaderboard.getScore asset.
    /// </summary>
    public void GetScore(string leaderboardId, string userId, string fields)
    {
        print("Dummytext; at C# getScore:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.getScore", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# getScore:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnGetScoreCompleteSuccess(mergeText);
    }
    /// <summary>
    /// The double value is not recorded. For example, submitting 100 and then calling GetScore
    /// still returns the Leaderboard.getScore asset unchanged.
    /// </summary>
    public void UpdateCurrentUserScore(string leaderboardId, double value)
    {
        print("Dummytext; at C# updateCurrentUserScore:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.updateCurrentUserScore", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# updateCurrentUserScore:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnUpdateUserScoreCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Removes nothing; a later GetScore still returns its fixed asset.
    /// </summary>
    public void DeleteCurrentUserScore(string keys)
    {
        print("Dummytext; at C# deleteCurrentUserScore:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("Leaderboard.deleteCurrentUserScore", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# deleteCurrentUserScore:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.OnDeleteUserScoreCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Only logs. gravity and theme are ignored, and no button is created for HideCommunityButton
    /// to hide.
    /// </summary>
    public void ShowCommunityButton(int gravity, string theme)
    {
        print("Dummytext; at C# ShowCommunityButton:");
    }
    public void HideCommunityButton()
    {
        print("Dummytext; at C# HideCommunityButton:");
    }

    /// <summary>
    /// Like HideCommunityButton, these static variants only write a console line.
    /// </summary>
    static public void MobageSocialRequestDispatcherJPhideCommunityButton()
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherJPhideCommunityButton:");
    }
    static public void MobageSocialRequestDispatcherKRhideCommunityButton()
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherKRhideCommunityButton:");
    }
    /// <summary>
    /// Static, and reads the same dummydata asset as AddLoginListener, but sends it to
    /// AuthorizeTokenSuccess instead of LogoutComp.
    /// </summary>
    static public void MobageSocialRequestDispatcherAuth(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcherAuth:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("dummydata", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;

        print("Dummytext; at C# MobageSocialRequestDispatcherAuth:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.AuthorizeTokenSuccess(mergeText);
    }


    /// <summary>
    /// Static twin of ShowCommunityUI, with the same immediate empty OnDialogComplete.
    /// </summary>
    static public void MobageSocialRequestDispatchershowCommunityUI()
    {
        print("Dummytext; at C# MobageSocialRequestDispatchershowCommunityUI");
        string mergeText = string.Empty;
        MobageCallback cb = new MobageCallback();
        cb.OnDialogComplete(mergeText);
    }
    /// <summary>
    /// Reuses the BankDebit.createTransaction asset and the same success callback as
    /// CreateTransaction, so continuing a transaction gives the same reply as creating one.
    /// </summary>
    static public void MobageSocialRequestDispatchercontinueTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchercontinueTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("BankDebit.createTransaction", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchercontinueTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionWithDialogCompleteSuccess(mergeText);
    }
    /// <summary>
    /// cancel, close, get, pending and open share this body. Each reports through
    /// TransactionCompleteSuccess, and reaches it only if the load below returns an asset.
    /// </summary>
    static public void MobageSocialRequestDispatchercancelTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchercancelTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load(string.Empty, typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchercancelTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionCompleteSuccess(mergeText);
    }
    static public void MobageSocialRequestDispatchercloseTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchercloseTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load(string.Empty, typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchercloseTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionCompleteSuccess(mergeText);
    }
    static public void MobageSocialRequestDispatchergetTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatchergetTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load(string.Empty, typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchergetTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionCompleteSuccess(mergeText);
    }
    static public void MobageSocialRequestDispatchergetPendingTransactions()
    {
        print("Dummytext; at C# MobageSocialRequestDispatchergetPendingTransactions:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load(string.Empty, typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchergetPendingTransactions:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionCompleteSuccess(mergeText);
    }
    static public void MobageSocialRequestDispatcheropenTransaction(string keys)
    {
        print("Dummytext; at C# MobageSocialRequestDispatcheropenTransaction:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load(string.Empty, typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatcheropenTransaction:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.TransactionCompleteSuccess(mergeText);
    }
    /// <summary>
    /// Reads the getbalance asset and routes it to JPOnGetBalanceCompleteSuccess. No transaction
    /// method here changes what it returns.
    /// </summary>
    static public void MobageSocialRequestDispatchergetBalance()
    {
        print("Dummytext; at C# MobageSocialRequestDispatchergetBalance:");
        string mergeText = string.Empty;
        TextAsset t = (TextAsset)Resources.Load("getbalance", typeof(TextAsset));
        if ( t == null ) {
            print("Dummytext; fail to load raw data:");
            return;
        }
        mergeText = t.text;
        print("Dummytext; at C# MobageSocialRequestDispatchergetBalance:" + mergeText);
        MobageCallback cb = new MobageCallback();
        cb.JPOnGetBalanceCompleteSuccess(mergeText);
    }
}
