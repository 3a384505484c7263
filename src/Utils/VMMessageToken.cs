/*
 * Defines the string keys that identify messages, grouped by a prefix naming the area such as
 * Main, Class, Team or TeamNote, plus two small payload classes. Plain keys are static fields
 * whose value repeats the field name. Team-scoped keys are methods that append the team id, so
 * each team gets its own key. The static import of Team lets TeamNoteRemindChangeMsg use
 * NoteListInfo unqualified.
 */
using static ALMEVIA.PC.APIServices.ApiModel.Team;

namespace ALMEVIA.PC.Utils
{
    public class VMMessageToken
    {
        /// <summary>
        /// Each plain key's value is exactly its field name, so the text a sender passes matches
        /// the field a receiver reads.
        /// </summary>
        public static string Main_LoadingBegin = "Main_LoadingBegin";
        public static string Main_LoadingEnd = "Main_LoadingEnd";
        public static string Main_SyncGetBegin = "Main_SyncGetBegin";
        public static string Main_SyncGetEnd = "Main_SyncGetEnd";
        public static string Main_ButtonSyncStatus = "Main_ButtonSyncStatus";
        public static string Main_NotePanelReload = "Main_NotePanelReload";
        public static string Main_NotePanelGoItem = "Main_NotePanelGoItem";
        public static string Main_LockScreen = "Main_LockScreen";
        public static string Main_NoteMandatoryUpdate = "Main_NoteMandatoryUpdate";
        public static string Main_UnLockScreen = "Main_UnLockScreen";
        public static string Main_MainPagePanelChange = "Main_MainPagePanelChange";

        public static string Login_LoginSuccess = "Login_LoginSuccess";

        public static string Class_ClassEditShow = "Class_ClassEditShow";
        public static string Class_ClassSingleChange = "Class_ClassSingleChange";
        public static string Class_ClassListReload = "Class_ClassListReload";
        public static string Class_ClassSelectChange = "Class_ClassSelectChange";

        public static string Content_ContentEnterEdit = "Content_ContentEnterEdit";
        public static string Content_ContentDelete = "Content_ContentDelete";
        public static string Remind_ContentRemindChange = "Remind_ContentRemindChange";

        public static string User_UserInfoChange = "User_UserInfoChange";
        public static string User_SysSetInfoChange = "User_SysSetInfoChange";
        public static string User_UserLocalConfigInfoChange = "User_UserLocalConfigInfoChange";

        public static string Skin_SkinColorChange = "Skin_SkinColorChange";
        public static string Skin_SkinOpacityChange = "Skin_SkinOpacityChange";

        public static string NoteTimeLogPage_PanelChange = "NoteTimeLogPage_PanelChange";

        public static string Settings_NoteFontSizeChange = "Settings_NoteFontSizeChange";

        /// <summary>
        /// Payload for an API result: a numeric code, a message text and the URL of the call that
        /// produced it.
        /// </summary>
        public class ApiResultMsg
        {
            public int Code { get; set; }
            public string Msg { get; set; }
            public string ApiUrl { get; set; }
        }

        public static string ApiResult_ErrorResult = "ApiResult_ErrorResult";
        public static string ApiResult_SyncSuccessResult = "ApiResult_SyncSuccessResult";

        public static string RemindBox_HasNewRemindMsg = "RemindBox_HasNewRemindMsg";
        public static string RemindBox_RemindBoxClosed = "RemindBox_RemindBoxClosed";

        public static string Team_TeamListReload = "Team_TeamListReload";
        public static string Class_TeamSelectChange = "Class_TeamSelectChange";

        /// <summary>
        /// Builds a per-team key by appending the id in decimal, so teamId 12 gives
        /// "Team_TeamBigPageChange_12". Sender and receiver must pass the same id to meet on the
        /// same key.
        /// </summary>
        public static string Team_TeamBigPageChange(int teamId)
        {
            return "Team_TeamBigPageChange_" + teamId;
        }

        public static string TeamLog_TeamSingleLogChange = "TeamLog_TeamSingleLogChange";

        public static string TeamRemind_TeamRemindReload = "TeamRemind_TeamRemindReload";
        public static string TeamRemind_TeamNoteRemindBoxAssignCheckedChange = "TeamRemind_TeamNoteRemindBoxAssignCheckedChange";
        public static string TeamRemind_TeamNoteRemindBoxClosed = "TeamRemind_TeamNoteRemindBoxClosed";

        /// <summary>
        /// Same per-team pattern: teamId 4 gives "TeamRemind_TeamNoteRemindChange_4".
        /// </summary>
        public static string TeamRemind_TeamNoteRemindChange(int teamId)
        {
            return "TeamRemind_TeamNoteRemindChange_" + teamId;
        }

        public static string TeamMain_TeamShowArrearsBox = "TeamMain_TeamShowArrearsBox";

        /// <summary>
        /// The TeamNote_ methods follow the same pattern, each with its own prefix, so
        /// NoteDelete(7) and NoteChange(7) give different keys for the same team.
        /// </summary>
        public static string TeamNote_NoteEnterEdit(int teamId)
        {
            return "TeamNote_NoteEnterEdit_" + teamId;
        }

        public static string TeamNote_NoteCancelEdit(int teamId)
        {
            return "TeamNote_NoteCancelEdit_" + teamId;
        }

        public static string TeamNote_NoteDelete(int teamId)
        {
            return "TeamNote_NoteDelete_" + teamId;
        }

        public static string TeamNote_NoteChange(int teamId)
        {
            return "TeamNote_NoteChange_" + teamId;
        }

        public static string TeamNote_NoteCompleted(int teamId)
        {
            return "TeamNote_NoteCompleted_" + teamId;
        }

        public static string TeamNote_NotePageReload(int teamId)
        {
            return "TeamNote_NotePageReload_" + teamId;
        }

        /// <summary>
        /// Payload for a team note reminder change: the team id, a CId string and the note as
        /// returned by the API.
        /// </summary>
        public class TeamNoteRemindChangeMsg
        {
            public int TeamId { get; set; }
            public string CId { get; set; }
            public NoteListInfo ApiNoteInfo { get; set; }
        }

        /// <summary>
        /// Per-team key: teamId 3 yields "TeamNote_TeamNotePageGoItem_3".
        /// </summary>
        public static string TeamNote_TeamNotePageGoItem(int teamId)
        {
            return "TeamNote_TeamNotePageGoItem_" + teamId;
        }
    }
}
